/*
 * Shows one popup that serves two reward features, a timed gift box and a cash chest sold by
 * in-app purchase, in six display states. Callers pick the state with SetInfo, which first hides
 * every state-specific object and then turns on only what that state needs, so one instance can be
 * reused for any state. SetInfo also pays out a pending gift box reward and fills the purchase
 * price text. Button handlers read the state that SetInfo stored. The purchase handler resets the
 * chest after a successful purchase. Close stops the countdown coroutine and, if
 * EnableCheckGiftBox was called since Open, asks the stage map to check the gift box again.
 */
using System;
using System.Collections;
using BPProtocol;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PelbeLor.Library;
using BPCore.Logic;
using UnityEngine.Purchasing;
using BPCore.Data;

/// <summary>
/// Popup window that SetInfo switches between the gift box and cash chest screens; the order of
/// popupType values drives which buttons are shown.
/// </summary>
public class UISpecialRewardPopup : UIPopupBase
{

    /// <summary>
    /// Declaration order is significant: SetInfo compares values with &lt; and &gt;, so the three
    /// present box states must come before the three cash chest states, and kGetCashChest must sit
    /// between kOpenPresentBox and kCloseCashChest.
    /// </summary>
    public enum popupType
    {
        kAppearPresentBox,
        kGetPresentBox,
        kOpenPresentBox,

        kGetCashChest,
        kCloseCashChest,
        kOpenCashChest
    }

    [SerializeField] private GameObject m_closeCashChest;
    [SerializeField] private GameObject m_openCashChest;
    [SerializeField] private GameObject m_closePresentBox;
    [SerializeField] private GameObject m_openPresentBox;

    [SerializeField] private GameObject m_cashChestBarGo;
    [SerializeField] private GameObject m_presentBoxTimeGo;
    [SerializeField] private GameObject m_itemRayoutGo;

    [SerializeField] private TextMeshProUGUI m_textTitle;
    [SerializeField] private TextMeshProUGUI m_textDescription;
    [SerializeField] private TextMeshProUGUI m_textYellowDescription;
    [SerializeField] private TextMeshProUGUI m_textRedDescription;
    [SerializeField] private TextMeshProUGUI m_textRemainTime;

    [SerializeField] private TextMeshProUGUI m_textCash;

    [SerializeField] private TextMeshProUGUI m_textGreenButton;
    [SerializeField] private TextMeshProUGUI m_textYellowButton;
    [SerializeField] private TextMeshProUGUI m_textGrayButton;

    [SerializeField] private Image[] m_rewardImage;
    [SerializeField] private TextMeshProUGUI[] m_textItemValues;

    [SerializeField] private RectTransform m_greenButtonRect;
    [SerializeField] private RectTransform m_cashChestBarRect;

    [SerializeField] private RectTransform m_layoutRect;

    [SerializeField] private GameObject[] m_effectGos;

    [SerializeField] private GameObject m_infoPanelGo;

    [SerializeField] private GameObject m_closeButtonGo;
    [SerializeField] private GameObject m_infoButtonGo;


    /// <summary>
    /// IAP table key for the cash chest product, used for the price lookup in SetInfo and for the
    /// purchase request.
    /// </summary>
    private const int m_cashChestIapID = 17;

    /// <summary>
    /// Widths for the green button: SetInfo sets the normal width for every state, then widens it
    /// to the max width only for kGetPresentBox.
    /// </summary>
    private const float m_buttonNormalSize = 245f;
    private const float m_buttonMaxSize = 380f;
    /// <summary>
    /// Full width of the cash chest fill bar; the bar's width is scaled against this value.
    /// </summary>
    private const float m_kCashChestBarMaxSize = 227.2f;

    /// <summary>
    /// When true, Close asks StageMapManager to check the gift box; Open clears it, so
    /// EnableCheckGiftBox must be called after Open for each showing.
    /// </summary>
    private bool m_checkNextGiftBox = false;

    /// <summary>
    /// State set by SetInfo and read by OnClickGreenButton to pick the green button action.
    /// </summary>
    popupType m_currentType;

