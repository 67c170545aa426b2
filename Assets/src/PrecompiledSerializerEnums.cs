/// <summary>
/// Enum wire numbers: each member is fixed to a number here, and a value or number with no case
/// goes to ThrowEnumException. PlayType and PlatformMessageType also keep their switches inline in
/// the first six methods; both places map the same numbers.
/// </summary>
public sealed partial class PrecompiledSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Turns an ADType into the Int32 written for it: kDailyReward 1, CharGacha 2, kUIReward 3,
	/// POP_AD 4. The method writes only the value, so the caller decides which field it belongs to
	/// before this runs. Numbering starts at 1, and ReadADType has no case for 0.
	/// </summary>
	private static void WriteADType(BPProtocol.ADType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.ADType.kDailyReward:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case BPProtocol.ADType.CharGacha:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case BPProtocol.ADType.kUIReward:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case BPProtocol.ADType.POP_AD:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		// Reached by any ADType value without a case above, such as an int cast to the enum that
		// names no member. ThrowEnumException is called with the writer and the value instead of
		// writing a number, so an unknown value fails rather than being sent as some other number.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Reverse of WriteADType: its four cases must stay in step with the four written numbers, or a
	/// value that writes fine will fail to read back, or will read back as a different member.
	/// </summary>
	private static BPProtocol.ADType ReadADType(ProtoBuf.ProtoReader reader)
	{
		// One Int32 is consumed from the reader before the switch, whether or not it turns out to
		// be a known number.
		int number = reader.ReadInt32();
		switch (number)
		{
		case 1:
			return BPProtocol.ADType.kDailyReward;
		case 2:
			return BPProtocol.ADType.CharGacha;
		case 3:
			return BPProtocol.ADType.kUIReward;
		case 4:
			return BPProtocol.ADType.POP_AD;
		// Numbers 0, 5 and above, and negatives end here; ThrowEnumException gets the enum type
		// and the raw number. The return after it exists because every path must return a value,
		// and it is reached only if that call returns.
		default:
			reader.ThrowEnumException(typeof(BPProtocol.ADType), number);
			return default(BPProtocol.ADType);
		}
	}

	/// <summary>
	/// Writes PlatformMessageType as 0 to 6, None 0 through Normal 6, the same values the enum
	/// declares: Invitee is 5 both as an enum value and on the wire. The switch matches on members,
	/// not on their ints, so changing a number in the enum alone would leave the wire number as it
	/// is here. ShareRewardRequest.PlatformMessageType has this type.
	/// </summary>
	private static void WritePlatformMessageType(BPProtocol.PlatformMessageType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.PlatformMessageType.None:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case BPProtocol.PlatformMessageType.Confirm:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case BPProtocol.PlatformMessageType.Cancel:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case BPProtocol.PlatformMessageType.OK:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case BPProtocol.PlatformMessageType.Invoker:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case BPProtocol.PlatformMessageType.Invitee:
			ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		case BPProtocol.PlatformMessageType.Normal:
			ProtoBuf.ProtoWriter.WriteInt32(6, writer);
			break;
		// A PlatformMessageType cast from an int outside 0 to 6, say 7, has no case and throws
		// here.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Accepts exactly 0 to 6. Because None has a case at 0, a zero read here returns None instead
	/// of throwing, unlike the ADType, MessageType and RewardType readers, whose cases start at 1.
	/// </summary>
	private static BPProtocol.PlatformMessageType ReadPlatformMessageType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 0:
			return BPProtocol.PlatformMessageType.None;
		case 1:
			return BPProtocol.PlatformMessageType.Confirm;
		case 2:
			return BPProtocol.PlatformMessageType.Cancel;
		case 3:
			return BPProtocol.PlatformMessageType.OK;
		case 4:
			return BPProtocol.PlatformMessageType.Invoker;
		case 5:
			return BPProtocol.PlatformMessageType.Invitee;
		case 6:
			return BPProtocol.PlatformMessageType.Normal;
		// Any number outside 0 to 6, for example 7 or -1, is rejected here rather than cast to an
		// unnamed value.
		default:
			reader.ThrowEnumException(typeof(BPProtocol.PlatformMessageType), number);
			return default(BPProtocol.PlatformMessageType);
		}
	}

	/// <summary>
	/// PlayType's numbers are not a run: 0 to 5 for Normal through Weekend, then 10 for
	/// TrippleStart, 100 for LeagueStart, 101 for GiftClear and 200 for DailyStart. PlayType fields
	/// appear in StageClearInfo and in the stage enter, continue and clear requests. A member added
	/// to the enum needs an unused number and a case in both this switch and ReadPlayType.
	/// </summary>
	private static void WritePlayType(BPProtocol.PlayType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.PlayType.Normal:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case BPProtocol.PlayType.DuelStart:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case BPProtocol.PlayType.Hard:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case BPProtocol.PlayType.GrandOpen:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case BPProtocol.PlayType.Ranking:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case BPProtocol.PlayType.Weekend:
			ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		// Numbers 6 through 9 belong to no member, so a PlayType cast from 6 has no case and
		// throws at the default below.
		case BPProtocol.PlayType.TrippleStart:
			ProtoBuf.ProtoWriter.WriteInt32(10, writer);
			break;
		case BPProtocol.PlayType.LeagueStart:
			ProtoBuf.ProtoWriter.WriteInt32(100, writer);
			break;
		case BPProtocol.PlayType.GiftClear:
			ProtoBuf.ProtoWriter.WriteInt32(101, writer);
			break;
		case BPProtocol.PlayType.DailyStart:
			ProtoBuf.ProtoWriter.WriteInt32(200, writer);
			break;
		// Besides the gaps, any value above 200 or below 0 that names no member also ends here.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Mirror of WritePlayType. Worked example: reading 101 returns GiftClear, reading 0 returns
	/// Normal, and reading 102 falls to the default and throws.
	/// </summary>
	private static BPProtocol.PlayType ReadPlayType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 0:
			return BPProtocol.PlayType.Normal;
		case 1:
			return BPProtocol.PlayType.DuelStart;
		case 2:
			return BPProtocol.PlayType.Hard;
		case 3:
			return BPProtocol.PlayType.GrandOpen;
		case 4:
			return BPProtocol.PlayType.Ranking;
		case 5:
			return BPProtocol.PlayType.Weekend;
		case 10:
			return BPProtocol.PlayType.TrippleStart;
		case 100:
			return BPProtocol.PlayType.LeagueStart;
		case 101:
			return BPProtocol.PlayType.GiftClear;
		case 200:
			return BPProtocol.PlayType.DailyStart;
		// Numbers in the gaps (6 to 9, 11 to 99, 102 to 199) and above 200 all throw here.
		default:
			reader.ThrowEnumException(typeof(BPProtocol.PlayType), number);
			return default(BPProtocol.PlayType);
		}
	}

	/// <summary>
	/// Three platforms: kUnknown 0, kAndroid 1, kiOS 2. UserJoinRequestMessage.Platform and
	/// UserLoginRequestMessage.Platform are DevicePlatformType, so only these three values of those
	/// fields can be written here.
	/// </summary>
	private static void WriteDevicePlatformType(BPProtocol.DevicePlatformType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.DevicePlatformType.kUnknown:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case BPProtocol.DevicePlatformType.kAndroid:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case BPProtocol.DevicePlatformType.kiOS:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		// A DevicePlatformType cast from 3 or any other unlisted int throws instead of being
		// written.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Reads back 0, 1 or 2; a zero returns kUnknown rather than failing.
	/// </summary>
	private static BPProtocol.DevicePlatformType ReadDevicePlatformType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 0:
			return BPProtocol.DevicePlatformType.kUnknown;
		case 1:
			return BPProtocol.DevicePlatformType.kAndroid;
		case 2:
			return BPProtocol.DevicePlatformType.kiOS;
		// 3, negatives and every larger number throw here.
		default:
			reader.ThrowEnumException(typeof(BPProtocol.DevicePlatformType), number);
			return default(BPProtocol.DevicePlatformType);
		}
	}

	/// <summary>
	/// Guest is written as 0 and the type's only other member as 1. UserLoginResultMessage.Platform
	/// has this type.
	/// </summary>
	private static void WritePlatformType(BPProtocol.PlatformType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.PlatformType.Guest:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case BPProtocol.PlatformType.Facebook:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		// Any third value, such as a PlatformType cast from 2, throws here.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// A zero read here yields Guest; 2 or more, or a negative, throws.
	/// </summary>
	private static BPProtocol.PlatformType ReadPlatformType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 0:
			return BPProtocol.PlatformType.Guest;
		case 1:
			return BPProtocol.PlatformType.Facebook;
		default:
			reader.ThrowEnumException(typeof(BPProtocol.PlatformType), number);
			return default(BPProtocol.PlatformType);
		}
	}

	/// <summary>
	/// Only SessionAuth has a case, written as 1; any other AuthenticaionType value throws.
	/// </summary>
	private static void WriteAuthenticaionType(BPProtocol.AuthenticaionType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.AuthenticaionType.SessionAuth:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Only 1 maps back; 0 and every other number throw, so this reader has no fallback member at
	/// all.
	/// </summary>
	private static BPProtocol.AuthenticaionType ReadAuthenticaionType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 1:
			return BPProtocol.AuthenticaionType.SessionAuth;
		default:
			reader.ThrowEnumException(typeof(BPProtocol.AuthenticaionType), number);
			return default(BPProtocol.AuthenticaionType);
		}
	}

	/// <summary>
	/// PostType has one case, kUserBox as 1. PostInfo.PostType is of this type, so a PostInfo
	/// holding any other value cannot be written here.
	/// </summary>
	private static void WritePostType(BPProtocol.PostType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.PostType.kUserBox:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Accepts only 1; any other number, including 0, throws.
	/// </summary>
	private static BPProtocol.PostType ReadPostType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 1:
			return BPProtocol.PostType.kUserBox;
		default:
			reader.ThrowEnumException(typeof(BPProtocol.PostType), number);
			return default(BPProtocol.PostType);
		}
	}

	/// <summary>
	/// Message identifiers take 1 to 78 in request and result pairs: each request gets an odd
	/// number and its result the next even one, e.g. kUserLoginRequestMessage 73 and
	/// kUserLoginResultMessage 74. Each message class in BPProtocol returns one of these members
	/// from its MessageType property, so this table is where a class's identifier becomes a number.
	/// No member is written as 0.
	/// </summary>
	private static void WriteMessageType(BPProtocol.MessageType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		// Numbers 1 to 34 cover the achievement, ad, attendance, character, coupon, daily reward,
		// deco, IAP and mission pairs.
		case BPProtocol.MessageType.kAchievementRewardRequest:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case BPProtocol.MessageType.kAchievementRewardResult:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case BPProtocol.MessageType.kADRequest:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case BPProtocol.MessageType.kADResult:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case BPProtocol.MessageType.kAttendanceRewardRequest:
			ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		case BPProtocol.MessageType.kAttendanceRewardResult:
			ProtoBuf.ProtoWriter.WriteInt32(6, writer);
			break;
		case BPProtocol.MessageType.kCharacterCollectionCompleteRequest:
			ProtoBuf.ProtoWriter.WriteInt32(7, writer);
			break;
		case BPProtocol.MessageType.kCharacterCollectionCompleteResult:
			ProtoBuf.ProtoWriter.WriteInt32(8, writer);
			break;
		case BPProtocol.MessageType.kCharacterGachaBuyRequest:
			ProtoBuf.ProtoWriter.WriteInt32(9, writer);
			break;
		case BPProtocol.MessageType.kCharacterGachaBuyResult:
			ProtoBuf.ProtoWriter.WriteInt32(10, writer);
			break;
		case BPProtocol.MessageType.kCharacterChangeRequest:
			ProtoBuf.ProtoWriter.WriteInt32(11, writer);
			break;
		case BPProtocol.MessageType.kCharacterChangeResult:
			ProtoBuf.ProtoWriter.WriteInt32(12, writer);
			break;
		case BPProtocol.MessageType.kCharacterCombineRequest:
			ProtoBuf.ProtoWriter.WriteInt32(13, writer);
			break;
		case BPProtocol.MessageType.kCharacterCombineResult:
			ProtoBuf.ProtoWriter.WriteInt32(14, writer);
			break;
		case BPProtocol.MessageType.kCouponUseRequest:
			ProtoBuf.ProtoWriter.WriteInt32(15, writer);
			break;
		case BPProtocol.MessageType.kCouponUseResult:
			ProtoBuf.ProtoWriter.WriteInt32(16, writer);
			break;
		case BPProtocol.MessageType.kDailyRewardClaimRequest:
			ProtoBuf.ProtoWriter.WriteInt32(17, writer);
			break;
		case BPProtocol.MessageType.kDailyRewardClaimResult:
			ProtoBuf.ProtoWriter.WriteInt32(18, writer);
			break;
		case BPProtocol.MessageType.kDailyRewardRefreshRequest:
			ProtoBuf.ProtoWriter.WriteInt32(19, writer);
			break;
		case BPProtocol.MessageType.kDailyRewardRefreshResult:
			ProtoBuf.ProtoWriter.WriteInt32(20, writer);
			break;
		case BPProtocol.MessageType.kDecoBuyRequest:
			ProtoBuf.ProtoWriter.WriteInt32(21, writer);
			break;
		case BPProtocol.MessageType.kDecoBuyResult:
			ProtoBuf.ProtoWriter.WriteInt32(22, writer);
			break;
		case BPProtocol.MessageType.kDecoEquipRequest:
			ProtoBuf.ProtoWriter.WriteInt32(23, writer);
			break;
		case BPProtocol.MessageType.kDecoEquipResult:
			ProtoBuf.ProtoWriter.WriteInt32(24, writer);
			break;
		case BPProtocol.MessageType.kDecoInfoRequest:
			ProtoBuf.ProtoWriter.WriteInt32(25, writer);
			break;
		case BPProtocol.MessageType.kDecoInfoResult:
			ProtoBuf.ProtoWriter.WriteInt32(26, writer);
			break;
		case BPProtocol.MessageType.kIAPReadyRequest:
			ProtoBuf.ProtoWriter.WriteInt32(27, writer);
			break;
		case BPProtocol.MessageType.kIAPReadyResult:
			ProtoBuf.ProtoWriter.WriteInt32(28, writer);
			break;
		case BPProtocol.MessageType.kIAPValidationRequest:
			ProtoBuf.ProtoWriter.WriteInt32(29, writer);
			break;
		case BPProtocol.MessageType.kIAPValidationResult:
			ProtoBuf.ProtoWriter.WriteInt32(30, writer);
			break;
		case BPProtocol.MessageType.kMissionInfoRequest:
			ProtoBuf.ProtoWriter.WriteInt32(31, writer);
			break;
		case BPProtocol.MessageType.kMissionInfoResult:
			ProtoBuf.ProtoWriter.WriteInt32(32, writer);
			break;
		case BPProtocol.MessageType.kMissionRewardRequest:
			ProtoBuf.ProtoWriter.WriteInt32(33, writer);
			break;
		case BPProtocol.MessageType.kMissionRewardResult:
			ProtoBuf.ProtoWriter.WriteInt32(34, writer);
			break;
		// 35 to 48 are the platform messages in the order Join, FriendInfo, LoadAccount, SignOut,
		// SendLife, Invite, Change; this order is not alphabetical, so a new entry cannot be
		// slotted in by name without renumbering.
		case BPProtocol.MessageType.kPlatformJoinRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(35, writer);
			break;
		case BPProtocol.MessageType.kPlatformJoinResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(36, writer);
			break;
		case BPProtocol.MessageType.kPlatformFriendInfoRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(37, writer);
			break;
		case BPProtocol.MessageType.kPlatformFriendInfoResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(38, writer);
			break;
		case BPProtocol.MessageType.kPlatformLoadAccountRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(39, writer);
			break;
		case BPProtocol.MessageType.kPlatformLoadAccountResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(40, writer);
			break;
		case BPProtocol.MessageType.kPlatformSignOutRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(41, writer);
			break;
		case BPProtocol.MessageType.kPlatformSignOutResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(42, writer);
			break;
		case BPProtocol.MessageType.kPlatformSendLifeRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(43, writer);
			break;
		case BPProtocol.MessageType.kPlatformSendLifeResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(44, writer);
			break;
		case BPProtocol.MessageType.kPlatformInviteRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(45, writer);
			break;
		case BPProtocol.MessageType.kPlatformInviteResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(46, writer);
			break;
		case BPProtocol.MessageType.kPlatformChangeRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(47, writer);
			break;
		case BPProtocol.MessageType.kPlatformChangeResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(48, writer);
			break;
		// 49 to 54 cover item buying and then the post data and post receive pairs.
		case BPProtocol.MessageType.kItemBuyRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(49, writer);
			break;
		case BPProtocol.MessageType.kItemBuyResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(50, writer);
			break;
		case BPProtocol.MessageType.kPostDataRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(51, writer);
			break;
		case BPProtocol.MessageType.kPostDataResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(52, writer);
			break;
		case BPProtocol.MessageType.kPostReceiveRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(53, writer);
			break;
		case BPProtocol.MessageType.kPostReceiveResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(54, writer);
			break;
		// 55 to 60 are the rankings, Global then Friends then Map; 61 and 62 are the share reward
		// pair.
		case BPProtocol.MessageType.kRankingGlobalRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(55, writer);
			break;
		case BPProtocol.MessageType.kRankingGlobalResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(56, writer);
			break;
		case BPProtocol.MessageType.kRankingFriendsRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(57, writer);
			break;
		case BPProtocol.MessageType.kRankingFriendsResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(58, writer);
			break;
		case BPProtocol.MessageType.kRankingMapRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(59, writer);
			break;
		case BPProtocol.MessageType.kRankingMapResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(60, writer);
			break;
		case BPProtocol.MessageType.kShareRewardRequest:
			ProtoBuf.ProtoWriter.WriteInt32(61, writer);
			break;
		case BPProtocol.MessageType.kShareRewardResult:
			ProtoBuf.ProtoWriter.WriteInt32(62, writer);
			break;
		// 63 to 70 are stage enter, clear and continue, then the store stock buy pair.
		case BPProtocol.MessageType.kStageEnterRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(63, writer);
			break;
		case BPProtocol.MessageType.kStageEnterResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(64, writer);
			break;
		case BPProtocol.MessageType.kStageClearRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(65, writer);
			break;
		case BPProtocol.MessageType.kStageClearResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(66, writer);
			break;
		case BPProtocol.MessageType.kStageContinueRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(67, writer);
			break;
		case BPProtocol.MessageType.kStageContinueResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(68, writer);
			break;
		case BPProtocol.MessageType.kStoreStockBuyRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(69, writer);
			break;
		case BPProtocol.MessageType.kStoreStockBuyResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(70, writer);
			break;
		// The user messages take the last eight numbers, 71 to 78, so 78 is the highest identifier
		// this switch can write.
		case BPProtocol.MessageType.kUserJoinRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(71, writer);
			break;
		case BPProtocol.MessageType.kUserJoinResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(72, writer);
			break;
		case BPProtocol.MessageType.kUserLoginRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(73, writer);
			break;
		case BPProtocol.MessageType.kUserLoginResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(74, writer);
			break;
		case BPProtocol.MessageType.kUserReloginRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(75, writer);
			break;
		case BPProtocol.MessageType.kUserReloginResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(76, writer);
			break;
		case BPProtocol.MessageType.kUserSetProfileRequestMessage:
			ProtoBuf.ProtoWriter.WriteInt32(77, writer);
			break;
		case BPProtocol.MessageType.kUserSetProfileResultMessage:
			ProtoBuf.ProtoWriter.WriteInt32(78, writer);
			break;
		// A MessageType member with no case here, for example one added to the enum but not to
		// this switch, throws rather than being written with some other number.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Exact inverse of WriteMessageType: a number n in 1 to 78 returns the member written as n.
	/// Changing a number in one switch but not the other makes that member unreadable after it is
	/// written.
	/// </summary>
	private static BPProtocol.MessageType ReadMessageType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 1:
			return BPProtocol.MessageType.kAchievementRewardRequest;
		case 2:
			return BPProtocol.MessageType.kAchievementRewardResult;
		case 3:
			return BPProtocol.MessageType.kADRequest;
		case 4:
			return BPProtocol.MessageType.kADResult;
		case 5:
			return BPProtocol.MessageType.kAttendanceRewardRequest;
		case 6:
			return BPProtocol.MessageType.kAttendanceRewardResult;
		case 7:
			return BPProtocol.MessageType.kCharacterCollectionCompleteRequest;
		case 8:
			return BPProtocol.MessageType.kCharacterCollectionCompleteResult;
		case 9:
			return BPProtocol.MessageType.kCharacterGachaBuyRequest;
		case 10:
			return BPProtocol.MessageType.kCharacterGachaBuyResult;
		case 11:
			return BPProtocol.MessageType.kCharacterChangeRequest;
		case 12:
			return BPProtocol.MessageType.kCharacterChangeResult;
		case 13:
			return BPProtocol.MessageType.kCharacterCombineRequest;
		case 14:
			return BPProtocol.MessageType.kCharacterCombineResult;
		case 15:
			return BPProtocol.MessageType.kCouponUseRequest;
		case 16:
			return BPProtocol.MessageType.kCouponUseResult;
		case 17:
			return BPProtocol.MessageType.kDailyRewardClaimRequest;
		case 18:
			return BPProtocol.MessageType.kDailyRewardClaimResult;
		case 19:
			return BPProtocol.MessageType.kDailyRewardRefreshRequest;
		case 20:
			return BPProtocol.MessageType.kDailyRewardRefreshResult;
		case 21:
			return BPProtocol.MessageType.kDecoBuyRequest;
		case 22:
			return BPProtocol.MessageType.kDecoBuyResult;
		case 23:
			return BPProtocol.MessageType.kDecoEquipRequest;
		case 24:
			return BPProtocol.MessageType.kDecoEquipResult;
		case 25:
			return BPProtocol.MessageType.kDecoInfoRequest;
		case 26:
			return BPProtocol.MessageType.kDecoInfoResult;
		case 27:
			return BPProtocol.MessageType.kIAPReadyRequest;
		case 28:
			return BPProtocol.MessageType.kIAPReadyResult;
		case 29:
			return BPProtocol.MessageType.kIAPValidationRequest;
		case 30:
			return BPProtocol.MessageType.kIAPValidationResult;
		case 31:
			return BPProtocol.MessageType.kMissionInfoRequest;
		case 32:
			return BPProtocol.MessageType.kMissionInfoResult;
		case 33:
			return BPProtocol.MessageType.kMissionRewardRequest;
		case 34:
			return BPProtocol.MessageType.kMissionRewardResult;
		case 35:
			return BPProtocol.MessageType.kPlatformJoinRequestMessage;
		case 36:
			return BPProtocol.MessageType.kPlatformJoinResultMessage;
		case 37:
			return BPProtocol.MessageType.kPlatformFriendInfoRequestMessage;
		case 38:
			return BPProtocol.MessageType.kPlatformFriendInfoResultMessage;
		case 39:
			return BPProtocol.MessageType.kPlatformLoadAccountRequestMessage;
		case 40:
			return BPProtocol.MessageType.kPlatformLoadAccountResultMessage;
		case 41:
			return BPProtocol.MessageType.kPlatformSignOutRequestMessage;
		case 42:
			return BPProtocol.MessageType.kPlatformSignOutResultMessage;
		case 43:
			return BPProtocol.MessageType.kPlatformSendLifeRequestMessage;
		case 44:
			return BPProtocol.MessageType.kPlatformSendLifeResultMessage;
		case 45:
			return BPProtocol.MessageType.kPlatformInviteRequestMessage;
		case 46:
			return BPProtocol.MessageType.kPlatformInviteResultMessage;
		case 47:
			return BPProtocol.MessageType.kPlatformChangeRequestMessage;
		case 48:
			return BPProtocol.MessageType.kPlatformChangeResultMessage;
		case 49:
			return BPProtocol.MessageType.kItemBuyRequestMessage;
		case 50:
			return BPProtocol.MessageType.kItemBuyResultMessage;
		case 51:
			return BPProtocol.MessageType.kPostDataRequestMessage;
		case 52:
			return BPProtocol.MessageType.kPostDataResultMessage;
		case 53:
			return BPProtocol.MessageType.kPostReceiveRequestMessage;
		case 54:
			return BPProtocol.MessageType.kPostReceiveResultMessage;
		case 55:
			return BPProtocol.MessageType.kRankingGlobalRequestMessage;
		case 56:
			return BPProtocol.MessageType.kRankingGlobalResultMessage;
		case 57:
			return BPProtocol.MessageType.kRankingFriendsRequestMessage;
		case 58:
			return BPProtocol.MessageType.kRankingFriendsResultMessage;
		case 59:
			return BPProtocol.MessageType.kRankingMapRequestMessage;
		case 60:
			return BPProtocol.MessageType.kRankingMapResultMessage;
		case 61:
			return BPProtocol.MessageType.kShareRewardRequest;
		case 62:
			return BPProtocol.MessageType.kShareRewardResult;
		case 63:
			return BPProtocol.MessageType.kStageEnterRequestMessage;
		case 64:
			return BPProtocol.MessageType.kStageEnterResultMessage;
		case 65:
			return BPProtocol.MessageType.kStageClearRequestMessage;
		case 66:
			return BPProtocol.MessageType.kStageClearResultMessage;
		case 67:
			return BPProtocol.MessageType.kStageContinueRequestMessage;
		case 68:
			return BPProtocol.MessageType.kStageContinueResultMessage;
		case 69:
			return BPProtocol.MessageType.kStoreStockBuyRequestMessage;
		case 70:
			return BPProtocol.MessageType.kStoreStockBuyResultMessage;
		case 71:
			return BPProtocol.MessageType.kUserJoinRequestMessage;
		case 72:
			return BPProtocol.MessageType.kUserJoinResultMessage;
		case 73:
			return BPProtocol.MessageType.kUserLoginRequestMessage;
		case 74:
			return BPProtocol.MessageType.kUserLoginResultMessage;
		case 75:
			return BPProtocol.MessageType.kUserReloginRequestMessage;
		case 76:
			return BPProtocol.MessageType.kUserReloginResultMessage;
		case 77:
			return BPProtocol.MessageType.kUserSetProfileRequestMessage;
		case 78:
			return BPProtocol.MessageType.kUserSetProfileResultMessage;
		// 0, negatives and anything above 78 end here; since no member uses 0, a zero is rejected
		// rather than mapped to a default member.
		default:
			reader.ThrowEnumException(typeof(BPProtocol.MessageType), number);
			return default(BPProtocol.MessageType);
		}
	}

	/// <summary>
	/// RewardType writes kGold 1, kCash 2, kItem 3, kLife 4, kCharacterFull 5, kCharacterPiece 6,
	/// kMembership 7 and UnlimitedLife 8. RewardInfo.RewardType is of this type.
	/// </summary>
	private static void WriteRewardType(BPProtocol.RewardType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.RewardType.kGold:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case BPProtocol.RewardType.kCash:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case BPProtocol.RewardType.kItem:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case BPProtocol.RewardType.kLife:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case BPProtocol.RewardType.kCharacterFull:
			ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			break;
		case BPProtocol.RewardType.kCharacterPiece:
			ProtoBuf.ProtoWriter.WriteInt32(6, writer);
			break;
		case BPProtocol.RewardType.kMembership:
			ProtoBuf.ProtoWriter.WriteInt32(7, writer);
			break;
		case BPProtocol.RewardType.UnlimitedLife:
			ProtoBuf.ProtoWriter.WriteInt32(8, writer);
			break;
		// A RewardType cast from 9, or from any other unlisted int, throws instead of being
		// written.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Reads 1 to 8 back to the same members; 0 or 9 throws.
	/// </summary>
	private static BPProtocol.RewardType ReadRewardType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 1:
			return BPProtocol.RewardType.kGold;
		case 2:
			return BPProtocol.RewardType.kCash;
		case 3:
			return BPProtocol.RewardType.kItem;
		case 4:
			return BPProtocol.RewardType.kLife;
		case 5:
			return BPProtocol.RewardType.kCharacterFull;
		case 6:
			return BPProtocol.RewardType.kCharacterPiece;
		case 7:
			return BPProtocol.RewardType.kMembership;
		case 8:
			return BPProtocol.RewardType.UnlimitedLife;
		// Zero is among the rejected numbers here, since the cases start at 1.
		default:
			reader.ThrowEnumException(typeof(BPProtocol.RewardType), number);
			return default(BPProtocol.RewardType);
		}
	}

	/// <summary>
	/// Answer codes are written as their own enum numbers, e.g. SessionKeyInvalid 1006,
	/// CharacterChangeFail 400003, server_maintenance 900001. The numbers fall into blocks by their
	/// leading digits and are mostly consecutive within a block. Every one of them, up to 900002,
	/// fits in the Int32 this call writes.
	/// </summary>
	private static void WriteRequestErrorType(BPProtocol.RequestErrorType value, ProtoBuf.ProtoWriter writer)
	{
		switch (value)
		{
		case BPProtocol.RequestErrorType.kSucceed:
			ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			break;
		case BPProtocol.RequestErrorType.kInvalidAuthKey:
			ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			break;
		case BPProtocol.RequestErrorType.kKeyAuthenticationFailed:
			ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			break;
		case BPProtocol.RequestErrorType.kKeyUserIDNotMatched:
			ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			break;
		case BPProtocol.RequestErrorType.kFailedRequestBattleStage:
			ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			break;
		case BPProtocol.RequestErrorType.NotInApplicableTime:
			ProtoBuf.ProtoWriter.WriteInt32(1002, writer);
			break;
		case BPProtocol.RequestErrorType.SessionKeyInvalid:
			ProtoBuf.ProtoWriter.WriteInt32(1006, writer);
			break;
		case BPProtocol.RequestErrorType.InvalidStageClearSet:
			ProtoBuf.ProtoWriter.WriteInt32(100001, writer);
			break;
		case BPProtocol.RequestErrorType.SameUIDPlatformInfo:
			ProtoBuf.ProtoWriter.WriteInt32(101001, writer);
			break;
		case BPProtocol.RequestErrorType.FreeGachaAlreadyCompleted:
			ProtoBuf.ProtoWriter.WriteInt32(200001, writer);
			break;
		case BPProtocol.RequestErrorType.FreeGachaLimitCountExceeded:
			ProtoBuf.ProtoWriter.WriteInt32(200002, writer);
			break;
		case BPProtocol.RequestErrorType.FreeGachaNotCompleted:
			ProtoBuf.ProtoWriter.WriteInt32(200003, writer);
			break;
		case BPProtocol.RequestErrorType.FreeGachaStockInvalid:
			ProtoBuf.ProtoWriter.WriteInt32(200004, writer);
			break;
		case BPProtocol.RequestErrorType.GachaStockInvalid:
			ProtoBuf.ProtoWriter.WriteInt32(200005, writer);
			break;
		case BPProtocol.RequestErrorType.GachaFailed:
			ProtoBuf.ProtoWriter.WriteInt32(200006, writer);
			break;
		// 200007 and 200008 have no member, so after GachaFailed at 200006 the next written code
		// is GachaNotInEventTime at 200009.
		case BPProtocol.RequestErrorType.GachaNotInEventTime:
			ProtoBuf.ProtoWriter.WriteInt32(200009, writer);
			break;
		case BPProtocol.RequestErrorType.NotInCombineTime:
			ProtoBuf.ProtoWriter.WriteInt32(300001, writer);
			break;
		case BPProtocol.RequestErrorType.CombinePeriodExpired:
			ProtoBuf.ProtoWriter.WriteInt32(300002, writer);
			break;
		case BPProtocol.RequestErrorType.NotEnoughPlayableChar:
			ProtoBuf.ProtoWriter.WriteInt32(300003, writer);
			break;
		case BPProtocol.RequestErrorType.InvalidCombineResult:
			ProtoBuf.ProtoWriter.WriteInt32(300004, writer);
			break;
		case BPProtocol.RequestErrorType.InvalidMaterialMasterID:
			ProtoBuf.ProtoWriter.WriteInt32(300005, writer);
			break;
		case BPProtocol.RequestErrorType.InvalidCombineID:
			ProtoBuf.ProtoWriter.WriteInt32(300006, writer);
			break;
		case BPProtocol.RequestErrorType.CharacterChangeFail:
			ProtoBuf.ProtoWriter.WriteInt32(400003, writer);
			break;
		case BPProtocol.RequestErrorType.NotJoinScrum:
			ProtoBuf.ProtoWriter.WriteInt32(500001, writer);
			break;
		// The iap_key members run from 600001 to 600007 with no gaps; the Beta members that follow
		// run from 700001 to 700007 in the same way.
		case BPProtocol.RequestErrorType.iap_key_is_not_present:
			ProtoBuf.ProtoWriter.WriteInt32(600001, writer);
			break;
		case BPProtocol.RequestErrorType.iap_key_is_in_state_consumed:
			ProtoBuf.ProtoWriter.WriteInt32(600002, writer);
			break;
		case BPProtocol.RequestErrorType.iap_key_is_not_unclean_state:
			ProtoBuf.ProtoWriter.WriteInt32(600003, writer);
			break;
		case BPProtocol.RequestErrorType.iap_key_is_in_state_invalidated:
			ProtoBuf.ProtoWriter.WriteInt32(600004, writer);
			break;
		case BPProtocol.RequestErrorType.iap_key_is_in_state_validated:
			ProtoBuf.ProtoWriter.WriteInt32(600005, writer);
			break;
		case BPProtocol.RequestErrorType.iap_key_is_not_user_uid:
			ProtoBuf.ProtoWriter.WriteInt32(600006, writer);
			break;
		case BPProtocol.RequestErrorType.iap_key_is_not_match:
			ProtoBuf.ProtoWriter.WriteInt32(600007, writer);
			break;
		case BPProtocol.RequestErrorType.BetaAlreadySalesStateError:
			ProtoBuf.ProtoWriter.WriteInt32(700001, writer);
			break;
		case BPProtocol.RequestErrorType.BetaAlreadySalesRefundError:
			ProtoBuf.ProtoWriter.WriteInt32(700002, writer);
			break;
		case BPProtocol.RequestErrorType.BetaIAPConfirmError:
			ProtoBuf.ProtoWriter.WriteInt32(700003, writer);
			break;
		case BPProtocol.RequestErrorType.BetaIAPAddRewardError:
			ProtoBuf.ProtoWriter.WriteInt32(700004, writer);
			break;
		case BPProtocol.RequestErrorType.BetaIAPSaveReceiptError:
			ProtoBuf.ProtoWriter.WriteInt32(700005, writer);
			break;
		case BPProtocol.RequestErrorType.BetaUpdateSalesStateError:
			ProtoBuf.ProtoWriter.WriteInt32(700006, writer);
			break;
		case BPProtocol.RequestErrorType.BetaIAPDataNotFoundError:
			ProtoBuf.ProtoWriter.WriteInt32(700007, writer);
			break;
		case BPProtocol.RequestErrorType.server_maintenance:
			ProtoBuf.ProtoWriter.WriteInt32(900001, writer);
			break;
		case BPProtocol.RequestErrorType.RESPONSE_TIMEOUT:
			ProtoBuf.ProtoWriter.WriteInt32(900002, writer);
			break;
		// Any RequestErrorType value without a case, such as a member added only to the enum,
		// throws here; the enum and both switches have to be changed together.
		default:
			ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
			break;
		}
	}

	/// <summary>
	/// Inverse of WriteRequestErrorType. Only the exact listed numbers succeed: 0 reads as kSucceed
	/// and 1006 as SessionKeyInvalid, while 400001 has no case and throws instead of producing an
	/// unnamed enum value.
	/// </summary>
	private static BPProtocol.RequestErrorType ReadRequestErrorType(ProtoBuf.ProtoReader reader)
	{
		int number = reader.ReadInt32();
		switch (number)
		{
		case 0:
			return BPProtocol.RequestErrorType.kSucceed;
		case 1:
			return BPProtocol.RequestErrorType.kInvalidAuthKey;
		case 2:
			return BPProtocol.RequestErrorType.kKeyAuthenticationFailed;
		case 3:
			return BPProtocol.RequestErrorType.kKeyUserIDNotMatched;
		case 4:
			return BPProtocol.RequestErrorType.kFailedRequestBattleStage;
		case 1002:
			return BPProtocol.RequestErrorType.NotInApplicableTime;
		case 1006:
			return BPProtocol.RequestErrorType.SessionKeyInvalid;
		case 100001:
			return BPProtocol.RequestErrorType.InvalidStageClearSet;
		case 101001:
			return BPProtocol.RequestErrorType.SameUIDPlatformInfo;
		case 200001:
			return BPProtocol.RequestErrorType.FreeGachaAlreadyCompleted;
		case 200002:
			return BPProtocol.RequestErrorType.FreeGachaLimitCountExceeded;
		case 200003:
			return BPProtocol.RequestErrorType.FreeGachaNotCompleted;
		case 200004:
			return BPProtocol.RequestErrorType.FreeGachaStockInvalid;
		case 200005:
			return BPProtocol.RequestErrorType.GachaStockInvalid;
		case 200006:
			return BPProtocol.RequestErrorType.GachaFailed;
		case 200009:
			return BPProtocol.RequestErrorType.GachaNotInEventTime;
		case 300001:
			return BPProtocol.RequestErrorType.NotInCombineTime;
		case 300002:
			return BPProtocol.RequestErrorType.CombinePeriodExpired;
		case 300003:
			return BPProtocol.RequestErrorType.NotEnoughPlayableChar;
		case 300004:
			return BPProtocol.RequestErrorType.InvalidCombineResult;
		case 300005:
			return BPProtocol.RequestErrorType.InvalidMaterialMasterID;
		case 300006:
			return BPProtocol.RequestErrorType.InvalidCombineID;
		case 400003:
			return BPProtocol.RequestErrorType.CharacterChangeFail;
		case 500001:
			return BPProtocol.RequestErrorType.NotJoinScrum;
		case 600001:
			return BPProtocol.RequestErrorType.iap_key_is_not_present;
		case 600002:
			return BPProtocol.RequestErrorType.iap_key_is_in_state_consumed;
		case 600003:
			return BPProtocol.RequestErrorType.iap_key_is_not_unclean_state;
		case 600004:
			return BPProtocol.RequestErrorType.iap_key_is_in_state_invalidated;
		case 600005:
			return BPProtocol.RequestErrorType.iap_key_is_in_state_validated;
		case 600006:
			return BPProtocol.RequestErrorType.iap_key_is_not_user_uid;
		case 600007:
			return BPProtocol.RequestErrorType.iap_key_is_not_match;
		case 700001:
			return BPProtocol.RequestErrorType.BetaAlreadySalesStateError;
		case 700002:
			return BPProtocol.RequestErrorType.BetaAlreadySalesRefundError;
		case 700003:
			return BPProtocol.RequestErrorType.BetaIAPConfirmError;
		case 700004:
			return BPProtocol.RequestErrorType.BetaIAPAddRewardError;
		case 700005:
			return BPProtocol.RequestErrorType.BetaIAPSaveReceiptError;
		case 700006:
			return BPProtocol.RequestErrorType.BetaUpdateSalesStateError;
		case 700007:
			return BPProtocol.RequestErrorType.BetaIAPDataNotFoundError;
		case 900001:
			return BPProtocol.RequestErrorType.server_maintenance;
		case 900002:
			return BPProtocol.RequestErrorType.RESPONSE_TIMEOUT;
		// Like the other readers, it reaches the default return only if ThrowEnumException
		// returns.
		default:
			reader.ThrowEnumException(typeof(BPProtocol.RequestErrorType), number);
			return default(BPProtocol.RequestErrorType);
		}
	}
}
