using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A vertical scroll list that shows a long data list through a few reused elements, clones of
/// one element prefab. Each element is set up with the row at its placement; when the scroll
/// position moves, the elements are handed the rows now in view.
/// </summary>
public abstract class PooledScrollRect<TData, TElement> : MonoBehaviour where TElement : PooledScrollRectElement<TData>
{
	[SerializeField]
	private ScrollRect m_scrollRect;

	[SerializeField]
	private RectTransform m_content;

	[SerializeField]
	private TElement m_elementPrefab;

	// Height of one row, and how many rows the view shows at once.
	[SerializeField]
	private float m_elementHeight = 100f;

	[SerializeField]
	private int m_visibleCount = 6;

	private List<TData> m_dataList = new List<TData>();
	private List<TElement> m_elements = new List<TElement>();
	private int m_firstPlacement = -1;

	/// <summary>
	/// Shows this list (kept by reference): the content grows to hold every row and the elements
	/// are set up again at the current scroll position.
	/// </summary>
	public void SetScrollListData(List<TData> dataList)
	{
		m_dataList = dataList;
		m_content.sizeDelta = new Vector2(m_content.sizeDelta.x, m_dataList.Count * m_elementHeight);

		// One element more than the view holds, for the row coming into view. A template element
		// placed in the screen (not a prefab asset) stays hidden.
		if (m_elementPrefab.transform.parent != null)
		{
			m_elementPrefab.gameObject.SetActive(false);
		}
		int elementCount = Mathf.Min(m_dataList.Count, m_visibleCount + 1);
		while (m_elements.Count < elementCount)
		{
			m_elements.Add(Instantiate(m_elementPrefab, m_content));
		}
		while (m_elements.Count > elementCount)
		{
			Destroy(m_elements[m_elements.Count - 1].gameObject);
			m_elements.RemoveAt(m_elements.Count - 1);
		}

		UpdateCurrentMoved();
	}

	/// <summary>
	/// Sets up the elements again with the rows at the current scroll position (after the data
	/// of the rows changed, or the list scrolled).
	/// </summary>
	public void UpdateCurrentMoved()
	{
		m_firstPlacement = getFirstPlacement();
		for (int i = 0; i < m_elements.Count; ++i)
		{
			int placement = m_firstPlacement + i;
			bool isShown = placement < m_dataList.Count;
			m_elements[i].gameObject.SetActive(isShown);
			if (isShown)
			{
				m_elements[i].transform.localPosition = new Vector3(0f, -placement * m_elementHeight, 0f);
				m_elements[i].Setup(placement, m_dataList);
			}
		}
	}

	/// <summary>
	/// Scrolls so that the row at placement is the first one in view (as far as the list goes).
	/// </summary>
	public void SetScrollMove(int placement)
	{
		int hiddenCount = getHiddenCount();
		m_scrollRect.verticalNormalizedPosition = hiddenCount == 0 ? 1f : 1f - Mathf.Clamp(placement, 0, hiddenCount) / (float)hiddenCount;
		UpdateCurrentMoved();
	}

	private void Update()
	{
		if (m_elements.Count > 0 && getFirstPlacement() != m_firstPlacement)
		{
			UpdateCurrentMoved();
		}
	}

	// Rows that do not fit the view: the scroll range.
	private int getHiddenCount()
	{
		return System.Math.Max(0, m_dataList.Count - m_visibleCount);
	}

	// verticalNormalizedPosition 1 is the top of the list, 0 the bottom.
	private int getFirstPlacement()
	{
		int hiddenCount = getHiddenCount();
		return Mathf.Clamp(Mathf.FloorToInt((1f - m_scrollRect.verticalNormalizedPosition) * hiddenCount + 0.001f), 0, hiddenCount);
	}
}
