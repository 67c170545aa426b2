using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message popup: title, text and up to three buttons (OK, Cancel, No) and an X button. A button
/// closes the popup and then runs its action.
/// </summary>
public class UIMessagePopUp : UIPopupBase
{
	[SerializeField]
	private Text m_textTitle;
	[SerializeField]
	private Text m_textDescription;
	[SerializeField]
	private GameObject m_buttonOk;
	[SerializeField]
	private Text m_textOk;
	[SerializeField]
	private GameObject m_buttonCancel;
	[SerializeField]
	private Text m_textCancel;
	[SerializeField]
	private GameObject m_buttonNo;
	[SerializeField]
	private Text m_textNo;
	[SerializeField]
	private GameObject m_buttonX;
	[SerializeField]
	private Animator m_animator;

	private Action m_onOk;
	private Action m_onCancel;
	private Action m_onNo;
	private Action m_onX;
	private MessageXButtonType m_xButtonType;
	private bool m_isBackKeyBlocked;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kMessagePopUp;
	}

	public override void Open()
	{
		// A popup opened again from its own button's action keeps showing: the hiding that its
		// close started is dropped.
		StopAllCoroutines();
		base.Open();
		transform.SetAsLastSibling();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	public override void Close()
	{
		ClosePopUp(m_animator);
	}

	/// <summary>
	/// Fills the popup. kOk shows the OK button, kOkAndCancel also Cancel; No shows when it has an
	/// action. isXButton shows the X button, which runs onX in place of OK or Cancel; without onX it
	/// does what OK or Cancel does (xButtonType). isBackKeyBlocked keeps the back key from closing
	/// the popup.
	/// </summary>
	public void SetMassegePopUp(BPMessageType type, string title, string description, string okText, string cancelText = null, string noText = null,
		bool isXButton = false, Action onOk = null, Action onCancel = null, Action onNo = null,
		MessageXButtonType xButtonType = MessageXButtonType.kOk, bool isBackKeyBlocked = false, Action onX = null)
	{
		m_textTitle.text = title;
		m_textDescription.text = description;
		m_textOk.text = okText;
		m_textCancel.text = cancelText;
		m_textNo.text = noText;

		m_buttonOk.SetActive(true);
		m_buttonCancel.SetActive(type == BPMessageType.kOkAndCancel);
		m_buttonNo.SetActive(onNo != null);
		m_buttonX.SetActive(isXButton);

		m_onOk = onOk;
		m_onCancel = onCancel;
		m_onNo = onNo;
		m_onX = onX;
		m_xButtonType = xButtonType;
		m_isBackKeyBlocked = isBackKeyBlocked;
	}

	public void OnClickOk()
	{
		closeAndRun(m_onOk);
	}

	public void OnClickCancel()
	{
		closeAndRun(m_onCancel);
	}

	public void OnClickNo()
	{
		closeAndRun(m_onNo);
	}

	public void OnClickX()
	{
		closeAndRun(m_onX ?? (m_xButtonType == MessageXButtonType.kOk ? m_onOk : m_onCancel));
	}

	public override bool OnBackPressed()
	{
		if (!m_isBackKeyBlocked)
		{
			OnClickX();
		}
		return true;
	}

	private void closeAndRun(Action action)
	{
		m_onOk = m_onCancel = m_onNo = m_onX = null;
		Close();
		if (action != null)
		{
			action();
		}
	}
}
