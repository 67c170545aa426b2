/*
 * Shows an animated popup whose OK and Cancel buttons both close it. Initialize must fetch the
 * Animator before Open or Close use it.
 */
using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollEventPopup : UIPopupBase
{
	private Animator m_animator;

	[SerializeField]
	private GameObject m_scrollContents;

	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();
	}

	public override void Dispose()
	{

	}

	public override UIType GetUIType()
	{
		return UIType.kScrollEventPopup;
	}

	public override void Open()
	{
		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	public override void Close()
	{
		ClosePopUp(m_animator);
	}

	public void OnClickOk()
	{
		Close();
	}

	public void OnClickCancel()
	{
		Close();
	}
}
