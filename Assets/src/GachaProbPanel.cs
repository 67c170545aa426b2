/*
 * Shows a panel of four percentage labels for grades S, A, B and C; callers toggle it with Open
 * and Close and fill the labels with SetGrade.
 */
using TMPro;
using UnityEngine;

///ガチャ画面の「%」ボタンを押したときに決定確立を表示するパネル
public class GachaProbPanel : MonoBehaviour
{
	/// <summary>URベースのSランク確率の表示テキスト</summary>
	[SerializeField] TextMeshProUGUI m_textSGrade = null;
	/// <summary>URベースのAランク確率の表示テキスト</summary>
	[SerializeField] TextMeshProUGUI m_textAGrade = null;
	/// <summary>URベースのBランク確率の表示テキスト</summary>
	[SerializeField] TextMeshProUGUI m_textBGrade = null;
	/// <summary>URベースのCランク確率の表示テキスト</summary>
	[SerializeField] TextMeshProUGUI m_textCGrade = null;

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Each whole number is shown as given with a "%" suffix, so SetGrade(3, 12, 35, 50) displays
	/// "3%", "12%", "35%" and "50%".
	/// </summary>
	public void SetGrade(int s, int a, int b, int c)
	{
		m_textSGrade.text = string.Format("{0}%", s);
		m_textAGrade.text = string.Format("{0}%", a);
		m_textBGrade.text = string.Format("{0}%", b);
		m_textCGrade.text = string.Format("{0}%", c);
	}
}
