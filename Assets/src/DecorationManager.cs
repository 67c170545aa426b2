using System.Collections.Generic;
using UnityEngine;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The decoration room of the game scene: the player's decorations in their slots, and the place
/// where the player's character stands.
/// </summary>
public class DecorationManager : MonoBehaviour
{
	private const string m_kDecorationPrefabPath = "Prefabs/Decoration/{0}";

	[SerializeField]
	private Transform m_characterTransform;
	[SerializeField]
	private Transform[] m_decorationSlots;

	private List<GameObject> m_decorationList;

	public Transform CharacterTransform { get { return m_characterTransform; } }

	public void Initialize()
	{
		m_decorationList = new List<GameObject>();
	}

	/// <summary>
	/// Puts each decoration in the slot of its Index, in place of what the room showed before; a
	/// decoration whose slot the room does not have is left out.
	/// </summary>
	public void InitDecorationRoom(List<DecoInfo> decoInfoList)
	{
		for (int i = 0; i < m_decorationList.Count; i++)
		{
			Destroy(m_decorationList[i]);
		}
		m_decorationList.Clear();

		foreach (DecoInfo decoInfo in decoInfoList)
		{
			if (decoInfo.Index < 0 || decoInfo.Index >= m_decorationSlots.Length)
			{
				continue;
			}
			GameObject decoration = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(string.Format(m_kDecorationPrefabPath, decoInfo.DecoID)));
			decoration.transform.SetParent(m_decorationSlots[decoInfo.Index], false);
			m_decorationList.Add(decoration);
		}
	}
}
