/*
 * Public fields hold inspector-set sprites and colors for icons, plus the present-key and chest
 * sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainSprites : MonoBehaviour
{
    public Sprite[] m_iconOutSprites;
    public Color[] m_iconNameColor;

    public List<Sprite> m_eventIconList;
    public List<Sprite> m_worldMapIconList;

    public Sprite PresentKeySprite;
    public Sprite CachChestSprite;
}
