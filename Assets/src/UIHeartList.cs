/*
 * Holds per-friend state for heart popup rows, which UIHeartList binds to UIHeartItem views. A
 * friend counts as sendable when no entry in ClientDataManager's LifeSendInfo.LifeSendFriendInfos
 * has the same UID.
 */
using UnityEngine;
using BPProtocol;

public class UIHeartData
{
    public FriendInfo FriendInfo;
    public bool IsToogleOn;
    public bool IsRequest;
    public bool isInviteFriend;
    public bool IsSendAble = true;
    public bool isReqeustAble = true;

    public UIHeartData(FriendInfo fInfo, bool isRequest = true, bool isInviateFriend = false, bool isCheck = false)
    {
        FriendInfo = fInfo;
        IsToogleOn = isCheck;
        IsRequest = isRequest;
        isInviteFriend = isInviateFriend;
        isReqeustAble = true;

        // Only send data for regular friends runs the check; request and invite data keep
        // IsSendAble true.
        if ((!IsRequest) && (!isInviteFriend))
        {
            IsSendAble = (null == ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Find(x => x.UID == fInfo.UID));
        }
    }
    public void UpdateSendAbleData()
    {
        IsSendAble = (null == ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Find(x => x.UID == FriendInfo.UID));
    }
}

public class UIHeartList : PooledScrollRect<UIHeartData, UIHeartItem>
{
}
