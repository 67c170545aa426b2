/*
 * Checks protobuf encoding and decoding of protocol messages through one PrecompiledSerializer
 * installed in ProtobufUtility. Round trips compare type and the JSON of public properties. Fill
 * and Value build instances whose every writable property holds a value, so any field dropped on
 * the wire shows up. Fixed hex cases pin exact wire bytes, and further cases cover undefined enum
 * values, derived classes, omitted zero fields and the time-based refresh arithmetic of
 * RefreshableInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using BPProtocol;
using BPProtocol.Utility;
using ProtoBuf;
using Xunit;

// Encoding and decoding of protocol messages through PrecompiledSerializer.
public class ProtocolTests
{
	static readonly PrecompiledSerializer Model = new PrecompiledSerializer();

	public ProtocolTests()
	{
		// From here ProtobufUtility's Serialize and Deserialize go through Model. Tests that call
		// Model.Deserialize use it directly.
		ProtobufUtility.SetSerializer(Model);
	}

	[Fact]
	public void StageClearRequestInARequestPacketDecodesToEqualValues()
	{
		StageClearRequestMessage clear = new StageClearRequestMessage { Stage = 12, Score = 34500, IsSuccess = true, PlayType = PlayType.kWeekend, EventID = 7,
			ItemUse = new List<ItemInfo> { new ItemInfo { ItemID = 3, Count = 1 } }, PlayLog = new PlayLogInfo { InMove = 20, RemainMove = 5, SkillUseCount = 2 } };
		// The auth payload is itself encoded bytes inside the packet, so decoding happens in
		// stages: packet, then message payload, then auth payload.
		RequestPacket packet = new RequestPacket { RequestMessage = MessagePacket.PackMessage(clear), DeviceID = "device", Region = "KR", Version = "1.0.0",
			Platform = DevicePlatformType.kAndroid, AuthInfo = new AuthenticationInfo { AuthType = AuthenticaionType.SessionAuth,
				Payload = new AuthenticationSessionInfo { UID = "u1", SessionKey = "key", RequestNum = 3 }.Encode() } };

		RequestPacket read = ProtobufUtility.Deserialize<RequestPacket>(packet.Encode());

		AssertSame(packet, read);
		Assert.Equal(MessageType.kStageClearRequestMessage, read.RequestMessage.MessageType);
		// The payload is decoded separately, by the type that MessageType names.
		AssertSame(clear, ProtobufUtility.Deserialize<StageClearRequestMessage>(read.RequestMessage.Payload));
		Assert.Equal(3, ProtobufUtility.Deserialize<AuthenticationSessionInfo>(read.AuthInfo.Payload).RequestNum);
	}

	[Fact]
	public void ResultPacketWithErrorAndLoginResultRoundTrips()
	{
		UserLoginResultMessage login = (UserLoginResultMessage)Fill(typeof(UserLoginResultMessage));
		ResultPacket packet = new ResultPacket { ErrorType = RequestErrorType.SameUIDPlatformInfo, ResultMessage = MessagePacket.PackMessage(login),
			UpdateInfo = new UserUpdateInfo { MissionList = new List<MissionInfo> { new MissionInfo { MissionID = 4, Count = 2 } },
				AchivementList = new List<AchievementInfo> { new AchievementInfo { AchievementID = 9, Count = 1, IsClear = true } } } };

		ResultPacket read = ProtobufUtility.Deserialize<ResultPacket>(ProtobufUtility.Serialize(packet));

		AssertSame(packet, read);
		AssertSame(login, ProtobufUtility.Deserialize<UserLoginResultMessage>(read.ResultMessage.Payload));
	}

	/// <summary>
	/// Each case pairs a message with its expected bytes as uppercase hex, the form
	/// Convert.ToHexString produces. A message with no set fields encodes to nothing.
	/// </summary>
	public static IEnumerable<object[]> ShareAndStageMessages()
	{
		yield return new object[] { new ShareRewardRequest { Stage = 300 }, "08AC02" };
		yield return new object[] { new ShareRewardRequest { Stage = 300, PlatformMessageType = PlatformMessageType.Invitee, PlatformUidList = new List<string> { "a" } }, "08AC02" + "1005" + "1A0161" };
		yield return new object[] { new ShareRewardResult { RewardResult = new RewardResultInfo { Gold = 5 } }, "0A020805" };
		yield return new object[] { new StageEnterRequestMessage { Stage = 1, PlayType = PlayType.TrippleStart, EventID = 3, IsAD = true,
			ItemUse = new List<ItemInfo> { new ItemInfo { ItemID = 1, Count = 2 } } }, "0801" + "100A" + "1A0408011002" + "2003" + "2801" };
		yield return new object[] { new StageEnterResultMessage(), "" };
		yield return new object[] { new StageClearRequestMessage { Stage = 2, Score = 100, IsSuccess = true, PlayType = PlayType.DailyStart, EventID = 4,
			ItemUse = new List<ItemInfo> { new ItemInfo { ItemID = 1, Count = 2 } }, PlayLog = new PlayLogInfo { InMove = 3 } }, "0802" + "1064" + "1801" + "20C801" + "2A0408011002" + "32020803" + "3804" };
		yield return new object[] { new StageClearResultMessage { Ranking = 1, ReceivedRewardTier = 2, CashChest = 3, GiftBox = new GiftBoxInfo { KeyStage = 4 },
			GiftBoxReward = new RewardResultInfo { Gold = 5 }, RewardInfos = new List<StageClearRewardInfo> { new StageClearRewardInfo { RewardResult = new RewardResultInfo { Cash = 1 } } } },
			"0801" + "12040A021001" + "1802" + "2003" + "2A021004" + "32020805" };
	}

	[Theory]
	[MemberData(nameof(ShareAndStageMessages))]
	public void ShareAndStageMessagesKeepTheirWireBytes(object message, string hex)
	{
		byte[] data = ProtobufUtility.Serialize(message);

		Assert.Equal(hex, Convert.ToHexString(data));
		// Decodes by the message's runtime type, so each case returns its own message class.
		AssertSame(message, Model.Deserialize(new MemoryStream(data), null, message.GetType()));
	}

	[Theory]
	[InlineData(typeof(UserJoinRequestMessage), typeof(UserJoinResultMessage), typeof(UserLoginRequestMessage), typeof(UserReloginRequestMessage), typeof(UserReloginResultMessage), typeof(UserSetProfileRequestMessage), typeof(UserSetProfileResultMessage))]
	[InlineData(typeof(PlatformJoinRequestMessage), typeof(PlatformJoinResultMessage), typeof(PlatformLoadAccountRequestMessage), typeof(PlatformLoadAccountResultMessage), typeof(PlatformFriendInfoRequestMessage), typeof(PlatformFriendInfoResultMessage), typeof(PlatformSendLifeRequestMessage), typeof(PlatformSendLifeResultMessage), typeof(FacebookInfo), typeof(FriendCachingInfo))]
	[InlineData(typeof(StageEnterRequestMessage), typeof(StageClearResultMessage), typeof(StageContinueRequestMessage), typeof(StageContinueResultMessage))]
	[InlineData(typeof(RankingGlobalRequestMessage), typeof(RankingGlobalResultMessage), typeof(RankingFriendsRequestMessage), typeof(RankingFriendsResultMessage), typeof(RankingMapRequestMessage), typeof(RankingMapResultMessage))]
	[InlineData(typeof(CharacterGachaBuyRequest), typeof(CharacterGachaBuyResult), typeof(CharacterCombineRequest), typeof(CharacterCombineResult), typeof(CharacterChangeRequest), typeof(CharacterChangeResult))]
	[InlineData(typeof(DailyRewardRefreshRequest), typeof(DailyRewardRefreshResult), typeof(DailyRewardClaimRequest), typeof(DailyRewardClaimResult), typeof(PostDataRequestMessage), typeof(PostDataResultMessage), typeof(PostReceiveRequestMessage), typeof(PostReceiveResultMessage))]
	[InlineData(typeof(StoreStockBuyRequestMessage), typeof(StoreStockBuyResultMessage), typeof(DecoBuyRequest), typeof(DecoBuyResult), typeof(DecoEquipRequest), typeof(DecoEquipResult), typeof(IAPValidationRequest), typeof(IAPValidationResult))]
	[InlineData(typeof(MissionInfoRequest), typeof(MissionInfoResult), typeof(MissionRewardRequest), typeof(MissionRewardResult), typeof(AchievementRewardRequest), typeof(AchievementRewardResult), typeof(AttendanceRewardRequest), typeof(AttendanceRewardResult), typeof(ShareRewardResult), typeof(ADRequest), typeof(ADResult))]
	public void MessageFamilyRoundTrips(params Type[] types)
	{
		foreach (Type type in types)
		{
			object message = Fill(type);

			// Each type in a family is filled, encoded and decoded on its own.
			AssertSame(message, Model.Deserialize(new MemoryStream(ProtobufUtility.Serialize(message)), null, type));
		}
	}

	[Fact]
	public void ValueWithNoEnumCaseThrows()
	{
		// Seven is no declared PlayType case. Encoding such a value throws, and decoding is
		// checked as well.
		Assert.Throws<ProtoException>(() => ProtobufUtility.Serialize(new StageEnterRequestMessage { PlayType = (PlayType)7 }));
		Assert.Throws<ProtoException>(() => ProtobufUtility.Deserialize<StageEnterRequestMessage>(new byte[] { 0x10, 0x07 }));
	}

	/// <summary>
	/// A subclass with no members of its own; the serializer refuses it both on its own and as an
	/// item in a list.
	/// </summary>
	class DerivedItemInfo : ItemInfo
	{
	}

	[Fact]
	public void DerivedInstanceIsRejected()
	{
		Assert.Throws<InvalidOperationException>(() => ProtobufUtility.Serialize(new DerivedItemInfo()));
		Assert.Throws<InvalidOperationException>(() => ProtobufUtility.Serialize(new StageEnterRequestMessage { ItemUse = new List<ItemInfo> { new DerivedItemInfo() } }));
	}

	[Fact]
	public void ZeroFieldsStayOffTheWire()
	{
		// All of these values add nothing to the output, so the whole message encodes to zero
		// bytes.
		Assert.Empty(ProtobufUtility.Serialize(new StageClearRequestMessage { PlayType = PlayType.Normal, ItemUse = new List<ItemInfo>() }));
		// So a reward without items decodes with empty lists, which GiveReward walks unchecked.
		Assert.Empty(ProtobufUtility.Deserialize<RewardResultInfo>(ProtobufUtility.Serialize(new RewardResultInfo { Gold = 1 })).ItemInfos);
	}

	[Fact]
	public void RefreshAddsWholeIntervalsUpToMax()
	{
		DateTime start = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		RefreshableInfo life = new RefreshableInfo { Value = 2, LastRefreshTime = start };

		// At 1 per 600 seconds up to 5, 1300 seconds hold two whole intervals, so 2 becomes 4.
		// LastRefreshTime moves forward 1200 seconds, not 1300, so the 100 seconds already passed
		// still count toward the next heart.
		life.Refresh(1, 600, 5, start.AddSeconds(1300));
		Assert.Equal(4, life.Value);
		Assert.Equal(start.AddSeconds(1200), life.LastRefreshTime);

		// Five hours would add far more than the cap, so Value stops at 5 and LastRefreshTime
		// jumps to the given time with no remainder kept.
		life.Refresh(1, 600, 5, start.AddHours(5));
		Assert.Equal(5, life.Value);
		Assert.Equal(start.AddHours(5), life.LastRefreshTime);
	}

	static void AssertSame(object expected, object actual)
	{
		Assert.Equal(expected.GetType(), actual.GetType());
		// JsonSerializer writes public properties, so two objects count as equal when every public
		// property matches.
		Assert.Equal(JsonSerializer.Serialize(expected, expected.GetType()), JsonSerializer.Serialize(actual, actual.GetType()));
	}

	// Every settable property gets a non-zero value, so each field must cross the wire.
	static object Fill(Type type)
	{
		// Needs a parameterless constructor.
		object instance = Activator.CreateInstance(type);
		// Rises with each property, so neighbouring properties get different values: the first int
		// gets 1, the next 2.
		int number = 1;
		foreach (PropertyInfo property in type.GetProperties())
		{
			// Read-only properties are skipped.
			if (property.CanWrite)
			{
				property.SetValue(instance, Value(property.PropertyType, number++));
			}
		}
		return instance;
	}

	static object Value(Type type, int number)
	{
		if (type == typeof(int)) return number;
		// Above the int range, so a long field cannot round-trip as if it were 32 bits.
		if (type == typeof(long)) return 10000000000L + number;
		if (type == typeof(bool)) return true;
		if (type == typeof(string)) return "s" + number;
		if (type == typeof(byte[])) return new byte[] { 1, (byte)number };
		// The number goes into the seconds, so it must stay below 60 for this constructor.
		if (type == typeof(DateTime)) return new DateTime(2026, 1, 2, 3, 4, number, DateTimeKind.Utc);
		if (type.IsEnum)
		{
			Array values = Enum.GetValues(type);
			// Takes the last declared value; an enum with no members falls back to the number
			// itself.
			return values.Length > 0 ? values.GetValue(values.Length - 1) : Enum.ToObject(type, number);
		}
		if (type.IsGenericType)
		{
			// Any generic type is treated as a list with a parameterless constructor and given one
			// element.
			IList list = (IList)Activator.CreateInstance(type);
			list.Add(Value(type.GetGenericArguments()[0], number));
			return list;
		}
		// Every other type is filled as a nested message, recursively.
		return Fill(type);
	}
}
