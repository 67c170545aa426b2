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
	/// Scales the icon to a 45-unit half-height when tall or square, a 90-unit half-width when very
	/// wide (ratio under 0.6), and a 45-unit half-width otherwise.
	/// </summary>
	public void SetIcon(Sprite sprite)
	{
		float num = sprite.bounds.extents.y / sprite.bounds.extents.x;
		float num2 = 45f / sprite.bounds.extents.x;
		float num3 = 45f / sprite.bounds.extents.y;
		m_icon.sprite = sprite;
		m_icon.SetNativeSize();
		if (num >= 1f)
		{
			m_icon.transform.localScale = new Vector3(num3, num3);
		}
		else if (num < 0.6f)
		{
			num2 = 90f / sprite.bounds.extents.x;
			m_icon.transform.localScale = new Vector3(num2, num2);
		}
		else
		{
			m_icon.transform.localScale = new Vector3(num2, num2);
		}
	}

	/// <summary>
	/// Amounts of 1 or less, or non-numeric text, hide the label; the text is still stored.
	/// </summary>
	public void SetText(string text)
	{
		int result;
		if (int.TryParse(text, out result))
		{
			if (result <= 1)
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
