using TMPro;
using UnityEngine;

/// <summary>
/// The view of a plain tile: a base sprite, an overlay sprite (countdown, layers) and a countdown
/// number.
/// </summary>
public class DefaultTileView : TileView
{
	public SpriteRenderer m_baseSpriteRenderer;
	public SpriteRenderer m_overlaySpriteRenderer;
	public TextMeshPro m_countdownText;

	public void SetSprite(Sprite sprite)
	{
		m_baseSpriteRenderer.sprite = sprite;
	}

	/// <summary>
	/// Null shows no overlay.
	/// </summary>
	public void SetOverlay(Sprite sprite)
	{
		m_overlaySpriteRenderer.sprite = sprite;
	}

	/// <summary>
	/// Shows the count; the colour is the tile's (none for a tile without one).
	/// </summary>
	public void SetCountdownText(int count, TileColorInfo colorInfo)
	{
		m_countdownText.text = count.ToString();
	}
}