    public UISpecialRewardPopup() { }

    public override void Initialize()
    {

    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kSpecialRewardPopup;
    }

    public override void Open()
    {
        base.Open();

        // Reset here so a flag set during an earlier showing does not trigger a gift box check
        // when this showing closes.
        m_checkNextGiftBox = false;
    }

    public override void Close()
    {
        base.Close();
        // The coroutine is stopped by the same string name it is started with in SetInfo; the name
        // must match exactly or it keeps running after close.
        StopCoroutine("updateGiftBoxRemainTime");

        ClosePopUp();

        gameObject.SetActive(false);

        // Runs after the popup is hidden, so CheckGiftBox may open this popup again for a new
        // state.
        if (m_checkNextGiftBox == true)
        {
            TMonoSingleton<StageMapManager>.Instance.CheckGiftBox();
        }
    }

    /// <summary>
    /// Countdown for kGetPresentBox: once a second it writes the time left until the gift box
    /// expires, using server-based UTC, and closes the popup when that time runs out.
    /// </summary>
    IEnumerator updateGiftBoxRemainTime()
    {
        // Computed once before the loop; if the box has already expired, the loop body never runs
        // and the popup closes at once.
        TimeSpan remainTime = ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow;

        while (remainTime.Ticks > 0)
        {
            // Recomputed on each pass so the text follows server time rather than counting down
            // locally; the loop test uses the value from the previous pass, so one more tick is
            // written after expiry before the loop ends.
            remainTime = ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow;
            m_textRemainTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainTime.Hours, remainTime.Minutes, remainTime.Seconds);
            yield return Yielders.WaitForSeconds(1.0f);
        }

