/*
 * Shows one reward slot: an icon scaled to fit by its aspect ratio, an amount label shown only for
 * amounts above one, and a completion overlay.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardItem : MonoBehaviour
{
	[SerializeField]
	private Image m_icon;

	[SerializeField]
	private TextMeshProUGUI m_text;

	[SerializeField]
	private GameObject m_completeOverlay;

	/// <summary>
	/// Bounds extents are half the sprite's size. Tall sprites fit by height (45 / half-height),
	/// very wide ones (ratio &lt; 0.6) use 90 / half-width, and the rest use 45 / half-width.
	/// Example: half-extents 0.5×1 give ratio 2, so the scale is 45.
	/// </summary>
	public void SetIcon(Sprite sprite)
	{
		float heightToWidth = sprite.bounds.extents.y / sprite.bounds.extents.x;
		float widthScale = 45f / sprite.bounds.extents.x;
		float heightScale = 45f / sprite.bounds.extents.y;
		m_icon.sprite = sprite;
		m_icon.SetNativeSize();
		if (heightToWidth >= 1f)
		{
			m_icon.transform.localScale = new Vector3(heightScale, heightScale);
		}
		else if (heightToWidth < 0.6f)
		{
			widthScale = 90f / sprite.bounds.extents.x;
			m_icon.transform.localScale = new Vector3(widthScale, widthScale);
		}
		else
		{
			m_icon.transform.localScale = new Vector3(widthScale, widthScale);
		}
	}

	/// <summary>
	/// Amounts of 1 or less and non-numeric text hide the label, but the text is still assigned.
	/// </summary>
	public void SetText(string text)
	{
		int amount;
		if (int.TryParse(text, out amount))
		{
			if (amount <= 1)
			{
				m_text.gameObject.SetActive(false);
			}
			else
			{
				m_text.gameObject.SetActive(true);
			}
		}
		else
		{
			m_text.gameObject.SetActive(false);
		}
		m_text.text = text;
	}

	public void SetCompleteOverlay(bool complete)
	{
		m_completeOverlay.SetActive(complete);
	}
}
