/*
 * One row of the block count popup: the sprite shown and its count text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EditorBlockCountItem : MonoBehaviour
{
    public Image m_blockImage;
    public TextMeshProUGUI m_textCount;
}