        Close();
    }

    /// <summary>
    /// Puts the popup into the given state. The order is fixed: reset shared visuals, store the
    /// state, set button visibility from the enum order, apply the state's case, then fill both
    /// price labels and rebuild the layout.
    /// </summary>
    public void SetInfo(popupType pType)
    {
        // Reset block: the instance is reused across states, so without this objects from the
        // previous state, such as the open chest or the timer, would stay visible.
        m_closeCashChest.SetActive(false);
        m_openCashChest.SetActive(false);
        m_closePresentBox.SetActive(false);
        m_openPresentBox.SetActive(false);

        m_cashChestBarGo.SetActive(false);
        m_presentBoxTimeGo.SetActive(false);
        m_itemRayoutGo.SetActive(false);

        m_textYellowButton.transform.parent.gameObject.SetActive(false);
        m_textGrayButton.transform.parent.gameObject.SetActive(false);

        m_greenButtonRect.sizeDelta = new Vector2(m_buttonNormalSize, m_greenButtonRect.sizeDelta.y);
        m_textRedDescription.gameObject.SetActive(false);
        m_textYellowDescription.gameObject.SetActive(true);
        m_textYellowButton.gameObject.SetActive(true);
        m_textGreenButton.text = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");

        m_currentType = pType;
        // Green button is shown for the four states before kCloseCashChest; for example,
        // kGetCashChest shows it and kOpenCashChest does not.
        m_greenButtonRect.gameObject.SetActive(pType < popupType.kCloseCashChest);

        // Info button appears for the three cash chest states only; the close button appears only
        // for kCloseCashChest and kOpenCashChest.
        m_infoButtonGo.SetActive(pType > popupType.kOpenPresentBox);
        m_closeButtonGo.SetActive(pType > popupType.kGetCashChest);

        switch (pType)
        {
            case popupType.kAppearPresentBox:
                {
                    m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_title");
                    m_textYellowDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_description_genbox");
                    m_textDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_description_howtoget");

                    m_closePresentBox.SetActive(true);
                }
                break;
            case popupType.kGetPresentBox:
                {
                    m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_title");
                    m_textYellowDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_description_searchkey");
                    m_textDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_description_howtokey");

                    m_greenButtonRect.sizeDelta = new Vector2(m_buttonMaxSize, m_greenButtonRect.sizeDelta.y);
                    m_presentBoxTimeGo.SetActive(true);
                    // Started by name so Close can stop it with StopCoroutine using the same
                    // string.
                    StartCoroutine("updateGiftBoxRemainTime");

                    m_textGreenButton.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_butten_go");

                    m_closePresentBox.SetActive(true);
                }
                break;
            case popupType.kOpenPresentBox:
                {
                    m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_title");
                    m_textDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_description_getreward");
                    // This text is hidden here; SetInfo shows it again for the other states.
                    m_textYellowDescription.gameObject.SetActive(false);

                    m_itemRayoutGo.SetActive(true);

                    // Pending gift box reward kept by ClientDataManager; it is cleared below after
                    // payout, so a second open in this state does not pay it again.
                    RewardResultInfo result = ClientDataManager.Instance.GiftBoxReward;

                    if (result != null)
                    {
                        // m_rewardImage and m_textItemValues are used as parallel arrays; slot i
                        // of one pairs with slot i of the other. All slots are hidden first, and
                        // only the ones that get filled are shown again.
                        for (int i = 0; i < m_rewardImage.Length; i++)
                        {
                            m_rewardImage[i].gameObject.SetActive(false);
                            m_textItemValues[i].gameObject.SetActive(false);
                        }

                        // Slots fill from 0 in a fixed order: cash, gold, each item with a
                        // positive count, then unlimited life or life. Example: Cash 10, Gold 0,
                        // items (A x2, B x0), UnlimitedLife 0, Life 3 fills slot 0 with "10", slot
                        // 1 with "x2" and slot 2 with "3", and index ends at 3.
                        int index = 0;

                        if (result.Cash > 0)
                        {
                            m_rewardImage[index].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.Cash, 0);
                            m_textItemValues[index].text = string.Format("{0}", result.Cash);
                            index++;
                        }

                        if (result.Gold > 0)
                        {
                            m_rewardImage[index].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.Gold, 0);
                            m_textItemValues[index].text = string.Format("{0}", result.Gold);
                            index++;
                        }

                        if (result.ItemInfos != null && result.ItemInfos.Count > 0)
                        {
                            foreach (var itemInfo in result.ItemInfos)
                            {
                                if (itemInfo.Count > 0)
                                {
                                    m_rewardImage[index].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.Item, itemInfo.ItemID);
                                    m_textItemValues[index].text = string.Format("x{0}", itemInfo.Count);
                                    index++;
                                }
                            }
                        }

                        // Unlimited life takes precedence; plain life is shown only when no
                        // unlimited life hours were given.
                        if (result.UnlimitedLife > 0)
                        {
                            m_rewardImage[index].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.UnlimitedLife, 0);
                            m_textItemValues[index].text = string.Format("{0}h", result.UnlimitedLife);
                            index++;
                        }
                        else if (result.Life > 0)
                        {
                            m_rewardImage[index].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.Life, 0);
                            m_textItemValues[index].text = string.Format("{0}", result.Life);
                            index++;
                        }

                        // Shows only the first index slots, exactly the ones filled above.
                        for (int i = 0; i < index; i++)
                        {
                            m_rewardImage[i].gameObject.SetActive(true);
                            m_textItemValues[i].gameObject.SetActive(true);
                        }

                        // The reward is granted here, when this state is displayed, and not when a
                        // button is pressed.
                        ClientDataManager.Instance.GiveReward(result);
                        ClientDataManager.Instance.GiftBoxReward = null;
                    }

                    m_openPresentBox.SetActive(true);
                }
                break;

            case popupType.kGetCashChest:
                {
                    m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_title");
                    m_textYellowDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_getbox");
                    m_textDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_howtocollect");

                    m_closeCashChest.SetActive(true);
                }
                break;
            case popupType.kCloseCashChest:
                {
                    m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_title");
                    m_textYellowDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_collectjewel");
                    m_textDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_howtobuy");

                    // Counter text reads current/max, for example "30/120".
                    m_textCash.text = string.Format("{0}/{1}", ClientDataManager.Instance.CashChest, LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMaxCash);

                    m_textGrayButton.transform.parent.gameObject.SetActive(true);

                    m_cashChestBarGo.SetActive(true);
                    // Bar width is the fill fraction times the full width, capped at the full
                    // width. The float cast keeps the division fractional. Example: 30 of 120
                    // gives 0.25 × 227.2 = 56.8; any amount above the max stays at 227.2.
                    m_cashChestBarRect.sizeDelta = new Vector2(Mathf.Min((float)ClientDataManager.Instance.CashChest / LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMaxCash * m_kCashChestBarMaxSize, m_kCashChestBarMaxSize), m_cashChestBarRect.sizeDelta.y);

                    m_closeCashChest.SetActive(true);

                    // Already hidden by the enum comparison above; in this state the gray button,
                    // shown earlier in this case, takes its place.
                    m_greenButtonRect.gameObject.SetActive(false);
                }
                break;
            case popupType.kOpenCashChest:
                {
                    m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_title");
                    m_textYellowDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_fullbox");
                    m_textDescription.text = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_buybox");

                    m_textRedDescription.text = string.Format("({0})", LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_nomorejewel"));
                    m_textRedDescription.gameObject.SetActive(true);

                    m_cashChestBarGo.SetActive(true);

                    m_textCash.text = string.Format("{0}/{1}", ClientDataManager.Instance.CashChest, LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMaxCash);

                    // In this state the bar is always drawn full, whatever the stored amount.
                    m_cashChestBarRect.sizeDelta = new Vector2(m_kCashChestBarMaxSize, m_cashChestBarRect.sizeDelta.y);

					// Marks that the full-chest popup has been opened; OnClickBuyCashChest sets
					// this back to false after a purchase.
					TMonoSingleton<UserManager>.Instance.SetOpenFullCashChestPopup(true);

					UIMainState mainUI = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
					if (mainUI != null)
					{
						mainUI.UpdateCachChest();
					}

					// The opening animation plays only the first time the chest is seen full at
					// this amount. Example: max 120, PreCashChest 90, CashChest 120 plays it and
					// stores 120; reopening at 120 takes the else branch, which stops the animator
					// and hides the effects.
					if (ClientDataManager.Instance.CashChest == LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMaxCash && ClientDataManager.Instance.CashChest != ClientDataManager.Instance.PreCashChest)
                    {
                        ClientDataManager.Instance.PreCashChest = ClientDataManager.Instance.CashChest;
                        m_openCashChest.GetComponent<Animator>().enabled = true;
                    }
                    else
                    {
                        for (int i = 0; i < m_effectGos.Length; i++)
                        {
                            m_effectGos[i].SetActive(false);
                        }
                        
                        m_openCashChest.GetComponent<Animator>().enabled = false;
                    }

                    m_openCashChest.SetActive(true);

                    m_textYellowButton.transform.parent.gameObject.SetActive(true);
                }
                break;
        }

		// Runs for every state, so both price labels are filled even when their buttons are
		// hidden. The dictionary indexer needs an entry for the cash chest ID.
		IAPData iapData = LogicDataManager.Instance.IAPDataStorage.IAPDataDict[m_cashChestIapID];

        string productId = TMonoSingleton<IAPManager>.Instance.GetProductID(m_cashChestIapID);

        ProductMetadata metadata = TMonoSingleton<IAPManager>.Instance.GetMetaData(productId);

        // With no store metadata, the price comes from IAPManager.LoadPriceString. With metadata,
        // the localized price is shown and also saved through SavePriceString for later opens.
        if (metadata == null)
        {
            m_textGrayButton.text = TMonoSingleton<IAPManager>.Instance.LoadPriceString(productId, iapData);
            m_textYellowButton.text = TMonoSingleton<IAPManager>.Instance.LoadPriceString(productId, iapData);
        }
        else
        {
            m_textYellowButton.text = metadata.localizedPriceString;
            m_textGrayButton.text = metadata.localizedPriceString;

            TMonoSingleton<IAPManager>.Instance.SavePriceString(productId, metadata.localizedPriceString);
        }

        // Texts and active objects changed above. The rebuild makes the layout group resize in
        // this frame rather than in a later layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_layoutRect);
    }

    /// <summary>
    /// Sets the flag that makes the next Close run a gift box check; Open clears it again.
    /// </summary>
    public void EnableCheckGiftBox()
    {
        m_checkNextGiftBox = true;
    }

    public void OnClickGreenButton()
    {
        switch (m_currentType)
        {
            case popupType.kGetPresentBox:
                {
                    // Moves the map only when a gift box exists and its key stage is past the last
                    // cleared stage; the icon targeted is KeyStage + 1.
                    if (ClientDataManager.Instance.GiftBox != null && ClientDataManager.Instance.GiftBox.KeyStage > ClientDataManager.Instance.LastClearedStage)
                    {
                        TMonoSingleton<StageMapManager>.Instance.MoveMapStageIcon(ClientDataManager.Instance.GiftBox.KeyStage + 1);
                    }

                    Close();
                }
                break;

            default:
                {
                    Close();
                }
                break;
        }
    }


    /// <summary>
    /// Starts the cash chest purchase. The callback gets an error string, which is empty on
    /// success, and the reward result.
    /// </summary>
    public void OnClickBuyCashChest()
    {
        TMonoSingleton<IAPManager>.Instance.IAPReadyRequest(m_cashChestIapID, (error, result) =>
        {
            if (string.IsNullOrEmpty(error))
            {
                ClientDataManager.Instance.GiveReward(result);

                // The message popup is opened before this popup closes and is filled in after
                // Close, so the success message is shown after this popup is gone.
                UIMessagePopUp massegePopUp = TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;

                // Resets the chest to its starting amount; with the two flags below, this marks
                // the chest as no longer full.
                ClientDataManager.Instance.CashChest = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.CashChestStartCash;

                TMonoSingleton<StageMapManager>.Instance.isShowCachChestFullPopup = false;
                TMonoSingleton<UserManager>.Instance.SetOpenFullCashChestPopup(false);

                UIMainState mainUI = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
                
                if (mainUI != null)
                {
                    mainUI.UpdateCachChest();
                }
                
                Close();

                massegePopUp.SetMassegePopUp(BPMessageType.kOk
                    , LogicDataManager.Instance.StringBagStorage.GetString("uimessage.purchase.title1")
                    , LogicDataManager.Instance.StringBagStorage.GetString("uimessage.purchase.success")
                    , LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok")
                    , null, null, true, null, null, null, MessageXButtonType.kOk, false);
                
            }
            else if (error == RequestErrorType.BetaAlreadySalesStateError.ToString() ||
                     error == RequestErrorType.BetaAlreadySalesRefundError.ToString() ||
                     error == RequestErrorType.BetaIAPConfirmError.ToString() ||
                     error == RequestErrorType.BetaIAPAddRewardError.ToString() ||
                     error == RequestErrorType.BetaIAPSaveReceiptError.ToString() ||
                     error == RequestErrorType.BetaUpdateSalesStateError.ToString() ||
                     error == RequestErrorType.BetaIAPDataNotFoundError.ToString())
            {
                string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                string ok = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");

                TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp).GetComponent<UIMessagePopUp>().
                    SetMassegePopUp(BPMessageType.kOk, title, error,
                    ok
                    , "Cancel",
                    "No"
                    , true
                    , () =>
                    {
                        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kLogin,null,false, SceneTransitionAnimationType.kFadeInOut,false);
                    }, null, null, MessageXButtonType.kOk, false);
            }
        });
    }

    public void OnClickInfoButton()
    {
        m_infoPanelGo.SetActive(true);
    }

    public void OnClickClose()
    {
        Close();
    }

    public void OnClickInfoOkButton()
    {
        m_infoPanelGo.SetActive(false);
    }
    
    /// <summary>
    /// Back press handling: while touch is disabled, the press is consumed and nothing happens; if
    /// the info panel is open, only the panel closes; otherwise the base popup handles it.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (TMonoSingleton<UIManager>.Instance.IsTouchDisabled() == true)
            return true;
        
        if (m_infoPanelGo.activeSelf)
        {
            m_infoPanelGo.SetActive(false);
            return true;
        }

        return base.OnBackPressed();
    }
}
