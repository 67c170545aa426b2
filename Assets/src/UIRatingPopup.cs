/*
 * Shows a popup asking the player to rate the game, animated on open and close through the
 * Animator fetched in Initialize. OK closes it, records that the player has rated and opens the
 * store URL from UIManager; Cancel only closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using UnityEngine.Purchasing;
using BPProtocol;
using BPCore.Logic;
using TMPro;


public class UIRatingPopup : UIPopupBase
{
    Animator m_animator;

    [SerializeField]
    private TextMeshProUGUI m_title;

    [SerializeField]
    private TextMeshProUGUI m_content;

    [SerializeField]
    private TextMeshProUGUI m_textButtonOk;

    public UIRatingPopup () : base()
    {
	}

	public override void Initialize()
	{
		// Open and Close both use this animator, so Initialize must run before either.
		m_animator = GetComponent<Animator>();
	}

    public override void Dispose()
	{
	}

    public override UIType GetUIType()
    {
        return UIType.kRatingPopup;
    }

    public override void Open() {
        base.Open();
        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
    }

    public override void Close()
    {
        ClosePopUp(m_animator,false);
    }

    public void OnClickOk()
    {
        Close();
        ClientDataManager.Instance.SaveAlreadyRate();
        Application.OpenURL(TMonoSingleton<UIManager>.Instance.StoreURL);
    }

    public void OnClickCancel()
    {
        Close();
    }


}
