using UnityEngine;
using BPProtocol;

/// <summary>
/// A friend's or NPC's marker on the world map: the profile picture and the character they use.
/// </summary>
public class MapUserCharIcon : MonoBehaviour
{
	/// <summary>
	/// Depth between two markers; well under the one unit that keeps the player's own icon in
	/// front of every marker.
	/// </summary>
	private const float m_kSortingStep = 0.01f;

	[SerializeField]
	private SpriteRenderer m_profileRenderer;
	[SerializeField]
	private Transform m_characterPivot;

	/// <summary>
	/// Markers draw by their distance to the camera, so a higher order brings this one nearer
	/// and in front of the lower ones.
	/// </summary>
	public void SetSortingLayer(int order)
	{
		Vector3 position = transform.localPosition;
		position.z = -order * m_kSortingStep;
		transform.localPosition = position;
	}

	/// <summary>
	/// Shows the user's picture cut to 77x77 as the player's own icon is (the default picture when
	/// there is none or it is smaller), and, for a dataId other than 0, that character in place of
	/// the last one.
	/// </summary>
	public void SetUsercharIcon(int dataId, FriendInfo friendInfo, Texture2D profileTexture)
	{
		try
		{
			m_profileRenderer.sprite = Sprite.Create(profileTexture, new Rect(0, 0, 77, 77), new Vector2(0.5f, 0.5f), 1.0f);
		}
		catch
		{
			m_profileRenderer.sprite = SpriteManager.Instance.DefaultUserSprite;
		}
		if (dataId == 0)
		{
			return;
		}

		foreach (Transform child in m_characterPivot)
		{
			Destroy(child.gameObject);
		}
		GameObject character = SpriteManager.Instance.GetCharacterPrefab(dataId);
		character.transform.SetParent(m_characterPivot, false);
	}
}
