/*
 * Holds one roulette slot's reward type, type ID and amount so UIDailyReward can match a server
 * reward to it, and draws the slot's sprite and amount label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPProtocol;

public class UIDailyRewardItem : MonoBehaviour
{
    private RewardType m_rewardType;
    private int m_typeID;
    private int m_amount;
    [SerializeField]
    private Image m_image;
    [SerializeField]
    private TextMeshProUGUI m_text;

    /// <summary>
    /// All three fields must match, so 100 gold and 200 gold count as different slots.
    /// </summary>
    public bool IsEqual(RewardType type, int typeID, int amount)
    {
        if (m_rewardType == type && m_typeID == typeID && m_amount == amount)
        { return true; }

        return false;
    }

    public void SetInformation(RewardInfo rewardInfo)
    {
        m_rewardType = rewardInfo.RewardType;
        m_typeID = rewardInfo.TypeID;
        m_amount = rewardInfo.Amount;
        m_image.sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(rewardInfo.RewardType, rewardInfo.TypeID);
        // Amounts of 1 or less hide the label. Gold and cash show the bare number; other types get
        // a prefix, so 3 items show as "x3".
        if (rewardInfo.Amount <=1)
        {
            m_text.gameObject.SetActive(false);
        }
        else
        {
            m_text.gameObject.SetActive(true);
        }

        if (rewardInfo.RewardType == RewardType.kGold || rewardInfo.RewardType == RewardType.kCash)
        {
            m_text.text = string.Format("{0}",rewardInfo.Amount);
        }
        else
        {
            m_text.text = string.Format("x{0}",rewardInfo.Amount);
        }
        
    }
}
