/*
 * Maps each protocol type to a fixed integer key, then writes and reads values by switching on
 * that key, as a protobuf-net TypeModel. The static constructor fills one shared type table before
 * any other member runs. GetKeyImpl reads that table to turn a type into its key, and the base
 * model passes the key on to Serialize or Deserialize. Those two switches cast the value and call
 * a typed Write or Read helper, or an enum helper. Keys 0 to 77 pair each request with its result,
 * and 78 to 124 are the ...Info types. Keys 125 to 128 are MessagePacket, StageClearInfo,
 * RequestPacket and ResultPacket, and 129 to 144 are enums. The table and both switches must agree
 * on every number: a table key with no case reaches the unexpected-type path, and a case with no
 * table entry is never reached.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PrecompiledSerializer : TypeModel
{
    /// <summary>
    /// Each protocol type and its key, the number the three overrides below dispatch on. Keys are
    /// internal to this model and never go on the wire.
    /// </summary>
    private static readonly Dictionary<Type, int> knownTypes;

    /// <summary>
    /// Runs once, before the first use of the class, so the type table is filled before any
    /// serialize or deserialize call can look a type up.
    /// </summary>
    static PrecompiledSerializer()
    {
        // The capacity of 145 equals the entry count, keys 0 through 144 with none skipped, so
        // filling the table never has to grow it. The collection initializer calls Add for each
        // pair, so listing one type twice throws while the class initializes and leaves the whole
        // class unusable. Two types must not share a key either. Both would reach the one switch
        // case for that number, whose cast fits only one of them. Deserialize's fallback scan
        // would then also name whichever entry it met first.
        knownTypes = new Dictionary<Type, int>(145)
        {
            { typeof(BPProtocol.AchievementRewardRequest), 0 },
            { typeof(BPProtocol.AchievementRewardResult), 1 },
            { typeof(BPProtocol.ADRequest), 2 },
            { typeof(BPProtocol.ADResult), 3 },
            { typeof(BPProtocol.AttendanceRewardRequest), 4 },
            { typeof(BPProtocol.AttendanceRewardResult), 5 },
            { typeof(BPProtocol.CharacterCollectionCompleteRequest), 6 },
            { typeof(BPProtocol.CharacterCollectionCompleteResult), 7 },
            { typeof(BPProtocol.CharacterGachaBuyRequest), 8 },
            { typeof(BPProtocol.CharacterGachaBuyResult), 9 },
            { typeof(BPProtocol.CharacterChangeRequest), 10 },
            { typeof(BPProtocol.CharacterChangeResult), 11 },
            { typeof(BPProtocol.CharacterCombineRequest), 12 },
            { typeof(BPProtocol.CharacterCombineResult), 13 },
            { typeof(BPProtocol.CouponUseRequest), 14 },
            { typeof(BPProtocol.CouponUseResult), 15 },
            { typeof(BPProtocol.DailyRewardClaimRequest), 16 },
            { typeof(BPProtocol.DailyRewardClaimResult), 17 },
            { typeof(BPProtocol.DailyRewardRefreshRequest), 18 },
            { typeof(BPProtocol.DailyRewardRefreshResult), 19 },
            { typeof(BPProtocol.DecoBuyRequest), 20 },
            { typeof(BPProtocol.DecoBuyResult), 21 },
            { typeof(BPProtocol.DecoEquipRequest), 22 },
            { typeof(BPProtocol.DecoEquipResult), 23 },
            { typeof(BPProtocol.DecoInfoRequest), 24 },
            { typeof(BPProtocol.DecoInfoResult), 25 },
            { typeof(BPProtocol.IAPReadyRequest), 26 },
            { typeof(BPProtocol.IAPReadyResult), 27 },
            { typeof(BPProtocol.IAPValidationRequest), 28 },
            { typeof(BPProtocol.IAPValidationResult), 29 },
            { typeof(BPProtocol.MissionInfoRequest), 30 },
            { typeof(BPProtocol.MissionInfoResult), 31 },
            { typeof(BPProtocol.MissionRewardRequest), 32 },
            { typeof(BPProtocol.MissionRewardResult), 33 },
            { typeof(BPProtocol.PlatformJoinRequestMessage), 34 },
            { typeof(BPProtocol.PlatformJoinResultMessage), 35 },
            { typeof(BPProtocol.PlatformFriendInfoRequestMessage), 36 },
            { typeof(BPProtocol.PlatformFriendInfoResultMessage), 37 },
            { typeof(BPProtocol.PlatformLoadAccountRequestMessage), 38 },
            { typeof(BPProtocol.PlatformLoadAccountResultMessage), 39 },
            { typeof(BPProtocol.PlatformSignOutRequestMessage), 40 },
            { typeof(BPProtocol.PlatformSignOutResultMessage), 41 },
            { typeof(BPProtocol.PlatformSendLifeRequestMessage), 42 },
            { typeof(BPProtocol.PlatformSendLifeResultMessage), 43 },
            { typeof(BPProtocol.PlatformInviteRequestMessage), 44 },
            { typeof(BPProtocol.PlatformInviteResultMessage), 45 },
            { typeof(BPProtocol.PlatformChangeRequestMessage), 46 },
            { typeof(BPProtocol.PlatformChangeResultMessage), 47 },
            { typeof(BPProtocol.ItemBuyRequestMessage), 48 },
            { typeof(BPProtocol.ItemBuyResultMessage), 49 },
            { typeof(BPProtocol.PostDataRequestMessage), 50 },
            { typeof(BPProtocol.PostDataResultMessage), 51 },
            { typeof(BPProtocol.PostReceiveRequestMessage), 52 },
            { typeof(BPProtocol.PostReceiveResultMessage), 53 },
            { typeof(BPProtocol.RankingGlobalRequestMessage), 54 },
            { typeof(BPProtocol.RankingGlobalResultMessage), 55 },
            { typeof(BPProtocol.RankingFriendsRequestMessage), 56 },
            { typeof(BPProtocol.RankingFriendsResultMessage), 57 },
            { typeof(BPProtocol.RankingMapRequestMessage), 58 },
            { typeof(BPProtocol.RankingMapResultMessage), 59 },
            { typeof(BPProtocol.ShareRewardRequest), 60 },
            { typeof(BPProtocol.ShareRewardResult), 61 },
            { typeof(BPProtocol.StageEnterRequestMessage), 62 },
            { typeof(BPProtocol.StageEnterResultMessage), 63 },
            { typeof(BPProtocol.StageClearRequestMessage), 64 },
            { typeof(BPProtocol.StageClearResultMessage), 65 },
            { typeof(BPProtocol.StageContinueRequestMessage), 66 },
            { typeof(BPProtocol.StageContinueResultMessage), 67 },
            { typeof(BPProtocol.StoreStockBuyRequestMessage), 68 },
            { typeof(BPProtocol.StoreStockBuyResultMessage), 69 },
            { typeof(BPProtocol.UserJoinRequestMessage), 70 },
            { typeof(BPProtocol.UserJoinResultMessage), 71 },
            { typeof(BPProtocol.UserLoginRequestMessage), 72 },
            { typeof(BPProtocol.UserLoginResultMessage), 73 },
            { typeof(BPProtocol.UserReloginRequestMessage), 74 },
            { typeof(BPProtocol.UserReloginResultMessage), 75 },
            { typeof(BPProtocol.UserSetProfileRequestMessage), 76 },
            { typeof(BPProtocol.UserSetProfileResultMessage), 77 },
            { typeof(BPProtocol.AchievementInfo), 78 },
            { typeof(BPProtocol.ADRequestInfo), 79 },
            { typeof(BPProtocol.AttendanceInfo), 80 },
            { typeof(BPProtocol.AuthenticationInfo), 81 },
            { typeof(BPProtocol.AuthenticationUserInfo), 82 },
            { typeof(BPProtocol.AuthenticationSessionInfo), 83 },
            { typeof(BPProtocol.CharacterCollectionInfo), 84 },
            { typeof(BPProtocol.CharacterInfo), 85 },
            { typeof(BPProtocol.CouponGroupUsedInfo), 86 },
            { typeof(BPProtocol.CouponInfo), 87 },
            { typeof(BPProtocol.DecoInfo), 88 },
            { typeof(BPProtocol.FriendsCacheInfo), 89 },
            { typeof(BPProtocol.FriendInfo), 90 },
            { typeof(BPProtocol.FriendCachingInfo), 91 },
            { typeof(BPProtocol.GiftBoxInfo), 92 },
            { typeof(BPProtocol.IAPCountInfo), 93 },
            { typeof(BPProtocol.ItemInfo), 94 },
            { typeof(BPProtocol.ItemCacheInfo), 95 },
            { typeof(BPProtocol.LifeSendInfo), 96 },
            { typeof(BPProtocol.LifeSendFriendInfo), 97 },
            { typeof(BPProtocol.LoginEventInfo), 98 },
            { typeof(BPProtocol.LoginEventReceiveInfo), 99 },
            { typeof(BPProtocol.MissionInfo), 100 },
            { typeof(BPProtocol.PaymentWallReceiptInfo), 101 },
            { typeof(BPProtocol.PlatformFriendCacheInfo), 102 },
            { typeof(BPProtocol.PlatformInfo), 103 },
            { typeof(BPProtocol.FacebookInfo), 104 },
            { typeof(BPProtocol.KakaoInfo), 105 },
            { typeof(BPProtocol.PlatformInviteInfo), 106 },
            { typeof(BPProtocol.PlatformMessageSendInfo), 107 },
            { typeof(BPProtocol.PlatformRewardInfo), 108 },
            { typeof(BPProtocol.PlayInfo), 109 },
            { typeof(BPProtocol.PlayLogInfo), 110 },
            { typeof(BPProtocol.PostInfo), 111 },
            { typeof(BPProtocol.IAPTransactionInfo), 112 },
            { typeof(BPProtocol.RankingSeasonInfo), 113 },
            { typeof(BPProtocol.RankingUserInfo), 114 },
            { typeof(BPProtocol.ResultCacheInfo), 115 },
            { typeof(BPProtocol.RewardInfo), 116 },
            { typeof(BPProtocol.RewardResultInfo), 117 },
            { typeof(BPProtocol.ScoreInfo), 118 },
            { typeof(BPProtocol.RefreshableInfo), 119 },
            { typeof(BPProtocol.SessionInfo), 120 },
            { typeof(BPProtocol.StageClearRewardInfo), 121 },
            { typeof(BPProtocol.StageTierInfo), 122 },
            { typeof(BPProtocol.UserUpdateInfo), 123 },
            { typeof(BPProtocol.VersionCacheInfo), 124 },
            { typeof(BPProtocol.MessagePacket), 125 },
            { typeof(BPProtocol.StageClearInfo), 126 },
            { typeof(BPProtocol.RequestPacket), 127 },
            { typeof(BPProtocol.ResultPacket), 128 },
            { typeof(BPProtocol.ADType), 129 },
            { typeof(BPProtocol.CharacterGachaType), 130 },
            { typeof(BPProtocol.CharacterCombineType), 131 },
            { typeof(BPProtocol.IAPPlatformType), 132 },
            { typeof(BPProtocol.PlatformMessageType), 133 },
            { typeof(BPProtocol.PlayType), 134 },
            { typeof(BPProtocol.DevicePlatformType), 135 },
            { typeof(BPProtocol.PlatformType), 136 },
            { typeof(BPProtocol.AuthenticaionType), 137 },
            { typeof(BPProtocol.LoginEventType), 138 },
            { typeof(BPProtocol.StringType), 139 },
            { typeof(BPProtocol.PostType), 140 },
            { typeof(BPProtocol.IAPTransactionStatus), 141 },
            { typeof(BPProtocol.MessageType), 142 },
            { typeof(BPProtocol.RewardType), 143 },
            { typeof(BPProtocol.RequestErrorType), 144 }
        };
    }

    /// <summary>
    /// Only the exact types in the table have a key; a derived type gets -1, which the base model
    /// reports as an unexpected type.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        // Receives the key when the lookup hits. On a miss TryGetValue sets it to 0, which is a
        // real key (AchievementRewardRequest), so the miss branch must return -1 rather than this
        // variable.
        int key;
        // The lookup compares Type objects exactly. typeof(BPProtocol.ADResult) yields 3, but a
        // subclass of ADResult, or an array of a listed type, is a different Type and misses. A
        // null type makes the dictionary throw ArgumentNullException instead of returning -1.
        if (knownTypes.TryGetValue(type, out key))
        {
            // Keys 0 to 144 come back exactly as stored, and the same number later selects the
            // case in Serialize or Deserialize.
            return key;
        }
        // -1 lies outside 0 to 144, so no registered type's key can be mistaken for the not-found
        // answer.
        return -1;
    }

    /// <summary>
    /// Writes value by its key. An enum key writes only the mapped number; its field header is the
    /// caller's. A key without a Write (a type no request or result carries) is an unexpected type.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
        // Only some table keys have a case here. Keys 6, 7, 14, 15, 24 to 27, 40, 41, 44 to 49,
        // 82, 86, 87, 95, 98, 99, 101, 102, 105 to 109, 112, 113, 115, 120, 122, 132, 138, 139 and
        // 141 all fall to default. GetKeyImpl can therefore hand out a key that this switch then
        // rejects.
        switch (key)
        {
            // Keys 0 to 77 alternate request and result, so an even key is a request type and the
            // next odd key its result.
            case 0:
                // Write is overloaded per type, and the cast's static type picks the overload at
                // compile time. Each case's cast must name the same type as its table entry, or a
                // mismatched value throws InvalidCastException before anything is written.
                Write((BPProtocol.AchievementRewardRequest)value, dest);
                break;
            case 1:
                Write((BPProtocol.AchievementRewardResult)value, dest);
                break;
            case 2:
                Write((BPProtocol.ADRequest)value, dest);
                break;
            case 3:
                Write((BPProtocol.ADResult)value, dest);
                break;
            case 4:
                Write((BPProtocol.AttendanceRewardRequest)value, dest);
                break;
            case 5:
                Write((BPProtocol.AttendanceRewardResult)value, dest);
                break;
            // Keys 6 and 7, the CharacterCollectionComplete request and result, are skipped, so
            // those types get a key from the table but land in default.
            case 8:
                Write((BPProtocol.CharacterGachaBuyRequest)value, dest);
                break;
            case 9:
                Write((BPProtocol.CharacterGachaBuyResult)value, dest);
                break;
            case 10:
                Write((BPProtocol.CharacterChangeRequest)value, dest);
                break;
            case 11:
                Write((BPProtocol.CharacterChangeResult)value, dest);
                break;
            case 12:
                Write((BPProtocol.CharacterCombineRequest)value, dest);
                break;
            case 13:
                Write((BPProtocol.CharacterCombineResult)value, dest);
                break;
            // Keys 14 and 15, the CouponUse pair, have no case and reach default.
            case 16:
                Write((BPProtocol.DailyRewardClaimRequest)value, dest);
                break;
            case 17:
                Write((BPProtocol.DailyRewardClaimResult)value, dest);
                break;
            case 18:
                Write((BPProtocol.DailyRewardRefreshRequest)value, dest);
                break;
            case 19:
                Write((BPProtocol.DailyRewardRefreshResult)value, dest);
                break;
            case 20:
                Write((BPProtocol.DecoBuyRequest)value, dest);
                break;
            case 21:
                Write((BPProtocol.DecoBuyResult)value, dest);
                break;
            case 22:
                Write((BPProtocol.DecoEquipRequest)value, dest);
                break;
            case 23:
                Write((BPProtocol.DecoEquipResult)value, dest);
                break;
            // Keys 24 to 27, the DecoInfoRequest/Result and IAPReady request/result types, are
            // skipped and reach default.
            case 28:
                Write((BPProtocol.IAPValidationRequest)value, dest);
                break;
            case 29:
                Write((BPProtocol.IAPValidationResult)value, dest);
                break;
            case 30:
                Write((BPProtocol.MissionInfoRequest)value, dest);
                break;
            case 31:
                Write((BPProtocol.MissionInfoResult)value, dest);
                break;
            case 32:
                Write((BPProtocol.MissionRewardRequest)value, dest);
                break;
            case 33:
                Write((BPProtocol.MissionRewardResult)value, dest);
                break;
            case 34:
                Write((BPProtocol.PlatformJoinRequestMessage)value, dest);
                break;
            case 35:
                Write((BPProtocol.PlatformJoinResultMessage)value, dest);
                break;
            case 36:
                Write((BPProtocol.PlatformFriendInfoRequestMessage)value, dest);
                break;
            case 37:
                Write((BPProtocol.PlatformFriendInfoResultMessage)value, dest);
                break;
            case 38:
                Write((BPProtocol.PlatformLoadAccountRequestMessage)value, dest);
                break;
            case 39:
                Write((BPProtocol.PlatformLoadAccountResultMessage)value, dest);
                break;
            // Keys 40 and 41, the PlatformSignOut pair, have no case.
            case 42:
                Write((BPProtocol.PlatformSendLifeRequestMessage)value, dest);
                break;
            case 43:
                Write((BPProtocol.PlatformSendLifeResultMessage)value, dest);
                break;
            // Keys 44 to 49, the PlatformInvite, PlatformChange and ItemBuy pairs, are skipped and
            // fall to default.
            case 50:
                Write((BPProtocol.PostDataRequestMessage)value, dest);
                break;
            case 51:
                Write((BPProtocol.PostDataResultMessage)value, dest);
                break;
            case 52:
                Write((BPProtocol.PostReceiveRequestMessage)value, dest);
                break;
            case 53:
                Write((BPProtocol.PostReceiveResultMessage)value, dest);
                break;
            case 54:
                Write((BPProtocol.RankingGlobalRequestMessage)value, dest);
                break;
            case 55:
                Write((BPProtocol.RankingGlobalResultMessage)value, dest);
                break;
            case 56:
                Write((BPProtocol.RankingFriendsRequestMessage)value, dest);
                break;
            case 57:
                Write((BPProtocol.RankingFriendsResultMessage)value, dest);
                break;
            case 58:
                Write((BPProtocol.RankingMapRequestMessage)value, dest);
                break;
            case 59:
                Write((BPProtocol.RankingMapResultMessage)value, dest);
                break;
            case 60:
                Write((BPProtocol.ShareRewardRequest)value, dest);
                break;
            case 61:
                Write((BPProtocol.ShareRewardResult)value, dest);
                break;
            case 62:
                Write((BPProtocol.StageEnterRequestMessage)value, dest);
                break;
            case 63:
                Write((BPProtocol.StageEnterResultMessage)value, dest);
                break;
            case 64:
                Write((BPProtocol.StageClearRequestMessage)value, dest);
                break;
            case 65:
                Write((BPProtocol.StageClearResultMessage)value, dest);
                break;
            case 66:
                Write((BPProtocol.StageContinueRequestMessage)value, dest);
                break;
            case 67:
                Write((BPProtocol.StageContinueResultMessage)value, dest);
                break;
            case 68:
                Write((BPProtocol.StoreStockBuyRequestMessage)value, dest);
                break;
            case 69:
                Write((BPProtocol.StoreStockBuyResultMessage)value, dest);
                break;
            case 70:
                Write((BPProtocol.UserJoinRequestMessage)value, dest);
                break;
            case 71:
                Write((BPProtocol.UserJoinResultMessage)value, dest);
                break;
            case 72:
                Write((BPProtocol.UserLoginRequestMessage)value, dest);
                break;
            case 73:
                Write((BPProtocol.UserLoginResultMessage)value, dest);
                break;
            case 74:
                Write((BPProtocol.UserReloginRequestMessage)value, dest);
                break;
            case 75:
                Write((BPProtocol.UserReloginResultMessage)value, dest);
                break;
            case 76:
                Write((BPProtocol.UserSetProfileRequestMessage)value, dest);
                break;
            case 77:
                Write((BPProtocol.UserSetProfileResultMessage)value, dest);
                break;
            // The ...Info types start here and run to key 124. They follow the same
            // cast-then-Write pattern as the request and result types above.
            case 78:
                Write((BPProtocol.AchievementInfo)value, dest);
                break;
            case 79:
                Write((BPProtocol.ADRequestInfo)value, dest);
                break;
            case 80:
                Write((BPProtocol.AttendanceInfo)value, dest);
                break;
            case 81:
                Write((BPProtocol.AuthenticationInfo)value, dest);
                break;
            // Key 82, AuthenticationUserInfo, sits between 81 and 83 with no case, so it reaches
            // default.
            case 83:
                Write((BPProtocol.AuthenticationSessionInfo)value, dest);
                break;
            case 84:
                Write((BPProtocol.CharacterCollectionInfo)value, dest);
                break;
            case 85:
                Write((BPProtocol.CharacterInfo)value, dest);
                break;
            // Keys 86 and 87, CouponGroupUsedInfo and CouponInfo, are skipped.
            case 88:
                Write((BPProtocol.DecoInfo)value, dest);
                break;
            case 89:
                Write((BPProtocol.FriendsCacheInfo)value, dest);
                break;
            case 90:
                Write((BPProtocol.FriendInfo)value, dest);
                break;
            case 91:
                Write((BPProtocol.FriendCachingInfo)value, dest);
                break;
            case 92:
                Write((BPProtocol.GiftBoxInfo)value, dest);
                break;
            case 93:
                Write((BPProtocol.IAPCountInfo)value, dest);
                break;
            case 94:
                Write((BPProtocol.ItemInfo)value, dest);
                break;
            // Key 95, ItemCacheInfo, has no case.
            case 96:
                Write((BPProtocol.LifeSendInfo)value, dest);
                break;
            case 97:
                Write((BPProtocol.LifeSendFriendInfo)value, dest);
                break;
            // Keys 98 and 99, the LoginEvent info types, are skipped.
            case 100:
                Write((BPProtocol.MissionInfo)value, dest);
                break;
            // Keys 101 and 102, PaymentWallReceiptInfo and PlatformFriendCacheInfo, have no case.
            case 103:
                Write((BPProtocol.PlatformInfo)value, dest);
                break;
            case 104:
                Write((BPProtocol.FacebookInfo)value, dest);
                break;
            // Keys 105 to 109, KakaoInfo through PlayInfo, are skipped and reach default.
            case 110:
                Write((BPProtocol.PlayLogInfo)value, dest);
                break;
            case 111:
                Write((BPProtocol.PostInfo)value, dest);
                break;
            // Keys 112 and 113, IAPTransactionInfo and RankingSeasonInfo, have no case.
            case 114:
                Write((BPProtocol.RankingUserInfo)value, dest);
                break;
            // Key 115, ResultCacheInfo, is skipped.
            case 116:
                Write((BPProtocol.RewardInfo)value, dest);
                break;
            case 117:
                Write((BPProtocol.RewardResultInfo)value, dest);
                break;
            case 118:
                Write((BPProtocol.ScoreInfo)value, dest);
                break;
            case 119:
                Write((BPProtocol.RefreshableInfo)value, dest);
                break;
            // Key 120, SessionInfo, has no case.
            case 121:
                Write((BPProtocol.StageClearRewardInfo)value, dest);
                break;
            // Key 122, StageTierInfo, is skipped.
            case 123:
                Write((BPProtocol.UserUpdateInfo)value, dest);
                break;
            case 124:
                Write((BPProtocol.VersionCacheInfo)value, dest);
                break;
            // Keys 125 to 128 are the packet types plus StageClearInfo, written with the same
            // per-type Write overloads as every message above.
            case 125:
                Write((BPProtocol.MessagePacket)value, dest);
                break;
            case 126:
                Write((BPProtocol.StageClearInfo)value, dest);
                break;
            case 127:
                Write((BPProtocol.RequestPacket)value, dest);
                break;
            case 128:
                Write((BPProtocol.ResultPacket)value, dest);
                break;
            // Enum keys start here. value arrives boxed, so the cast unboxes it before the
            // per-enum helper writes the single value; no nested message or length prefix is
            // involved.
            case 129:
                WriteADType((BPProtocol.ADType)value, dest);
                break;
            case 130:
                // CharacterGachaType and CharacterCombineType skip a helper. The enum's own number
                // goes out as an Int32 unchanged, so a value whose number is 2 is written as 2,
                // and the read side must likewise take the number as is.
                ProtoWriter.WriteInt32((int)(BPProtocol.CharacterGachaType)value, dest);
                break;
            case 131:
                ProtoWriter.WriteInt32((int)(BPProtocol.CharacterCombineType)value, dest);
                break;
            // Key 132, IAPPlatformType, has no case and goes to default.
            case 133:
                WritePlatformMessageType((BPProtocol.PlatformMessageType)value, dest);
                break;
            case 134:
                WritePlayType((BPProtocol.PlayType)value, dest);
                break;
            case 135:
                WriteDevicePlatformType((BPProtocol.DevicePlatformType)value, dest);
                break;
            case 136:
                WritePlatformType((BPProtocol.PlatformType)value, dest);
                break;
            case 137:
                WriteAuthenticaionType((BPProtocol.AuthenticaionType)value, dest);
                break;
            // Keys 138 and 139, LoginEventType and StringType, are skipped.
            case 140:
                WritePostType((BPProtocol.PostType)value, dest);
                break;
            // Key 141, IAPTransactionStatus, has no case.
            case 142:
                WriteMessageType((BPProtocol.MessageType)value, dest);
                break;
            case 143:
                WriteRewardType((BPProtocol.RewardType)value, dest);
                break;
            case 144:
                WriteRequestErrorType((BPProtocol.RequestErrorType)value, dest);
                break;
            default:
                // value.GetType() names the runtime type in the error. For a boxed enum that is
                // the enum type itself, so key 132 reports IAPPlatformType.
                ThrowUnexpectedType(value.GetType());
                break;
        }
    }

    /// <summary>
    /// Reads into value (or into a new instance when value is null) by its key.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoReader source)
    {
        // The case set matches Serialize's one for one. Every key that can be written can be read
        // back, and the same table keys fall through to default.
        switch (key)
        {
            case 0:
                // Each Read returns the instance it filled, and that object becomes the method's
                // result. The cast serves only to pick the Read overload and to pass any existing
                // instance along, so a value of the wrong type throws InvalidCastException.
                return Read((BPProtocol.AchievementRewardRequest)value, source);
            case 1:
                return Read((BPProtocol.AchievementRewardResult)value, source);
            case 2:
                return Read((BPProtocol.ADRequest)value, source);
            case 3:
                return Read((BPProtocol.ADResult)value, source);
            case 4:
                return Read((BPProtocol.AttendanceRewardRequest)value, source);
            case 5:
                return Read((BPProtocol.AttendanceRewardResult)value, source);
            case 8:
                return Read((BPProtocol.CharacterGachaBuyRequest)value, source);
            case 9:
                return Read((BPProtocol.CharacterGachaBuyResult)value, source);
            case 10:
                return Read((BPProtocol.CharacterChangeRequest)value, source);
            case 11:
                return Read((BPProtocol.CharacterChangeResult)value, source);
            case 12:
                return Read((BPProtocol.CharacterCombineRequest)value, source);
            case 13:
                return Read((BPProtocol.CharacterCombineResult)value, source);
            case 16:
                return Read((BPProtocol.DailyRewardClaimRequest)value, source);
            case 17:
                return Read((BPProtocol.DailyRewardClaimResult)value, source);
            case 18:
                return Read((BPProtocol.DailyRewardRefreshRequest)value, source);
            case 19:
                return Read((BPProtocol.DailyRewardRefreshResult)value, source);
            case 20:
                return Read((BPProtocol.DecoBuyRequest)value, source);
            case 21:
                return Read((BPProtocol.DecoBuyResult)value, source);
            case 22:
                return Read((BPProtocol.DecoEquipRequest)value, source);
            case 23:
                return Read((BPProtocol.DecoEquipResult)value, source);
            case 28:
                return Read((BPProtocol.IAPValidationRequest)value, source);
            case 29:
                return Read((BPProtocol.IAPValidationResult)value, source);
            case 30:
                return Read((BPProtocol.MissionInfoRequest)value, source);
            case 31:
                return Read((BPProtocol.MissionInfoResult)value, source);
            case 32:
                return Read((BPProtocol.MissionRewardRequest)value, source);
            case 33:
                return Read((BPProtocol.MissionRewardResult)value, source);
            case 34:
                return Read((BPProtocol.PlatformJoinRequestMessage)value, source);
            case 35:
                return Read((BPProtocol.PlatformJoinResultMessage)value, source);
            case 36:
                return Read((BPProtocol.PlatformFriendInfoRequestMessage)value, source);
            case 37:
                return Read((BPProtocol.PlatformFriendInfoResultMessage)value, source);
            case 38:
                return Read((BPProtocol.PlatformLoadAccountRequestMessage)value, source);
            case 39:
                return Read((BPProtocol.PlatformLoadAccountResultMessage)value, source);
            case 42:
                return Read((BPProtocol.PlatformSendLifeRequestMessage)value, source);
            case 43:
                return Read((BPProtocol.PlatformSendLifeResultMessage)value, source);
            case 50:
                return Read((BPProtocol.PostDataRequestMessage)value, source);
            case 51:
                return Read((BPProtocol.PostDataResultMessage)value, source);
            case 52:
                return Read((BPProtocol.PostReceiveRequestMessage)value, source);
            case 53:
                return Read((BPProtocol.PostReceiveResultMessage)value, source);
            case 54:
                return Read((BPProtocol.RankingGlobalRequestMessage)value, source);
            case 55:
                return Read((BPProtocol.RankingGlobalResultMessage)value, source);
            case 56:
                return Read((BPProtocol.RankingFriendsRequestMessage)value, source);
            case 57:
                return Read((BPProtocol.RankingFriendsResultMessage)value, source);
            case 58:
                return Read((BPProtocol.RankingMapRequestMessage)value, source);
            case 59:
                return Read((BPProtocol.RankingMapResultMessage)value, source);
            case 60:
                return Read((BPProtocol.ShareRewardRequest)value, source);
            case 61:
                return Read((BPProtocol.ShareRewardResult)value, source);
            case 62:
                return Read((BPProtocol.StageEnterRequestMessage)value, source);
            case 63:
                return Read((BPProtocol.StageEnterResultMessage)value, source);
            case 64:
                return Read((BPProtocol.StageClearRequestMessage)value, source);
            case 65:
                return Read((BPProtocol.StageClearResultMessage)value, source);
            case 66:
                return Read((BPProtocol.StageContinueRequestMessage)value, source);
            case 67:
                return Read((BPProtocol.StageContinueResultMessage)value, source);
            case 68:
                return Read((BPProtocol.StoreStockBuyRequestMessage)value, source);
            case 69:
                return Read((BPProtocol.StoreStockBuyResultMessage)value, source);
            case 70:
                return Read((BPProtocol.UserJoinRequestMessage)value, source);
            case 71:
                return Read((BPProtocol.UserJoinResultMessage)value, source);
            case 72:
                return Read((BPProtocol.UserLoginRequestMessage)value, source);
            case 73:
                return Read((BPProtocol.UserLoginResultMessage)value, source);
            case 74:
                return Read((BPProtocol.UserReloginRequestMessage)value, source);
            case 75:
                return Read((BPProtocol.UserReloginResultMessage)value, source);
            case 76:
                return Read((BPProtocol.UserSetProfileRequestMessage)value, source);
            case 77:
                return Read((BPProtocol.UserSetProfileResultMessage)value, source);
            case 78:
                return Read((BPProtocol.AchievementInfo)value, source);
            case 79:
                return Read((BPProtocol.ADRequestInfo)value, source);
            case 80:
                return Read((BPProtocol.AttendanceInfo)value, source);
            case 81:
                return Read((BPProtocol.AuthenticationInfo)value, source);
            case 83:
                return Read((BPProtocol.AuthenticationSessionInfo)value, source);
            case 84:
                return Read((BPProtocol.CharacterCollectionInfo)value, source);
            case 85:
                return Read((BPProtocol.CharacterInfo)value, source);
            case 88:
                return Read((BPProtocol.DecoInfo)value, source);
            case 89:
                return Read((BPProtocol.FriendsCacheInfo)value, source);
            case 90:
                return Read((BPProtocol.FriendInfo)value, source);
            case 91:
                return Read((BPProtocol.FriendCachingInfo)value, source);
            case 92:
                return Read((BPProtocol.GiftBoxInfo)value, source);
            case 93:
                return Read((BPProtocol.IAPCountInfo)value, source);
            case 94:
                return Read((BPProtocol.ItemInfo)value, source);
            case 96:
                return Read((BPProtocol.LifeSendInfo)value, source);
            case 97:
                return Read((BPProtocol.LifeSendFriendInfo)value, source);
            case 100:
                return Read((BPProtocol.MissionInfo)value, source);
            case 103:
                return Read((BPProtocol.PlatformInfo)value, source);
            case 104:
                return Read((BPProtocol.FacebookInfo)value, source);
            case 110:
                return Read((BPProtocol.PlayLogInfo)value, source);
            case 111:
                return Read((BPProtocol.PostInfo)value, source);
            case 114:
                return Read((BPProtocol.RankingUserInfo)value, source);
            case 116:
                return Read((BPProtocol.RewardInfo)value, source);
            case 117:
                return Read((BPProtocol.RewardResultInfo)value, source);
            case 118:
                return Read((BPProtocol.ScoreInfo)value, source);
            case 119:
                return Read((BPProtocol.RefreshableInfo)value, source);
            case 121:
                return Read((BPProtocol.StageClearRewardInfo)value, source);
            case 123:
                return Read((BPProtocol.UserUpdateInfo)value, source);
            case 124:
                return Read((BPProtocol.VersionCacheInfo)value, source);
            case 125:
                return Read((BPProtocol.MessagePacket)value, source);
            case 126:
                return Read((BPProtocol.StageClearInfo)value, source);
            case 127:
                return Read((BPProtocol.RequestPacket)value, source);
            case 128:
                return Read((BPProtocol.ResultPacket)value, source);
            case 129:
                // Enum keys ignore value: an enum is a value type and cannot be filled in place.
                // Each branch reads a fresh value, which is boxed as object on return.
                return ReadADType(source);
            case 130:
                // The number read is cast straight to the enum with no range check. If the stream
                // holds 7, the result is (CharacterGachaType)7 whether or not any member has that
                // value, mirroring the plain WriteInt32 on the way out.
                return (BPProtocol.CharacterGachaType)source.ReadInt32();
            case 131:
                return (BPProtocol.CharacterCombineType)source.ReadInt32();
            case 133:
                return ReadPlatformMessageType(source);
            case 134:
                return ReadPlayType(source);
            case 135:
                return ReadDevicePlatformType(source);
            case 136:
                return ReadPlatformType(source);
            case 137:
                return ReadAuthenticaionType(source);
            case 140:
                return ReadPostType(source);
            case 142:
                return ReadMessageType(source);
            case 143:
                return ReadRewardType(source);
            case 144:
                return ReadRequestErrorType(source);
            default:
                // Default turns the key back into its type by scanning every table entry, a linear
                // pass over up to 145 pairs. The error can then name the type the key belongs to,
                // not just the number.
                foreach (KeyValuePair<Type, int> pair in knownTypes)
                {
                    if (pair.Value == key)
                    {
                        // For key 6 the scan finds CharacterCollectionCompleteRequest and raises
                        // the base model's unexpected-type error for that type. Because the
                        // table's key values are unique, at most one entry can match.
                        ThrowUnexpectedType(pair.Key);
                    }
                }
                // Reached when the key matches no table entry, such as -1 or 145, and the caller
                // then gets null instead of an exception.
                return null;
        }
    }
}
