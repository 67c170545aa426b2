/// <summary>
/// Write and Read for the nested info types and the packets that carry the messages.
/// </summary>
public sealed partial class PrecompiledSerializer : ProtoBuf.Meta.TypeModel
{
	private static void Write(BPProtocol.AchievementInfo message, ProtoBuf.ProtoWriter writer)
	{
		// The exact-type test rejects subclasses, since only AchievementInfo's own three fields
		// would be written; ThrowUnexpectedSubtype raises before any bytes go out. A null message
		// already throws here, through the GetType call, so callers must pass an instance.
		if (message.GetType() != typeof(BPProtocol.AchievementInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AchievementInfo), message.GetType());
		}
		int achievementID = message.AchievementID;
		// A zero ID is not written at all, so the reader never sees field 1 and leaves
		// AchievementID as the instance it fills already holds it.
		if (achievementID != 0)
		{
			// The header packs field number and wire type into one varint: (1 << 3) | 0 gives 8,
			// so an ID of 5 goes out as the two bytes 0x08 0x05.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(achievementID, writer);
		}
		int count = message.Count;
		if (count != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(count, writer);
		}
		bool isClear = message.IsClear;
		// Only true is written; false is the absent state, so a reader that gets no field 3 leaves
		// IsClear untouched.
		if (isClear)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isClear, writer);
		}
	}

	/// <summary>
	/// When given null, this creates a fresh AchievementInfo; otherwise it merges into the instance
	/// passed in, so each scalar that occurs overwrites the old value and the last occurrence wins.
	/// The loop runs until ReadFieldHeader returns 0, which marks the end of the stream or of the
	/// enclosing sub-item.
	/// </summary>
	private static BPProtocol.AchievementInfo Read(BPProtocol.AchievementInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.AchievementInfo();
			// NoteObject registers only the instance created here with the reader; an instance
			// supplied by the caller is not registered again.
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.AchievementID = reader.ReadInt32();
				break;
			case 2:
				message.Count = reader.ReadInt32();
				break;
			case 3:
				message.IsClear = reader.ReadBoolean();
				break;
			default:
				// Unknown field numbers are consumed and dropped, so a sender that adds fields
				// still decodes here; without SkipField the unread value would be taken as the
				// next header.
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Field 1 is an enum handed to WriteADType under a Variant header, field 2 an int, and field 3
	/// a DateTime. The reader must use the same numbers and types, because a header with the wrong
	/// wire type cannot be decoded as that field.
	/// </summary>
	private static void Write(BPProtocol.ADRequestInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.ADRequestInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ADRequestInfo), message.GetType());
		}
		BPProtocol.ADType adType = message.ADType;
		// The test is against the enum's zero value, so the ADType member equal to 0 is never sent
		// and reads back only as whatever the target instance already held.
		if (adType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			WriteADType(adType, writer);
		}
		int count = message.Count;
		if (count != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(count, writer);
		}
		System.DateTime lastCheck = message.LastCheck;
		// default(DateTime) serves as the unset marker: that exact instant is skipped on write and
		// so cannot be told apart from a missing value on read.
		if (lastCheck != default(System.DateTime))
		{
			// The String wire type marks the value as length-delimited, matching how
			// WriteDateTimeWithKind frames the time and its kind as a nested value rather than a
			// single varint; ReadDateTime on the read side expects that same framing.
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(lastCheck, writer);
		}
	}

	/// <summary>
	/// Mirrors the Write above field by field; renumbering a field on one side only would send its
	/// value to the default branch and lose it silently.
	/// </summary>
	private static BPProtocol.ADRequestInfo Read(BPProtocol.ADRequestInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.ADRequestInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// ReadADType is the counterpart of WriteADType; an enum value the sender knows but
				// this side does not is handled there, not here.
				message.ADType = ReadADType(reader);
				break;
			case 2:
				message.Count = reader.ReadInt32();
				break;
			case 3:
				message.LastCheck = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Has the same shape as ADRequestInfo: two ints written only when non-zero, then a DateTime
	/// written only when it differs from default. A fresh instance therefore encodes to an empty
	/// body.
	/// </summary>
	private static void Write(BPProtocol.AttendanceInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.AttendanceInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AttendanceInfo), message.GetType());
		}
		int attendanceID = message.AttendanceID;
		if (attendanceID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(attendanceID, writer);
		}
		int day = message.Day;
		if (day != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(day, writer);
		}
		System.DateTime rewardLastcheck = message.RewardLastcheck;
		if (rewardLastcheck != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(rewardLastcheck, writer);
		}
	}

	/// <summary>
	/// Missing fields leave Day and AttendanceID as the target had them, so reusing an instance can
	/// keep stale values from before.
	/// </summary>
	private static BPProtocol.AttendanceInfo Read(BPProtocol.AttendanceInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.AttendanceInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.AttendanceID = reader.ReadInt32();
				break;
			case 2:
				message.Day = reader.ReadInt32();
				break;
			case 3:
				message.RewardLastcheck = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the authentication enum and an opaque byte payload. The bytes are copied to the
	/// stream as they are and are not interpreted here.
	/// </summary>
	private static void Write(BPProtocol.AuthenticationInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.AuthenticationInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AuthenticationInfo), message.GetType());
		}
		BPProtocol.AuthenticaionType authType = message.AuthType;
		if (authType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			WriteAuthenticaionType(authType, writer);
		}
		byte[] payload = message.Payload;
		// Only null suppresses the field; an empty array still produces field 2 with a zero length
		// prefix, so empty and null encode differently.
		if (payload != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteBytes(payload, writer);
		}
	}

	/// <summary>
	/// Rebuilds the authentication enum and payload; this is the reader behind RequestPacket's
	/// field 1.
	/// </summary>
	private static BPProtocol.AuthenticationInfo Read(BPProtocol.AuthenticationInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.AuthenticationInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.AuthType = ReadAuthenticaionType(reader);
				break;
			case 2:
				// AppendBytes with null as its first argument builds a fresh array from this
				// occurrence alone, so a second field 2 replaces the payload instead of
				// concatenating onto it.
				message.Payload = ProtoBuf.ProtoReader.AppendBytes(null, reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes two strings and an int. Strings are tested only for null, so an empty UID or
	/// SessionKey is still sent as a header with a zero length.
	/// </summary>
	private static void Write(BPProtocol.AuthenticationSessionInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.AuthenticationSessionInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AuthenticationSessionInfo), message.GetType());
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
		string sessionKey = message.SessionKey;
		if (sessionKey != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(sessionKey, writer);
		}
		// RequestNum of 0 is indistinguishable on the wire from no RequestNum at all.
		int requestNum = message.RequestNum;
		if (requestNum != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(requestNum, writer);
		}
	}

	/// <summary>
	/// Strings read back as whatever the length prefix held; an absent field leaves the property as
	/// it was.
	/// </summary>
	private static BPProtocol.AuthenticationSessionInfo Read(BPProtocol.AuthenticationSessionInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.AuthenticationSessionInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.UID = reader.ReadString();
				break;
			case 2:
				message.SessionKey = reader.ReadString();
				break;
			case 3:
				message.RequestNum = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes two lists of ints, each element under its own header with no packed encoding. Unlike
	/// the scalar fields, zeros inside a list are written, so the list length survives the round
	/// trip.
	/// </summary>
	private static void Write(BPProtocol.CharacterCollectionInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterCollectionInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterCollectionInfo), message.GetType());
		}
		System.Collections.Generic.List<int> characterList = message.CharacterList;
		if (characterList != null)
		{
			// List [5, 7] becomes header 1, 5, header 1, 7; an empty or null list writes nothing,
			// so the reader cannot tell the two apart.
			foreach (int item in characterList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(item, writer);
			}
		}
		System.Collections.Generic.List<int> completedCollectionList = message.CompletedCollectionList;
		if (completedCollectionList != null)
		{
			foreach (int item in completedCollectionList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
				ProtoBuf.ProtoWriter.WriteInt32(item, writer);
			}
		}
	}

	/// <summary>
	/// Appends every field 1 value to CharacterList and every field 2 value to
	/// CompletedCollectionList, creating each list only when its first element arrives.
	/// </summary>
	private static BPProtocol.CharacterCollectionInfo Read(BPProtocol.CharacterCollectionInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterCollectionInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					// The existing list is reused, so reading into an instance that already holds
					// elements appends to them rather than replacing them.
					System.Collections.Generic.List<int> list = message.CharacterList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<int>();
						message.CharacterList = list;
					}
					// The first value is already positioned after the header that chose this case;
					// TryReadFieldHeader consumes the next header only if it is also field 1. For
					// [5, 7] this adds 5, matches, adds 7, then sees a different header or the end
					// and returns to the outer loop. If the run is split by another field, the
					// outer loop comes back here and keeps appending.
					do
					{
						list.Add(reader.ReadInt32());
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 2:
				{
					// Same create-on-first-element and append logic as field 1, but for the
					// completed list.
					System.Collections.Generic.List<int> list = message.CompletedCollectionList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<int>();
						message.CompletedCollectionList = list;
					}
					do
					{
						list.Add(reader.ReadInt32());
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes DataID and UID; this is also the element writer for the CharacterInfos lists in
	/// FriendInfo and RewardResultInfo.
	/// </summary>
	private static void Write(BPProtocol.CharacterInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterInfo), message.GetType());
		}
		int dataID = message.DataID;
		if (dataID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(dataID, writer);
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
	}

	/// <summary>
	/// Called with null for each list element by its containers, so each element gets its own new
	/// instance.
	/// </summary>
	private static BPProtocol.CharacterInfo Read(BPProtocol.CharacterInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.DataID = reader.ReadInt32();
				break;
			case 2:
				message.UID = reader.ReadString();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes DecoID and Index; an Index of 0 is skipped like any other zero int.
	/// </summary>
	private static void Write(BPProtocol.DecoInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DecoInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DecoInfo), message.GetType());
		}
		int decoID = message.DecoID;
		if (decoID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(decoID, writer);
		}
		int index = message.Index;
		if (index != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(index, writer);
		}
	}

	/// <summary>
	/// Called per element for RewardResultInfo's field 7 list.
	/// </summary>
	private static BPProtocol.DecoInfo Read(BPProtocol.DecoInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DecoInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.DecoID = reader.ReadInt32();
				break;
			case 2:
				message.Index = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Only the type check runs; no fields are written, so the encoded body is empty and the
	/// enclosing length prefix, if any, is zero.
	/// </summary>
	private static void Write(BPProtocol.FriendsCacheInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.FriendsCacheInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.FriendsCacheInfo), message.GetType());
		}
	}

	/// <summary>
	/// Has no known fields: it creates or keeps the instance and consumes every field present, so
	/// the stream stays aligned for whatever follows.
	/// </summary>
	private static BPProtocol.FriendsCacheInfo Read(BPProtocol.FriendsCacheInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.FriendsCacheInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// Each unknown field must be skipped; otherwise its value bytes would be read as the
			// next header.
			reader.SkipField();
		}
		return message;
	}

	/// <summary>
	/// Writes UID, PlatformUID, LastClearStage and CurrentCharacter, then the CharacterInfos list
	/// as field 5 sub-items, then StarScore. The field numbers are ascending, which is the order
	/// the reader would see them.
	/// </summary>
	private static void Write(BPProtocol.FriendInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.FriendInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.FriendInfo), message.GetType());
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
		string platformUID = message.PlatformUID;
		if (platformUID != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(platformUID, writer);
		}
		int lastClearStage = message.LastClearStage;
		if (lastClearStage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(lastClearStage, writer);
		}
		string currentCharacter = message.CurrentCharacter;
		if (currentCharacter != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(currentCharacter, writer);
		}
		System.Collections.Generic.List<BPProtocol.CharacterInfo> characterInfos = message.CharacterInfos;
		if (characterInfos != null)
		{
			// Each element is framed separately so the reader can bound it by its own length; a
			// null element throws instead of being skipped.
			foreach (BPProtocol.CharacterInfo item in characterInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
				// The token from StartSubItem must be passed to the matching EndSubItem after the
				// nested Write, so the writer can close that element's length prefix; nesting must
				// be strictly balanced.
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		int starScore = message.StarScore;
		if (starScore != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(starScore, writer);
		}
	}

	/// <summary>
	/// Reads the four scalars directly and builds CharacterInfos from the field 5 run. StarScore
	/// may arrive before or after the list; the switch handles either order.
	/// </summary>
	private static BPProtocol.FriendInfo Read(BPProtocol.FriendInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.FriendInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.UID = reader.ReadString();
				break;
			case 2:
				message.PlatformUID = reader.ReadString();
				break;
			case 3:
				message.LastClearStage = reader.ReadInt32();
				break;
			case 4:
				message.CurrentCharacter = reader.ReadString();
				break;
			case 5:
				{
					System.Collections.Generic.List<BPProtocol.CharacterInfo> list = message.CharacterInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.CharacterInfo>();
						message.CharacterInfos = list;
					}
					do
					{
						// StartSubItem limits the reader to this element's length, so the nested
						// Read loop sees ReadFieldHeader return 0 at the element's end; EndSubItem
						// then returns to the outer message.
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Passing null rather than an existing element makes each occurrence a new
						// CharacterInfo instead of merging into a previous one.
						list.Add(Read((BPProtocol.CharacterInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 6:
				message.StarScore = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes a single nested FriendInfo as field 1 and the caching time as field 2. A null
	/// FriendInfo omits field 1 entirely.
	/// </summary>
	private static void Write(BPProtocol.FriendCachingInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.FriendCachingInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.FriendCachingInfo), message.GetType());
		}
		BPProtocol.FriendInfo friendInfo = message.FriendInfo;
		if (friendInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken friendInfoToken = ProtoBuf.ProtoWriter.StartSubItem(friendInfo, writer);
			Write(friendInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(friendInfoToken, writer);
		}
		System.DateTime cachingTime = message.CachingTime;
		if (cachingTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(cachingTime, writer);
		}
	}

	/// <summary>
	/// Mirrors FriendCachingInfo's writer: field 1 is a nested FriendInfo and field 2 the caching
	/// time.
	/// </summary>
	private static BPProtocol.FriendCachingInfo Read(BPProtocol.FriendCachingInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.FriendCachingInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken friendInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The current FriendInfo is passed in, so a second field 1 merges into the
					// same object: its scalars are overwritten and its CharacterInfos list is
					// appended to.
					message.FriendInfo = Read(message.FriendInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(friendInfoToken, reader);
				}
				break;
			case 2:
				message.CachingTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes GiftBoxStage, KeyStage and ExpiredTime, each skipped when zero or default.
	/// </summary>
	private static void Write(BPProtocol.GiftBoxInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.GiftBoxInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.GiftBoxInfo), message.GetType());
		}
		int giftBoxStage = message.GiftBoxStage;
		if (giftBoxStage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(giftBoxStage, writer);
		}
		int keyStage = message.KeyStage;
		if (keyStage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(keyStage, writer);
		}
		System.DateTime expiredTime = message.ExpiredTime;
		if (expiredTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(expiredTime, writer);
		}
	}

	/// <summary>
	/// A default ExpiredTime is never sent, so reading leaves the existing value when the sender
	/// had none.
	/// </summary>
	private static BPProtocol.GiftBoxInfo Read(BPProtocol.GiftBoxInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.GiftBoxInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.GiftBoxStage = reader.ReadInt32();
				break;
			case 2:
				message.KeyStage = reader.ReadInt32();
				break;
			case 3:
				message.ExpiredTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes IapID, Count and LastCheck, using the same zero and default skipping as
	/// ADRequestInfo.
	/// </summary>
	private static void Write(BPProtocol.IAPCountInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.IAPCountInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.IAPCountInfo), message.GetType());
		}
		int iapID = message.IapID;
		if (iapID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(iapID, writer);
		}
		int count = message.Count;
		if (count != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(count, writer);
		}
		System.DateTime lastCheck = message.LastCheck;
		if (lastCheck != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(lastCheck, writer);
		}
	}

	/// <summary>
	/// Overwrites only the fields present in the stream; the rest keep the target's values.
	/// </summary>
	private static BPProtocol.IAPCountInfo Read(BPProtocol.IAPCountInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.IAPCountInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.IapID = reader.ReadInt32();
				break;
			case 2:
				message.Count = reader.ReadInt32();
				break;
			case 3:
				message.LastCheck = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes ItemID and Count; this is also the element writer for RewardResultInfo's field 6
	/// list.
	/// </summary>
	private static void Write(BPProtocol.ItemInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.ItemInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ItemInfo), message.GetType());
		}
		int itemID = message.ItemID;
		if (itemID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(itemID, writer);
		}
		int count = message.Count;
		if (count != 0)
		{
			// WriteInt32 with Variant sign-extends negative values, so a Count of -1 costs ten
			// bytes on the wire while 1 costs one.
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(count, writer);
		}
	}

	/// <summary>
	/// Called with null per element, so each ItemInfo in a list is freshly created.
	/// </summary>
	private static BPProtocol.ItemInfo Read(BPProtocol.ItemInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.ItemInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.ItemID = reader.ReadInt32();
				break;
			case 2:
				message.Count = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the last send time as field 1, the count as field 2, and each LifeSendFriendInfo as a
	/// field 3 sub-item.
	/// </summary>
	private static void Write(BPProtocol.LifeSendInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.LifeSendInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.LifeSendInfo), message.GetType());
		}
		System.DateTime lastSendTime = message.LastSendTime;
		if (lastSendTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(lastSendTime, writer);
		}
		int sendCount = message.SendCount;
		if (sendCount != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(sendCount, writer);
		}
		System.Collections.Generic.List<BPProtocol.LifeSendFriendInfo> lifeSendFriendInfos = message.LifeSendFriendInfos;
		if (lifeSendFriendInfos != null)
		{
			// The list is written in its iteration order, and the reader appends in arrival order,
			// so element order survives the round trip.
			foreach (BPProtocol.LifeSendFriendInfo item in lifeSendFriendInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Builds LifeSendFriendInfos from the field 3 run, nesting one sub-item per element.
	/// </summary>
	private static BPProtocol.LifeSendInfo Read(BPProtocol.LifeSendInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.LifeSendInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.LastSendTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 2:
				message.SendCount = reader.ReadInt32();
				break;
			case 3:
				{
					System.Collections.Generic.List<BPProtocol.LifeSendFriendInfo> list = message.LifeSendFriendInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.LifeSendFriendInfo>();
						message.LifeSendFriendInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each element is decoded within the bounds set by the StartSubItem call
						// just before it.
						list.Add(Read((BPProtocol.LifeSendFriendInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes a UID and a SendCount; used only as the element type of LifeSendInfo's list.
	/// </summary>
	private static void Write(BPProtocol.LifeSendFriendInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.LifeSendFriendInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.LifeSendFriendInfo), message.GetType());
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
		int sendCount = message.SendCount;
		if (sendCount != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(sendCount, writer);
		}
	}

	/// <summary>
	/// Field 2 is a plain int here even though LifeSendInfo also has a field 2; numbers are scoped
	/// to each message.
	/// </summary>
	private static BPProtocol.LifeSendFriendInfo Read(BPProtocol.LifeSendFriendInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.LifeSendFriendInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.UID = reader.ReadString();
				break;
			case 2:
				message.SendCount = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Has the same layout as AchievementInfo: an ID, a count, and a flag written only when true.
	/// It is the element writer for UserUpdateInfo's field 1.
	/// </summary>
	private static void Write(BPProtocol.MissionInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.MissionInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.MissionInfo), message.GetType());
		}
		int missionID = message.MissionID;
		if (missionID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(missionID, writer);
		}
		int count = message.Count;
		if (count != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(count, writer);
		}
		bool isClear = message.IsClear;
		if (isClear)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isClear, writer);
		}
	}

	/// <summary>
	/// A missing field 3 leaves IsClear as it was, because false is never written.
	/// </summary>
	private static BPProtocol.MissionInfo Read(BPProtocol.MissionInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.MissionInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.MissionID = reader.ReadInt32();
				break;
			case 2:
				message.Count = reader.ReadInt32();
				break;
			case 3:
				message.IsClear = reader.ReadBoolean();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes an enum that selects the platform and an opaque byte payload.
	/// </summary>
	private static void Write(BPProtocol.PlatformInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformInfo), message.GetType());
		}
		BPProtocol.PlatformType platformType = message.PlatformType;
		if (platformType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// Written only for non-zero enum values; the zero member reaches the reader only as an
			// absent field.
			WritePlatformType(platformType, writer);
		}
		byte[] payload = message.Payload;
		if (payload != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteBytes(payload, writer);
		}
	}

	/// <summary>
	/// Rebuilds the platform enum and its payload bytes.
	/// </summary>
	private static BPProtocol.PlatformInfo Read(BPProtocol.PlatformInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.PlatformType = ReadPlatformType(reader);
				break;
			case 2:
				// Each field 2 yields its own new array, so the last occurrence replaces earlier
				// ones.
				message.Payload = ProtoBuf.ProtoReader.AppendBytes(null, reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes two strings, FBID as field 1 and AccessToken as field 2, each only when non-null.
	/// </summary>
	private static void Write(BPProtocol.FacebookInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.FacebookInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.FacebookInfo), message.GetType());
		}
		string fbid = message.FBID;
		if (fbid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(fbid, writer);
		}
		string accessToken = message.AccessToken;
		if (accessToken != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(accessToken, writer);
		}
	}

	/// <summary>
	/// Each string read overwrites the property, so the last occurrence in the stream is kept.
	/// </summary>
	private static BPProtocol.FacebookInfo Read(BPProtocol.FacebookInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.FacebookInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.FBID = reader.ReadString();
				break;
			case 2:
				message.AccessToken = reader.ReadString();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes three ints for moves and skill use, each only when non-zero.
	/// </summary>
	private static void Write(BPProtocol.PlayLogInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlayLogInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlayLogInfo), message.GetType());
		}
		int inMove = message.InMove;
		if (inMove != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(inMove, writer);
		}
		int remainMove = message.RemainMove;
		if (remainMove != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(remainMove, writer);
		}
		int skillUseCount = message.SkillUseCount;
		if (skillUseCount != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(skillUseCount, writer);
		}
	}

	/// <summary>
	/// Fields that never arrive stay as the target instance holds them.
	/// </summary>
	private static BPProtocol.PlayLogInfo Read(BPProtocol.PlayLogInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlayLogInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.InMove = reader.ReadInt32();
				break;
			case 2:
				message.RemainMove = reader.ReadInt32();
				break;
			case 3:
				message.SkillUseCount = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes a UID string, a post type enum, and a single nested RewardInfo framed as field 3.
	/// </summary>
	private static void Write(BPProtocol.PostInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PostInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PostInfo), message.GetType());
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
		BPProtocol.PostType postType = message.PostType;
		if (postType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			WritePostType(postType, writer);
		}
		BPProtocol.RewardInfo reward = message.Reward;
		if (reward != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			// The sub-item token pairs with EndSubItem below; Write(reward) runs between them, and
			// its bytes form the length-prefixed body.
			ProtoBuf.SubItemToken rewardToken = ProtoBuf.ProtoWriter.StartSubItem(reward, writer);
			Write(reward, writer);
			ProtoBuf.ProtoWriter.EndSubItem(rewardToken, writer);
		}
	}

	/// <summary>
	/// Handles the nested reward the same way FriendCachingInfo handles its FriendInfo.
	/// </summary>
	private static BPProtocol.PostInfo Read(BPProtocol.PostInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PostInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.UID = reader.ReadString();
				break;
			case 2:
				message.PostType = ReadPostType(reader);
				break;
			case 3:
				{
					ProtoBuf.SubItemToken rewardToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Merges into any existing Reward, so repeated field 3 entries update one
					// RewardInfo rather than replacing it.
					message.Reward = Read(message.Reward, reader);
					ProtoBuf.ProtoReader.EndSubItem(rewardToken, reader);
				}
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Only the type check runs; no fields are written.
	/// </summary>
	private static void Write(BPProtocol.RankingUserInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RankingUserInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RankingUserInfo), message.GetType());
		}
	}

	/// <summary>
	/// Skips every field, returning the instance with nothing set from the stream.
	/// </summary>
	private static BPProtocol.RankingUserInfo Read(BPProtocol.RankingUserInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RankingUserInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			reader.SkipField();
		}
		return message;
	}

	/// <summary>
	/// Writes the reward type enum, TypeID and Amount; used nested inside PostInfo.
	/// </summary>
	private static void Write(BPProtocol.RewardInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RewardInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RewardInfo), message.GetType());
		}
		BPProtocol.RewardType rewardType = message.RewardType;
		if (rewardType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			WriteRewardType(rewardType, writer);
		}
		int typeID = message.TypeID;
		if (typeID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(typeID, writer);
		}
		int amount = message.Amount;
		if (amount != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(amount, writer);
		}
	}

	/// <summary>
	/// RewardType goes through ReadRewardType; the ints are read directly.
	/// </summary>
	private static BPProtocol.RewardInfo Read(BPProtocol.RewardInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RewardInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.RewardType = ReadRewardType(reader);
				break;
			case 2:
				message.TypeID = reader.ReadInt32();
				break;
			case 3:
				message.Amount = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes four int totals, then three element lists as sub-items: CharacterInfos as 5,
	/// ItemInfos as 6, and DecoInfos as 7. Each list element is framed by its own StartSubItem and
	/// EndSubItem pair.
	/// </summary>
	private static void Write(BPProtocol.RewardResultInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RewardResultInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RewardResultInfo), message.GetType());
		}
		int gold = message.Gold;
		if (gold != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(gold, writer);
		}
		int cash = message.Cash;
		if (cash != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(cash, writer);
		}
		int life = message.Life;
		if (life != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(life, writer);
		}
		int unlimitedLife = message.UnlimitedLife;
		if (unlimitedLife != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(unlimitedLife, writer);
		}
		System.Collections.Generic.List<BPProtocol.CharacterInfo> characterInfos = message.CharacterInfos;
		if (characterInfos != null)
		{
			foreach (BPProtocol.CharacterInfo item in characterInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.Collections.Generic.List<BPProtocol.ItemInfo> itemInfos = message.ItemInfos;
		if (itemInfos != null)
		{
			foreach (BPProtocol.ItemInfo item in itemInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.Collections.Generic.List<BPProtocol.DecoInfo> decoInfos = message.DecoInfos;
		if (decoInfos != null)
		{
			foreach (BPProtocol.DecoInfo item in decoInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Each list case reuses or creates its list and then drains a run of same-numbered headers.
	/// Because lists are appended to, reading twice into one instance doubles the elements.
	/// </summary>
	private static BPProtocol.RewardResultInfo Read(BPProtocol.RewardResultInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RewardResultInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Gold = reader.ReadInt32();
				break;
			case 2:
				message.Cash = reader.ReadInt32();
				break;
			case 3:
				message.Life = reader.ReadInt32();
				break;
			case 4:
				message.UnlimitedLife = reader.ReadInt32();
				break;
			case 5:
				{
					System.Collections.Generic.List<BPProtocol.CharacterInfo> list = message.CharacterInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.CharacterInfo>();
						message.CharacterInfos = list;
					}
					do
					{
						// Each element reads inside its own bounded sub-item, with a new
						// CharacterInfo.
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.CharacterInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 6:
				{
					System.Collections.Generic.List<BPProtocol.ItemInfo> list = message.ItemInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.ItemInfo>();
						message.ItemInfos = list;
					}
					do
					{
						// The same per-element framing is used for items.
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.ItemInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 7:
				{
					System.Collections.Generic.List<BPProtocol.DecoInfo> list = message.DecoInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.DecoInfo>();
						message.DecoInfos = list;
					}
					do
					{
						// The same per-element framing is used for decos.
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.DecoInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes Score as field 1 and UID as field 2; a zero score is omitted.
	/// </summary>
	private static void Write(BPProtocol.ScoreInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.ScoreInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ScoreInfo), message.GetType());
		}
		int score = message.Score;
		if (score != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(score, writer);
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
	}

	/// <summary>
	/// Overwrites Score and UID only when their fields are present.
	/// </summary>
	private static BPProtocol.ScoreInfo Read(BPProtocol.ScoreInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.ScoreInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Score = reader.ReadInt32();
				break;
			case 2:
				message.UID = reader.ReadString();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// The local readValue just holds Value; a Value of 0 and a default LastRefreshTime are both
	/// omitted.
	/// </summary>
	private static void Write(BPProtocol.RefreshableInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RefreshableInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RefreshableInfo), message.GetType());
		}
		int readValue = message.Value;
		if (readValue != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(readValue, writer);
		}
		System.DateTime lastRefreshTime = message.LastRefreshTime;
		if (lastRefreshTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(lastRefreshTime, writer);
		}
	}

	/// <summary>
	/// Restores Value and LastRefreshTime, keeping prior values for absent fields.
	/// </summary>
	private static BPProtocol.RefreshableInfo Read(BPProtocol.RefreshableInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RefreshableInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Value = reader.ReadInt32();
				break;
			case 2:
				message.LastRefreshTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Wraps a single RewardResultInfo as field 1; a null result writes an empty body.
	/// </summary>
	private static void Write(BPProtocol.StageClearRewardInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageClearRewardInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageClearRewardInfo), message.GetType());
		}
		BPProtocol.RewardResultInfo rewardResult = message.RewardResult;
		if (rewardResult != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken rewardResultToken = ProtoBuf.ProtoWriter.StartSubItem(rewardResult, writer);
			Write(rewardResult, writer);
			ProtoBuf.ProtoWriter.EndSubItem(rewardResultToken, writer);
		}
	}

	/// <summary>
	/// Reads the one nested result, merging into any existing RewardResult.
	/// </summary>
	private static BPProtocol.StageClearRewardInfo Read(BPProtocol.StageClearRewardInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.StageClearRewardInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken rewardResultToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// StartSubItem bounds the nested Read so its three list loops stop at the
					// result's end.
					message.RewardResult = Read(message.RewardResult, reader);
					ProtoBuf.ProtoReader.EndSubItem(rewardResultToken, reader);
				}
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes missions as field 1 sub-items and achievements as field 2 sub-items, in list order.
	/// </summary>
	private static void Write(BPProtocol.UserUpdateInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserUpdateInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserUpdateInfo), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.MissionInfo> missionList = message.MissionList;
		if (missionList != null)
		{
			foreach (BPProtocol.MissionInfo item in missionList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.Collections.Generic.List<BPProtocol.AchievementInfo> achivementList = message.AchivementList;
		if (achivementList != null)
		{
			foreach (BPProtocol.AchievementInfo item in achivementList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Builds MissionList and AchivementList, appending to lists already present on the target.
	/// </summary>
	private static BPProtocol.UserUpdateInfo Read(BPProtocol.UserUpdateInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserUpdateInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.MissionInfo> list = message.MissionList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.MissionInfo>();
						message.MissionList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each mission is a new instance read within its own sub-item bounds.
						list.Add(Read((BPProtocol.MissionInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 2:
				{
					System.Collections.Generic.List<BPProtocol.AchievementInfo> list = message.AchivementList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.AchievementInfo>();
						message.AchivementList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// The same framing is used for achievements; a null list on the target is
						// created on the first element only.
						list.Add(Read((BPProtocol.AchievementInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes a single int, Value, as field 1 when it is non-zero.
	/// </summary>
	private static void Write(BPProtocol.VersionCacheInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.VersionCacheInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.VersionCacheInfo), message.GetType());
		}
		int readValue = message.Value;
		if (readValue != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(readValue, writer);
		}
	}

	/// <summary>
	/// Sets Value only if field 1 is present.
	/// </summary>
	private static BPProtocol.VersionCacheInfo Read(BPProtocol.VersionCacheInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.VersionCacheInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Value = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the message type enum and an opaque payload. The payload bytes are written as they
	/// are and are not parsed here; this packet is nested inside RequestPacket and ResultPacket.
	/// </summary>
	private static void Write(BPProtocol.MessagePacket message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.MessagePacket))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.MessagePacket), message.GetType());
		}
		BPProtocol.MessageType messageType = message.MessageType;
		if (messageType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			WriteMessageType(messageType, writer);
		}
		byte[] payload = message.Payload;
		if (payload != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteBytes(payload, writer);
		}
	}

	/// <summary>
	/// Produces the type and a fresh payload array; decoding the payload is left to the caller.
	/// </summary>
	private static BPProtocol.MessagePacket Read(BPProtocol.MessagePacket message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.MessagePacket();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.MessageType = ReadMessageType(reader);
				break;
			case 2:
				message.Payload = ProtoBuf.ProtoReader.AppendBytes(null, reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the play type enum then four ints: stage, score, reward tier and event ID, each
	/// skipped when zero.
	/// </summary>
	private static void Write(BPProtocol.StageClearInfo message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageClearInfo))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageClearInfo), message.GetType());
		}
		BPProtocol.PlayType playType = message.PlayType;
		if (playType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			WritePlayType(playType, writer);
		}
		int stage = message.Stage;
		if (stage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stage, writer);
		}
		int score = message.Score;
		if (score != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(score, writer);
		}
		int receivedRewardTier = message.ReceivedRewardTier;
		if (receivedRewardTier != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(receivedRewardTier, writer);
		}
		int eventID = message.EventID;
		if (eventID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(eventID, writer);
		}
	}

	/// <summary>
	/// Fills StageClearInfo's five fields from whichever arrive, with PlayType going through
	/// ReadPlayType.
	/// </summary>
	private static BPProtocol.StageClearInfo Read(BPProtocol.StageClearInfo message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.StageClearInfo();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.PlayType = ReadPlayType(reader);
				break;
			case 2:
				message.Stage = reader.ReadInt32();
				break;
			case 3:
				message.Score = reader.ReadInt32();
				break;
			case 4:
				message.ReceivedRewardTier = reader.ReadInt32();
				break;
			case 5:
				message.EventID = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the outer request: the nested AuthenticationInfo and MessagePacket as sub-items,
	/// three strings, and the device platform enum. Null sub-messages and strings are simply
	/// omitted.
	/// </summary>
	private static void Write(BPProtocol.RequestPacket message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RequestPacket))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RequestPacket), message.GetType());
		}
		BPProtocol.AuthenticationInfo authInfo = message.AuthInfo;
		if (authInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken authInfoToken = ProtoBuf.ProtoWriter.StartSubItem(authInfo, writer);
			Write(authInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(authInfoToken, writer);
		}
		BPProtocol.MessagePacket requestMessage = message.RequestMessage;
		if (requestMessage != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken requestMessageToken = ProtoBuf.ProtoWriter.StartSubItem(requestMessage, writer);
			Write(requestMessage, writer);
			ProtoBuf.ProtoWriter.EndSubItem(requestMessageToken, writer);
		}
		string deviceID = message.DeviceID;
		if (deviceID != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(deviceID, writer);
		}
		string region = message.Region;
		if (region != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(region, writer);
		}
		string version = message.Version;
		if (version != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(version, writer);
		}
		BPProtocol.DevicePlatformType platform = message.Platform;
		if (platform != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
			WriteDevicePlatformType(platform, writer);
		}
	}

	/// <summary>
	/// Decodes the request, merging into existing AuthInfo and RequestMessage objects when the
	/// target already has them.
	/// </summary>
	private static BPProtocol.RequestPacket Read(BPProtocol.RequestPacket message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RequestPacket();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken authInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The nested read ends where the field 1 length ends, so following fields are
					// read by this outer loop.
					message.AuthInfo = Read(message.AuthInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(authInfoToken, reader);
				}
				break;
			case 2:
				{
					ProtoBuf.SubItemToken requestMessageToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Merges into the existing MessagePacket, but its payload is still replaced
					// because AppendBytes is given null there.
					message.RequestMessage = Read(message.RequestMessage, reader);
					ProtoBuf.ProtoReader.EndSubItem(requestMessageToken, reader);
				}
				break;
			case 3:
				message.DeviceID = reader.ReadString();
				break;
			case 4:
				message.Region = reader.ReadString();
				break;
			case 5:
				message.Version = reader.ReadString();
				break;
			case 6:
				message.Platform = ReadDevicePlatformType(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the error enum, an optional UserUpdateInfo sub-item, and an optional result
	/// MessagePacket sub-item. An error enum of 0 is not sent.
	/// </summary>
	private static void Write(BPProtocol.ResultPacket message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.ResultPacket))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ResultPacket), message.GetType());
		}
		BPProtocol.RequestErrorType errorType = message.ErrorType;
		if (errorType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			WriteRequestErrorType(errorType, writer);
		}
		BPProtocol.UserUpdateInfo updateInfo = message.UpdateInfo;
		if (updateInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken updateInfoToken = ProtoBuf.ProtoWriter.StartSubItem(updateInfo, writer);
			Write(updateInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(updateInfoToken, writer);
		}
		BPProtocol.MessagePacket resultMessage = message.ResultMessage;
		if (resultMessage != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken resultMessageToken = ProtoBuf.ProtoWriter.StartSubItem(resultMessage, writer);
			Write(resultMessage, writer);
			ProtoBuf.ProtoWriter.EndSubItem(resultMessageToken, writer);
		}
	}

	/// <summary>
	/// Reads the reply, merging both nested objects into any already on the target.
	/// </summary>
	private static BPProtocol.ResultPacket Read(BPProtocol.ResultPacket message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.ResultPacket();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.ErrorType = ReadRequestErrorType(reader);
				break;
			case 2:
				{
					ProtoBuf.SubItemToken updateInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Merging means an UpdateInfo that already has lists gains the new missions
					// and achievements appended.
					message.UpdateInfo = Read(message.UpdateInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(updateInfoToken, reader);
				}
				break;
			case 3:
				{
					ProtoBuf.SubItemToken resultMessageToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.ResultMessage = Read(message.ResultMessage, reader);
					ProtoBuf.ProtoReader.EndSubItem(resultMessageToken, reader);
				}
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}
}
