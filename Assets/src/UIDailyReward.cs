/*
 * Runs the daily reward roulette popup. InitRoulette refreshes the reward list from the server
 * when ClientDataManager asks for it, then opens the popup, and Open fills the board slots and
 * sets the start and ad buttons for a free or paid spin. A spin is started by OnClickStart, or by
 * OnClickAD after a rewarded video. It locks the close button and touch input, asks the server for
 * the reward, finds the matching slot and runs rouletteAnimation, which turns the hand to that
 * slot, shows the result dialog, grants the reward and unlocks input. The close animation's event
 * is handled by aniEventDisableObject, which hides the popup and hands it back to UIManager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using BPProtocol;
using BPCore.Logic;

public class UIDailyReward : UIPopupBase
{
    [SerializeField]
    private Transform m_hiddenHand;

    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private Animator m_rouletteBoardAnimator;
    /// <summary>
    /// Name of the Animator state that is replayed from its start for each spin.
    /// </summary>
    private const string m_kRouletteAni = "RouletteBoard";
    /// <summary>
    /// Number of slots on the board; each slot covers 360 / 8 = 45 degrees of the hand's turn.
    /// </summary>
    private const int m_kRewardCount = 8;

    [SerializeField]
    private Button m_ButtonClose;
    [SerializeField]
    private Button m_ButtonStart;

    [SerializeField]
    private Image m_imageRewardItem;
    [SerializeField]
    private TextMeshProUGUI m_textReward;
    [SerializeField]
    private GameObject m_dialogPanel;
    [SerializeField]
    private Image m_priceIcon;
    [SerializeField]
    private TextMeshProUGUI m_textButtonStart;
    [SerializeField]
    private List<UIDailyRewardItem> m_dailyRewardItems;
    [SerializeField]
    private Animator m_resultPanelAnimator;
    [SerializeField]
    private GameObject m_description;
    [SerializeField]
    private GameObject m_descriptionWithText;
    [SerializeField]
    private GameObject m_disableButtonGo;
    [SerializeField]
    private TextMeshProUGUI m_textDisableButtonStart;
    [SerializeField]
    private Button m_buttonADStart;
    [SerializeField]
    private Button m_buttonADStartDisabled;
    /// <summary>
    /// Found by path under the board animator in Initialize and rotated at the end of
    /// rouletteAnimation, so that path must exist in the prefab.
    /// </summary>
    private Transform m_boardPivotTransform;

    public override void Initialize()
    {
        m_boardPivotTransform = m_rouletteBoardAnimator.transform.Find("HiddenHand/BoradPivot");
    }

    public override UIType GetUIType()
    {
        return UIType.kDailyReward;
    }

    public override void Dispose()
    {
    }
    /// <summary>
    /// The close button is non-interactable during a spin, so back presses do nothing then. With
    /// the result dialog showing, only that dialog's close animation plays; otherwise the whole
    /// popup closes. Every path returns true, so the press is always reported as handled.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (m_ButtonClose.interactable && gameObject.activeSelf)
        {
            if (m_dialogPanel.gameObject.activeSelf)
            {
                m_resultPanelAnimator.Play(AnimatorHash.Close);
                return true;
            }
            else
            {
                m_animator.Play(AnimatorHash.Close); //애니메이션 이벤트로 페널 닫힘.
                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// Keep SetText before updateGetDailyRewardState: SetText writes the free-spin label, and the
    /// state update then replaces it with the price when the spin is not free.
    /// </summary>
    public override void Open()
    {
        gameObject.SetActive(true);
        TMonoSingleton<UIManager>.Instance.GetUI<UICurrency>(UIType.kCurrency).SetPanelInfo(UICurrency.alignType.kDouble);
        TMonoSingleton<UIManager>.Instance.GetUI<UICurrency>(UIType.kCurrency).SetLastSibliing(transform);
        SetImage();
        SetText();
        updateGetDailyRewardState();
        SetADButton();
    }

    public override void Close()
    {
        //애니메이션 중이면 닫히지 않게.
        if (m_ButtonClose.interactable == true)
        {
            m_animator.Play(AnimatorHash.Close);
        }
    }

    /// <summary>
    /// Entry point from other screens, such as the event popup shortcut. It fetches a fresh
    /// roulette list first when ClientDataManager says the stored one needs refreshing, and
    /// otherwise opens at once with the stored list.
    /// </summary>
    public void InitRoulette()
    {
        if (ClientDataManager.Instance.NeedDailyRewardRefresh())
        {
            RefreshDailyReward();
        }
        else
        {
            TMonoSingleton<UIManager>.Instance.Open(UIType.kDailyReward);
        }
    }

    /// <summary>
    /// On success the new list and its expiry time are stored before Open runs, so SetImage draws
    /// the new slots. On failure an error message appears, and its callback closes the popup.
    /// </summary>
    private void RefreshDailyReward()
    {
        TMonoSingleton<BPNetworkManager>.Instance.RefreshDailyReward((refreshResult) =>
        {
            ClientDataManager.Instance.DailyRewardInfo = refreshResult.RoulletteList;
            ClientDataManager.Instance.DailyRewardExpireTime = refreshResult.ExpireTime;
            TMonoSingleton<UIManager>.Instance.Open(UIType.kDailyReward);
        }, (requestType, errorType) =>
        {
            TMonoSingleton<UIManager>.Instance.OpenErrorMessage("Error", errorType.ToString(), string.Empty, () =>
            {
                Close();
            });
        });
    }

    /// <summary>
    /// Slots are filled by index, so DailyRewardInfo[i] drives m_dailyRewardItems[i]. If the two
    /// counts differ, nothing is drawn and the slots keep their previous contents.
    /// </summary>
    private void SetImage()
    {
        if (ClientDataManager.Instance.DailyRewardInfo.Count != m_dailyRewardItems.Count)
        { return; }

        for (int loop = 0; loop < ClientDataManager.Instance.DailyRewardInfo.Count; loop++)
        {
            m_dailyRewardItems[loop].SetInformation(ClientDataManager.Instance.DailyRewardInfo[loop]);
        }
    }
    private void SetText()
    {
        m_textButtonStart.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.dailyreward.freespin");
        m_textDisableButtonStart.text = m_textButtonStart.text;
    }
    /// <summary>
    /// Free spin: the label shows the free-spin text and m_description is shown. Paid spin: the
    /// price icon and amount come from the game constants, and m_descriptionWithText is shown
    /// instead. Both cases hide the disabled start placeholder.
    /// </summary>
    private void updateGetDailyRewardState()
    {
        if (ClientDataManager.Instance.IsDailyRewardFree())
        {
            m_textButtonStart.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.dailyreward.freespin");
            m_textDisableButtonStart.text = m_textButtonStart.text;
            m_description.SetActive(true);
            m_descriptionWithText.SetActive(false);
            m_disableButtonGo.SetActive(false);
        }
        else
        {
            m_priceIcon.sprite = TMonoSingleton<SpriteManager>.Instance.GetPriceTypeSprite(TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPriceType);
            m_textButtonStart.text = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPrice.ToString();
            m_textDisableButtonStart.text = m_textButtonStart.text;
            m_description.SetActive(false);
            m_descriptionWithText.SetActive(true);
            m_disableButtonGo.SetActive(false);
        }
    }

    /// <summary>
    /// Confirm button of the result dialog. It refreshes the spin cost, since the last spin may
    /// have used the free turn, re-enables closing and touch, and plays the dialog's close
    /// animation.
    /// </summary>
    public void OnClickOk()
    {
        updateGetDailyRewardState();
        m_ButtonClose.interactable = true;
        TMonoSingleton<UIManager>.Instance.TouchEnable();
        m_resultPanelAnimator.Play(AnimatorHash.Close);
    }

    /// <summary>
    /// A paid spin the player cannot afford opens the shop, and nothing else changes.
    /// </summary>
    public void OnClickStart()
    {
        if (ClientDataManager.Instance.IsDailyRewardFree() == false &&
            ClientDataManager.Instance.CheckBuyAbleCurrency((CurrencyType)TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPriceType,
        TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPrice) == false)
        {
            TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup);
            return;
        }

        // From here until rouletteAnimation finishes or the request fails, the start button is
        // swapped for its disabled placeholder and closing and touch are blocked. Each exit path
        // must undo all three.
        m_ButtonStart.gameObject.SetActive(false);
        m_disableButtonGo.SetActive(true);
        m_ButtonClose.interactable = false;

        TMonoSingleton<UIManager>.Instance.TouchDisable();

        // Read before the request so the server is told whether this spin uses the free turn.
        var isFree = ClientDataManager.Instance.IsDailyRewardFree();
        TMonoSingleton<BPNetworkManager>.Instance.GetDailyReward(isFree, (rewardInfo, resultInfo) =>
        {
            setRewardInfo(rewardInfo, resultInfo);
        }, (requestType, errorType) =>
        {
            // Failure path: restores the buttons and touch, closes the popup and shows the error.
            // Confirming the message refreshes the spin state.
            m_ButtonClose.interactable = true;
            m_ButtonStart.gameObject.SetActive(true);
            m_disableButtonGo.gameObject.SetActive(false);
            TMonoSingleton<UIManager>.Instance.TouchEnable();
            Close();
            UIMessagePopUp msgPopUp = TMonoSingleton<UIManager>.Instance.Open<UIMessagePopUp>(UIType.kMessagePopUp);
            if (msgPopUp != null)
            {
                msgPopUp.SetMassegePopUp(BPMessageType.kOk, requestType, errorType,
                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                    "Cancel", "No", false, () => { updateGetDailyRewardState(); }, null, null, MessageXButtonType.kOk, false, null);
            }
        });
    }

    /// <summary>
    /// Returns the index of the first slot whose type, type ID and amount all equal the reward's,
    /// or -1 when no slot matches.
    /// </summary>
    private int FindMatchedItem(RewardType rewardType, int typeID, int amount)
    {
        for (int loop = 0; loop < m_dailyRewardItems.Count; loop++)
        {
            if (m_dailyRewardItems[loop].IsEqual(rewardType, typeID, amount))
            { return loop; }
        }

        return -1;
    }

    /// <summary>
    /// Picks the result sprite and name by reward type. Character piece, full character and
    /// membership rewards keep the previous sprite and leave the name empty. The result text then
    /// gets the name and amount, and the matched slot index goes to the animation.
    /// </summary>
    private void setRewardInfo(RewardInfo rewardInfo, RewardResultInfo resultInfo)
    {
        string rewardName = string.Empty;
        switch (rewardInfo.RewardType)
        {
            case RewardType.kGold:
                m_imageRewardItem.sprite = TMonoSingleton<SpriteManager>.Instance.DailyRewardItemGold;
                rewardName = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("reward.gold");
                break;
            case RewardType.kCash:
                m_imageRewardItem.sprite = TMonoSingleton<SpriteManager>.Instance.DailyRewardItemDiamond;
                rewardName = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("reward.cash");
                break;
            case RewardType.kApple:
                m_imageRewardItem.sprite = TMonoSingleton<SpriteManager>.Instance.DailyRewardItemApple;
                rewardName = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("reward.life");
                break;
            case RewardType.kCharacterPiece:
                break;

            case RewardType.kCharacterFull:
                break;

            case RewardType.kMembership:
                break;
            case RewardType.kItem:
                m_imageRewardItem.sprite = TMonoSingleton<SpriteManager>.Instance.GetItemSprite((IngameItemType)rewardInfo.TypeID);
                rewardName = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("reward.item." + rewardInfo.TypeID);
                break;
        }

        m_textReward.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.dailyreward.resultmessage"), rewardName, rewardInfo.Amount);
        var match = FindMatchedItem(rewardInfo.RewardType, rewardInfo.TypeID, rewardInfo.Amount);

        var ui = TMonoSingleton<UIManager>.Instance.GetUI<UICurrency>(UIType.kCurrency);
        if (ui != null) { ui.UpdateCurrency(true); }

        StartCoroutine(rouletteAnimation(match, rewardInfo, resultInfo));
    }

    /// <summary>
    /// Timeline of about seven seconds: the spin sound and board animation start at once, a 1.5 s
    /// wait follows, the hand is set toward the slot angle, a 5.5 s wait follows, and then the
    /// final angles and the result dialog appear.
    /// </summary>
    private IEnumerator rouletteAnimation(int resultValue, RewardInfo rewardInfo, RewardResultInfo resultInfo)
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIWheelSpin);
        m_rouletteBoardAnimator.Play(m_kRouletteAni, -1, 0);

        // Integer math with the multiply done first: slot 3 gives 3 * 360 / 8 = 135 degrees. A
        // result of -1 would give -45, which the next block replaces.
        var angle = resultValue * 360 / m_kRewardCount;
        yield return Yielders.WaitForSeconds(1.5f);

        // When the reward is not on the board, slot 0 and DailyRewardInfo[0] are overwritten with
        // it, so the hand at 0 degrees points at what was won.
        if (resultValue == -1)
        {
            angle = 0;
            m_dailyRewardItems[0].SetInformation(rewardInfo);
            ClientDataManager.Instance.DailyRewardInfo[0] = rewardInfo;
        }

        var elapsedTime = 0f;
        while (elapsedTime < 1f)
        {
            elapsedTime += Time.deltaTime;
            m_hiddenHand.eulerAngles = new Vector3(0, 0, angle * elapsedTime);
        }

        yield return Yielders.WaitForSeconds(5.5f);

        m_hiddenHand.eulerAngles = new Vector3(0, 0, angle);
        // Twelve full turns is the same orientation as 0, so the board pivot comes to rest upright
        // under the hand.
        m_boardPivotTransform.eulerAngles = new Vector3(0, 0, 12 * 360);

        //정답을 알려주고
        m_dialogPanel.SetActive(true);

        // The buttons, closing and touch are restored only here, after the hand has stopped.
        m_ButtonStart.gameObject.SetActive(true);
        m_disableButtonGo.SetActive(false);
        m_ButtonClose.interactable = true;

        TMonoSingleton<UIManager>.Instance.TouchEnable();
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIWheelChosen);
        // The reward is granted after the animation, and then the spin cost and the ad button are
        // refreshed for the next spin.
        ClientDataManager.Instance.GiveReward(resultInfo);
        updateGetDailyRewardState();
        SetADButton();
    }

    //애니메이션 이벤트
    public override void aniEventDisableObject()
    {
        // Restores the currency bar layout that Open changed, hides the popup and its result
        // dialog, refreshes the main screen buttons and removes this popup from UIManager.
        base.aniEventDisableObject();
        TMonoSingleton<UIManager>.Instance.GetUI<UICurrency>(UIType.kCurrency).ReturnBaseSetting();
        gameObject.SetActive(false);
        m_dialogPanel.SetActive(false);
        var mainUI = TMonoSingleton<UIManager>.Instance.GetUI<UIMainState>(UIType.kMainState);
        if (mainUI != null)
        {
            mainUI.RefreshButtons();
        }
        TMonoSingleton<UIManager>.Instance.ClosePopUp(this);
    }

    /// <summary>
    /// Shows at most one of the two ad buttons. None is shown for a free spin or when ads are off.
    /// The active button appears when an ad request is allowed for the daily reward, and the
    /// disabled one otherwise.
    /// </summary>
    public void SetADButton()
    {
        if (ClientDataManager.Instance.IsDailyRewardFree())
        {
            m_buttonADStart.gameObject.SetActive(false);
            m_buttonADStartDisabled.gameObject.SetActive(false);
            return;
        }
        if (!ClientDataManager.Instance.IsAdEnable())
        {
            m_buttonADStart.gameObject.SetActive(false);
            m_buttonADStartDisabled.gameObject.SetActive(false);
            return;
        }

        bool canRequest = true;
        if (!ClientDataManager.Instance.CanRequestAD(ADType.kDailyReward))
        {
            canRequest = false;
        }

        if (canRequest)
        {
            m_buttonADStart.gameObject.SetActive(true);
            m_buttonADStartDisabled.gameObject.SetActive(false);
        }
        else
        {
            m_buttonADStart.gameObject.SetActive(false);
            m_buttonADStartDisabled.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// After the video's reward callback, this locks closing and touch, swaps the ad button for its
    /// disabled copy, and requests a spin flagged as an ad spin, passing true where OnClickStart
    /// passes isFree. The ad is counted only when the server returns a reward; failure is handled
    /// as in OnClickStart.
    /// </summary>
    public void OnClickAD()
    {
        TMonoSingleton<ADManager>.Instance.ShowRewardBasedVideoAd("DailyReward", () =>
         {
             m_ButtonClose.interactable = false;
             m_buttonADStart.gameObject.SetActive(false);
             m_buttonADStartDisabled.gameObject.SetActive(true);

             TMonoSingleton<UIManager>.Instance.TouchDisable();
             TMonoSingleton<BPNetworkManager>.Instance.GetDailyReward(true, (rewardInfo, resultInfo) =>
             {
                 ClientDataManager.Instance.AddAdRequestInfo(ADType.kDailyReward);
                 setRewardInfo(rewardInfo, resultInfo);
             }, (requestType, errorType) =>
             {
                 m_ButtonClose.interactable = true;
                 m_ButtonStart.gameObject.SetActive(true);
                 m_disableButtonGo.gameObject.SetActive(false);
                 TMonoSingleton<UIManager>.Instance.TouchEnable();
                 Close();
                 UIMessagePopUp msgPopUp = TMonoSingleton<UIManager>.Instance.Open<UIMessagePopUp>(UIType.kMessagePopUp);
                 if (msgPopUp != null)
                 {
                     msgPopUp.SetMassegePopUp(BPMessageType.kOk, requestType, errorType,
                         TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                         "Cancel", "No", false, () => { updateGetDailyRewardState(); }, null, null, MessageXButtonType.kOk, false, null);
                 }
             }, isAD: true);
         });
    }
}
