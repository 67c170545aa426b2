using System.Collections;
using UnityEngine;

/// <summary>
/// The object that shows a tile on the board; row and column are the cell it shows the tile in.
/// </summary>
public class TileView : MonoBehaviour
{
	public int row;
	public int column;

	/// <summary>
	/// Makes the tile's sprites invisible for the given seconds (a tile passing between two linked
	/// belt portals).
	/// </summary>
	public void HideSprite(float seconds)
	{
		StartCoroutine(hideSprite(seconds));
	}

	private IEnumerator hideSprite(float seconds)
	{
		SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
		Color[] colors = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			colors[i] = renderers[i].color;
			renderers[i].color = new Color(colors[i].r, colors[i].g, colors[i].b, 0f);
		}

		yield return Yielders.WaitForSeconds(seconds);

		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i] != null)
				renderers[i].color = colors[i];
		}
	}
}
