/*
 * Reward row component holding an image and a count label, set in the inspector, for one
 * RewardInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using BPProtocol;

public class UIGetRewardItem : MonoBehaviour
{
    [SerializeField]
    private Image m_rewardImage;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_rewardCount;

    public void Initialize(RewardInfo rInfo)
    {
	}
}
