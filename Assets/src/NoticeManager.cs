using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Notice banners over any screen (e.g. an achievement completed): they queue up and show one at a
/// time for a few seconds.
/// </summary>
public class NoticeManager : TMonoSingleton<NoticeManager>
{
	private const float m_kShowTime = 2.0f;

	private class Notice
	{
		public NoticeType type;
		public int id;
		public Sprite sprite;
		public string title;
		public string description;
	}

	private Queue<Notice> m_noticeQueue = new Queue<Notice>();
	private Coroutine m_showCoroutine;

	/// <summary>
	/// The notice on show, as "title: description", or null.
	/// </summary>
	public string CurrentNotice { get; private set; }

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	public void CreateNotice(NoticeType type, int id, Sprite sprite, string title, string description)
	{
		m_noticeQueue.Enqueue(new Notice { type = type, id = id, sprite = sprite, title = title, description = description });
		if (m_showCoroutine == null)
		{
			m_showCoroutine = StartCoroutine(showNotices());
		}
	}

	private IEnumerator showNotices()
	{
		while (m_noticeQueue.Count > 0)
		{
			Notice notice = m_noticeQueue.Dequeue();
			CurrentNotice = notice.title + ": " + notice.description;
			Debug.Log("Notice (" + notice.type + " " + notice.id + "): " + CurrentNotice);
			yield return Yielders.WaitForSeconds(m_kShowTime);
		}
		CurrentNotice = null;
		m_showCoroutine = null;
	}
}
