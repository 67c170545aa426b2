using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A user's picture on the side panel's world map, framed as the player's own or a friend's.
/// </summary>
public class UIWorldMapUserIcon : MonoBehaviour
{
	[SerializeField]
	private RawImage m_profileImage;
	[SerializeField]
	private GameObject m_myFrameGo;
	[SerializeField]
	private GameObject m_friendFrameGo;

	public void Initialize(bool isMine, Texture2D texture)
	{
		m_profileImage.texture = texture;
		m_myFrameGo.SetActive(isMine);
		m_friendFrameGo.SetActive(!isMine);
	}
}
