/*
 * Shows a popup with a title, an image, a description and one button styled green or yellow.
 * SetInfo fills the popup and stores an optional button action, Open plays the open animation, and
 * Close plays the close animation. When the popup carries a cash chest message and is closed any
 * way other than its button, Close asks StageMapManager to check the gift box.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageMessagetPopup : UIPopupBase
{
    private Animator m_animator;

    [SerializeField]
    private UnityEngine.UI.Image m_contentImage;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textTitle;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textDescription;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textGreenButton;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textYellowButton;

    [SerializeField]
    private GameObject m_yellowButtonGo;

    [SerializeField]
    private GameObject m_greenButtonGo;

    private System.Action m_buttonAction;
    /// <summary>
    /// Open resets this and OnClickButton sets it just before calling Close, which tells Close how
    /// the popup is being dismissed.
    /// </summary>
    private bool m_OnCokClickClose;

    private bool m_isCashChestBoxMessage;

    public override void Initialize()
    {
        m_animator = GetComponent<Animator>();
    }

    public override void Dispose()
    {
    }

    public void SetInfo(string title, Sprite contentImage, string description, string buttonString, bool isGreenButton = false, bool isCachChestMssage = false, System.Action action = null)
    {
        m_textTitle.text = title;
        // Both labels get the same text; only the button chosen by isGreenButton is active.
        m_textGreenButton.text = buttonString;
        m_textYellowButton.text = buttonString;
        m_textDescription.text = description;
        m_contentImage.sprite = contentImage;
        // Resizes the image to the sprite's own pixel size, so each picture keeps its natural
        // size.
        m_contentImage.SetNativeSize();
        m_greenButtonGo.SetActive(isGreenButton);
        m_yellowButtonGo.SetActive(!isGreenButton);
        m_buttonAction = action;
        m_isCashChestBoxMessage = isCachChestMssage;
    }

    public override UIType GetUIType()
    {
        return UIType.kImageMessagePopup;
    }

    public override void Open()
    {
        base.Open();
        m_OnCokClickClose = false;
        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
    }

    public override void Close()
    {
        ClosePopUp(m_animator, false, true);
        if(m_isCashChestBoxMessage && !m_OnCokClickClose)
        {
            PelbeLor.Library.TMonoSingleton<StageMapManager>.Instance.CheckGiftBox();
        }
    }

    public void OnClickButton()
    {
        // The stored action runs before the popup closes, and a null action is skipped.
        if (m_buttonAction != null)
            m_buttonAction();

        m_OnCokClickClose = true;
        this.Close();
    }

}
