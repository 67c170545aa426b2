/*
 * Shows a reward popup that lists one item per reward. Initialize must run first: it caches the
 * animator, creates the item list, finds the layout transform and sets the localized title and
 * button text. SetGetRewardInfo then builds one UIGetRewardItem row per reward under that layout.
 * Close destroys those rows before it closes the popup and opens the stage popup on
 * StageMapManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPProtocol;

public class UIGetRewardPopup : UIPopupBase
{
    private Animator m_animator;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textTitle;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textOkbutton;

    private List<GameObject> m_rewardItems;

    private Transform m_itemLayoutTran;

    public override void Initialize()
    {
        m_animator = GetComponent<Animator>();
        m_rewardItems = new List<GameObject>();
        m_itemLayoutTran = transform.Find("MarginLayoutTran/ItemLayoutTran");

        m_textTitle.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uigetreward.title");
        m_textOkbutton.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok");
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kGetRewardPopup;
    }

    public void SetGetRewardInfo(List<RewardInfo> rInfos)
    {
        for(int i = 0; i < rInfos.Count; ++i)
        {
            GameObject itemGo = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>("Prefabs/UI/UIGetRewardItem"));
            // Passing false keeps the prefab's local position, rotation and scale under the
            // layout.
            itemGo.transform.SetParent(m_itemLayoutTran, false);
            itemGo.GetComponent<UIGetRewardItem>().Initialize(rInfos[i]);
            m_rewardItems.Add(itemGo);
        }
    }

    public override void Open()
    {
        base.Open();
        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

    }

    public override void Close()
    {
        for(int i = 0; i < m_rewardItems.Count; ++i)
        {
            Destroy(m_rewardItems[i]);
        }
        // Emptied so that the next SetGetRewardInfo starts with no rows.
        m_rewardItems.Clear();

        ClosePopUp(m_animator, false, false);

        TMonoSingleton<StageMapManager>.Instance.OpenStagePopup(0, PlayType.Normal);
    }
}
