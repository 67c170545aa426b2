using UnityEngine;
using BPCore.Logic;

/// <summary>
/// The scroll input of the world map, on the map pivot. It holds the pivot's scroll range: the
/// pivot's y runs from -MaxHeight (top of the last map in view) to MinHeight (bottom of the
/// first map in view).
/// </summary>
public class MainSceneInput : MonoBehaviour
{
	private float m_maxHeight;
	private float m_minHeight;
	private bool m_isTranslating = true;

	public float MaxHeight { get { return m_maxHeight; } }
	public float MinHeight { get { return m_minHeight; } }

	void Awake()
	{
		setOrientationHeight(Screen.width > Screen.height);
	}

	/// <summary>
	/// Sets the range for the screen's orientation; the camera's size already follows it, and the
	/// view reaches half the camera height each side of its centre.
	/// </summary>
	public void setOrientationHeight(bool isLandscape)
	{
		float halfViewHeight = Camera.main.orthographicSize;
		m_minHeight = -halfViewHeight;
		m_maxHeight = LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count * StageMapManager.kMapHeight - halfViewHeight;
	}

	/// <summary>
	/// Lets the map scroll, or holds it still while a map background loads.
	/// </summary>
	public void SetTranslating(bool isTranslating)
	{
		m_isTranslating = isTranslating;
	}

	/// <summary>
	/// The player's drag on the map: the pivot moves by deltaY within its range, and the pooled
	/// maps follow the view.
	/// </summary>
	public void OnDrag(float deltaY)
	{
		if (!enabled || !m_isTranslating)
		{
			return;
		}
		Vector3 position = transform.localPosition;
		position.y = Mathf.Clamp(position.y + deltaY, -m_maxHeight, m_minHeight);
		transform.localPosition = position;
		StageMapManager.Instance.SetTranslateStageMap(-position.y);
	}

	/// <summary>
	/// The tap that the tutorial lets through to the map: it lands on the stage the tutorial
	/// points at, the furthest playable one.
	/// </summary>
	public void ExtraInput()
	{
		StageMapManager.Instance.OpenStagePopup();
	}
}
