using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The sprites of the board: a tile's base and overlay by kind, colour and count, and the
/// objects under the tiles. Each sprite is loaded from Resources (Tile/...) once and kept.
/// </summary>
public class TileSpriteManager : TMonoSingleton<TileSpriteManager>
{
	private const string m_kTileSpritePath = "Tile/";

	private Dictionary<string, Sprite> m_spriteDict = new Dictionary<string, Sprite>();

	/// <summary>
	/// The empty cell's sprite.
	/// </summary>
	public Sprite TileBlank
	{
		get { return getSprite("Blank"); }
	}

	public Sprite GetBaseSprite(TileKind kind, TileColorInfo color, int count = 0)
	{
		return getSprite(string.Format("Base/{0}_{1}_{2}", kind, color, count));
	}

	public Sprite GetOverlaySprite(TileKind kind, TileColorInfo color, int count)
	{
		return getSprite(string.Format("Overlay/{0}_{1}_{2}", kind, color, count));
	}

	public Sprite GetUnderlayObjectSprite(int color, int count)
	{
		return getSprite(string.Format("UnderlayObject/{0}_{1}", color, count));
	}

	private Sprite getSprite(string name)
	{
		Sprite sprite;
		if (m_spriteDict.TryGetValue(name, out sprite) == false)
		{
			sprite = Resources.Load<Sprite>(m_kTileSpritePath + name);
			m_spriteDict.Add(name, sprite);
		}
		return sprite;
	}
}
