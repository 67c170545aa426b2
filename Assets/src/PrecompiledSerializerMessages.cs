/// <summary>
/// Write and Read for the request and result messages, in the style of the six in
/// PrecompiledSerializerShareAndStageMessages.cs: exact type only, zero values left off the wire,
/// fields merged on read.
/// </summary>
public sealed partial class PrecompiledSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Serializes the body of an AchievementRewardRequest. Any outer field header and length prefix
	/// belong to the caller. GetType is called on message straight away, so message must be
	/// non-null. When AchievementID is 0 the body comes out empty.
	/// </summary>
	private static void Write(BPProtocol.AchievementRewardRequest message, ProtoBuf.ProtoWriter writer)
	{
		// An exact runtime-type comparison rejects every subclass. This writer knows only the
		// declared fields, so a derived type's extra members would otherwise be dropped without
		// notice.
		if (message.GetType() != typeof(BPProtocol.AchievementRewardRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AchievementRewardRequest), message.GetType());
		}
		int achievementID = message.AchievementID;
		if (achievementID != 0)
		{
			// The tag is (field << 3) | wire type, so field 1 as a varint gives 0x08. With
			// AchievementID = 5 the whole body is the two bytes 08 05.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(achievementID, writer);
		}
	}

	/// <summary>
	/// Fills message, or a new instance when message is null, and returns the instance it filled.
	/// Callers must keep the return value rather than rely on their argument. The loop ends when
	/// ReadFieldHeader returns 0, which happens at the end of the enclosing sub-item or of the
	/// stream.
	/// </summary>
	private static BPProtocol.AchievementRewardRequest Read(BPProtocol.AchievementRewardRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			// The instance is created and passed to NoteObject before any field is read. A message
			// supplied by the caller is not passed to NoteObject here.
			message = new BPProtocol.AchievementRewardRequest();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// A repeated field 1 overwrites the earlier value, so the last occurrence on the
				// wire wins.
				message.AchievementID = reader.ReadInt32();
				break;
			default:
				// An unrecognised field number is stepped over using its wire type instead of
				// failing. This lets a sender that writes extra fields still be read by this
				// method.
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes up to two nested messages, NextAchievement as field 1 and RewardResult as field 2.
	/// Each is length-delimited and each is left out when null. The null checks also keep the
	/// nested Write overloads from being handed null, which they cannot accept.
	/// </summary>
	private static void Write(BPProtocol.AchievementRewardResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.AchievementRewardResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AchievementRewardResult), message.GetType());
		}
		BPProtocol.AchievementInfo nextAchievement = message.NextAchievement;
		if (nextAchievement != null)
		{
			// These four calls must stay in this order. The header declares a length-delimited
			// value, and StartSubItem opens the region whose length EndSubItem settles once the
			// inner body is written. Tokens are closed innermost first, so a nested message's own
			// sub-items finish before this one.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken nextAchievementToken = ProtoBuf.ProtoWriter.StartSubItem(nextAchievement, writer);
			// Overload resolution picks the AchievementInfo writer here; this line does not
			// recurse into the current method.
			Write(nextAchievement, writer);
			ProtoBuf.ProtoWriter.EndSubItem(nextAchievementToken, writer);
		}
		BPProtocol.RewardResultInfo rewardResult = message.RewardResult;
		if (rewardResult != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken rewardResultToken = ProtoBuf.ProtoWriter.StartSubItem(rewardResult, writer);
			Write(rewardResult, writer);
			ProtoBuf.ProtoWriter.EndSubItem(rewardResultToken, writer);
		}
	}

	/// <summary>
	/// Reads both nested fields. Each nested message is merged into the object the message already
	/// holds rather than replaced by a fresh one. Other field numbers are skipped.
	/// </summary>
	private static BPProtocol.AchievementRewardResult Read(BPProtocol.AchievementRewardResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.AchievementRewardResult();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					// StartSubItem reads the length prefix and bounds the nested read to that many
					// bytes. EndSubItem then checks that the nested Read stopped exactly at that
					// boundary and returns the reader to the outer message.
					ProtoBuf.SubItemToken nextAchievementToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The current NextAchievement is passed in, so a second field-1 entry merges
					// into the object built from the first. When it is null, the nested Read
					// allocates one.
					message.NextAchievement = Read(message.NextAchievement, reader);
					ProtoBuf.ProtoReader.EndSubItem(nextAchievementToken, reader);
				}
				break;
			case 2:
				{
					ProtoBuf.SubItemToken rewardResultToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Same sub-item bracketing as field 1. RewardResult is merged in place when it
					// already exists.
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
	/// Writes the single enum field adType as a varint under field 1.
	/// </summary>
	private static void Write(BPProtocol.ADRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.ADRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ADRequest), message.GetType());
		}
		BPProtocol.ADType adType = message.adType;
		// The enum is compared with the constant 0, so the ADType member whose underlying value is
		// 0 is never sent. A reader then leaves adType as the constructor set it.
		if (adType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// Encoding the enum is handed to WriteADType. ReadADType in the matching Read must
			// decode exactly what this writes.
			WriteADType(adType, writer);
		}
	}

	/// <summary>
	/// Reads field 1 through ReadADType; everything else is skipped.
	/// </summary>
	private static BPProtocol.ADRequest Read(BPProtocol.ADRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.ADRequest();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// This is the inverse of the WriteADType call in the writer. A repeated field 1
				// keeps the last value.
				message.adType = ReadADType(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes only RewardResult, here as field 1. Field numbers are local to each message: the same
	/// property is field 2 in AchievementRewardResult.
	/// </summary>
	private static void Write(BPProtocol.ADResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.ADResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ADResult), message.GetType());
		}
		BPProtocol.RewardResultInfo rewardResult = message.RewardResult;
		if (rewardResult != null)
		{
			// A nested message always travels length-delimited, hence WireType.String. The header
			// for field 1 is therefore 0x0A.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken rewardResultToken = ProtoBuf.ProtoWriter.StartSubItem(rewardResult, writer);
			Write(rewardResult, writer);
			ProtoBuf.ProtoWriter.EndSubItem(rewardResultToken, writer);
		}
	}

	/// <summary>
	/// Reads field 1 as a nested RewardResultInfo, merging into any existing instance.
	/// </summary>
	private static BPProtocol.ADResult Read(BPProtocol.ADResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.ADResult();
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
					// When RewardResult is already set, the nested Read updates that same object,
					// and the fields it finds on the wire overwrite its values.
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
	/// Same shape as the achievement request, with AttendanceID as field 1. A negative ID is still
	/// written, because only 0 is left off. WriteInt32 sign-extends, so -1 occupies ten varint
	/// bytes after the header.
	/// </summary>
	private static void Write(BPProtocol.AttendanceRewardRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.AttendanceRewardRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AttendanceRewardRequest), message.GetType());
		}
		int attendanceID = message.AttendanceID;
		if (attendanceID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(attendanceID, writer);
		}
	}

	/// <summary>
	/// Reads AttendanceID from field 1 and skips the rest. An absent field leaves the constructor's
	/// value.
	/// </summary>
	private static BPProtocol.AttendanceRewardRequest Read(BPProtocol.AttendanceRewardRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.AttendanceRewardRequest();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// If field 1 appears twice, the later value replaces the earlier one.
				message.AttendanceID = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the nested RewardResult under field 1 when it is present.
	/// </summary>
	private static void Write(BPProtocol.AttendanceRewardResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.AttendanceRewardResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.AttendanceRewardResult), message.GetType());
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
	/// Reads the optional RewardResult sub-message and merges it into any existing one.
	/// </summary>
	private static BPProtocol.AttendanceRewardResult Read(BPProtocol.AttendanceRewardResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.AttendanceRewardResult();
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
					// The existing RewardResult is passed through, so a caller-supplied message
					// keeps that object identity after the read.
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
	/// Writes five optional fields in ascending field order. For example, GachaType with value 2,
	/// StockId 0, IsCoupon true and the other flags false gives the body 08 02 18 01. StockId
	/// contributes nothing, and field 3's header is (3 &lt;&lt; 3) | 0 = 0x18.
	/// </summary>
	private static void Write(BPProtocol.CharacterGachaBuyRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterGachaBuyRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterGachaBuyRequest), message.GetType());
		}
		BPProtocol.CharacterGachaType gachaType = message.GachaType;
		if (gachaType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// This enum is written as its raw int with no helper, unlike ADType. Renumbering
			// CharacterGachaType members therefore changes the bytes on the wire directly.
			ProtoBuf.ProtoWriter.WriteInt32((int)gachaType, writer);
		}
		int stockId = message.StockId;
		if (stockId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stockId, writer);
		}
		bool isCoupon = message.IsCoupon;
		// Booleans are sent only when true, so false and absent read back the same. True is
		// encoded as the single varint byte 1.
		if (isCoupon)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isCoupon, writer);
		}
		bool isDiscount = message.isDiscount;
		if (isDiscount)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isDiscount, writer);
		}
		bool isAD = message.IsAD;
		if (isAD)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isAD, writer);
		}
	}

	/// <summary>
	/// Reads the five fields in any order via the switch. Fields missing from the wire keep the
	/// values the instance already had.
	/// </summary>
	private static BPProtocol.CharacterGachaBuyRequest Read(BPProtocol.CharacterGachaBuyRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterGachaBuyRequest();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// The int is cast straight back to CharacterGachaType with no range check. A
				// number that names no member is stored unchanged.
				message.GachaType = (BPProtocol.CharacterGachaType)reader.ReadInt32();
				break;
			case 2:
				message.StockId = reader.ReadInt32();
				break;
			case 3:
				// Only true ever arrives from the writer, but ReadBoolean accepts any varint and
				// treats nonzero as true.
				message.IsCoupon = reader.ReadBoolean();
				break;
			case 4:
				message.isDiscount = reader.ReadBoolean();
				break;
			case 5:
				message.IsAD = reader.ReadBoolean();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the property named result, a CharacterInfo, as nested field 1. A null result produces
	/// an empty body.
	/// </summary>
	private static void Write(BPProtocol.CharacterGachaBuyResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterGachaBuyResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterGachaBuyResult), message.GetType());
		}
		BPProtocol.CharacterInfo resultValue = message.result;
		if (resultValue != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken resultValueToken = ProtoBuf.ProtoWriter.StartSubItem(resultValue, writer);
			Write(resultValue, writer);
			ProtoBuf.ProtoWriter.EndSubItem(resultValueToken, writer);
		}
	}

	/// <summary>
	/// Reads field 1 into result, merging into whatever CharacterInfo the message already holds.
	/// </summary>
	private static BPProtocol.CharacterGachaBuyResult Read(BPProtocol.CharacterGachaBuyResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterGachaBuyResult();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken resultValueToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Passing message.result lets a field that repeats on the wire combine into
					// one CharacterInfo instead of keeping only the last copy.
					message.result = Read(message.result, reader);
					ProtoBuf.ProtoReader.EndSubItem(resultValueToken, reader);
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
	/// Writes UID as a length-delimited string under field 1. A null UID sends nothing.
	/// </summary>
	private static void Write(BPProtocol.CharacterChangeRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterChangeRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterChangeRequest), message.GetType());
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			// WriteString emits the string's UTF-8 bytes after a varint byte count, which is why
			// the header declares WireType.String.
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
	}

	/// <summary>
	/// Reads UID from field 1. An absent field leaves UID as it was, and a repeated one keeps the
	/// last string.
	/// </summary>
	private static BPProtocol.CharacterChangeRequest Read(BPProtocol.CharacterChangeRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterChangeRequest();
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
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// The type has no serialized fields here, so after the subtype check nothing is written and
	/// the body is zero bytes long.
	/// </summary>
	private static void Write(BPProtocol.CharacterChangeResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterChangeResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterChangeResult), message.GetType());
		}
	}

	/// <summary>
	/// Returns an instance whose state comes only from the constructor or the caller. No field on
	/// the wire is applied to it.
	/// </summary>
	private static BPProtocol.CharacterChangeResult Read(BPProtocol.CharacterChangeResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterChangeResult();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// The loop still has to run. When this type is read as a nested message, every byte up
			// to the sub-item's end must be consumed before EndSubItem, and skipping each field
			// does that.
			reader.SkipField();
		}
		return message;
	}

	/// <summary>
	/// Writes CombineType (raw int), StockId and the repeated MaterialCharacters strings as fields
	/// 1 to 3.
	/// </summary>
	private static void Write(BPProtocol.CharacterCombineRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterCombineRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterCombineRequest), message.GetType());
		}
		BPProtocol.CharacterCombineType combineType = message.CombineType;
		if (combineType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// This enum, like CharacterGachaType, is sent as its numeric value by a direct cast.
			ProtoBuf.ProtoWriter.WriteInt32((int)combineType, writer);
		}
		int stockId = message.StockId;
		if (stockId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stockId, writer);
		}
		// Each element becomes its own field-3 entry with header 0x1A, because strings cannot be
		// packed. Two names give two entries. A null list and an empty list both write nothing, so
		// a reader cannot tell them apart.
		System.Collections.Generic.List<string> materialCharacters = message.MaterialCharacters;
		if (materialCharacters != null)
		{
			foreach (string item in materialCharacters)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
				ProtoBuf.ProtoWriter.WriteString(item, writer);
			}
		}
	}

	/// <summary>
	/// Reads the two scalars and appends every field-3 string to MaterialCharacters.
	/// </summary>
	private static BPProtocol.CharacterCombineRequest Read(BPProtocol.CharacterCombineRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterCombineRequest();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// The cast back from int does no validation, mirroring the writer's cast.
				message.CombineType = (BPProtocol.CharacterCombineType)reader.ReadInt32();
				break;
			case 2:
				message.StockId = reader.ReadInt32();
				break;
			case 3:
				{
					// The list is created only when the first field-3 entry arrives. With none on
					// the wire the property keeps its prior value, which may be null. An existing
					// list is appended to, not cleared: reading two names into a list that already
					// holds three leaves five.
					System.Collections.Generic.List<string> list = message.MaterialCharacters;
					if (list == null)
					{
						list = new System.Collections.Generic.List<string>();
						message.MaterialCharacters = list;
					}
					// The do-while reads the entry whose header was just consumed.
					// TryReadFieldHeader then consumes the next header only if it is field 3
					// again. Adjacent runs are drained here, and entries separated by other fields
					// come back through the switch into the same list.
					do
					{
						list.Add(reader.ReadString());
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
	/// Writes result, a CharacterInfo, as nested field 1, the same layout as
	/// CharacterGachaBuyResult.
	/// </summary>
	private static void Write(BPProtocol.CharacterCombineResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.CharacterCombineResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.CharacterCombineResult), message.GetType());
		}
		BPProtocol.CharacterInfo resultValue = message.result;
		if (resultValue != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken resultValueToken = ProtoBuf.ProtoWriter.StartSubItem(resultValue, writer);
			Write(resultValue, writer);
			ProtoBuf.ProtoWriter.EndSubItem(resultValueToken, writer);
		}
	}

	/// <summary>
	/// Reads field 1 into result by merging, and skips anything else.
	/// </summary>
	private static BPProtocol.CharacterCombineResult Read(BPProtocol.CharacterCombineResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.CharacterCombineResult();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken resultValueToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// A CharacterInfo already present on message is updated in place rather than
					// replaced.
					message.result = Read(message.result, reader);
					ProtoBuf.ProtoReader.EndSubItem(resultValueToken, reader);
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
	/// Writes two flags, isCash as field 1 and isAD as field 2, each only when true. With both
	/// false the body is empty.
	/// </summary>
	private static void Write(BPProtocol.DailyRewardClaimRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DailyRewardClaimRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DailyRewardClaimRequest), message.GetType());
		}
		bool isCash = message.isCash;
		if (isCash)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isCash, writer);
		}
		bool isAD = message.isAD;
		if (isAD)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isAD, writer);
		}
	}

	/// <summary>
	/// Reads both flags. Neither is reset first, so a caller-supplied message with isCash already
	/// true stays true if field 1 is absent.
	/// </summary>
	private static BPProtocol.DailyRewardClaimRequest Read(BPProtocol.DailyRewardClaimRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DailyRewardClaimRequest();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.isCash = reader.ReadBoolean();
				break;
			case 2:
				message.isAD = reader.ReadBoolean();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes ResultRewardInfo (a RewardInfo) as field 1 and RewardResult (a RewardResultInfo) as
	/// field 2. The two are different types with separate Write overloads, and either may be
	/// absent.
	/// </summary>
	private static void Write(BPProtocol.DailyRewardClaimResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DailyRewardClaimResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DailyRewardClaimResult), message.GetType());
		}
		BPProtocol.RewardInfo resultRewardInfo = message.ResultRewardInfo;
		if (resultRewardInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken resultRewardInfoToken = ProtoBuf.ProtoWriter.StartSubItem(resultRewardInfo, writer);
			Write(resultRewardInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(resultRewardInfoToken, writer);
		}
		BPProtocol.RewardResultInfo rewardResult = message.RewardResult;
		if (rewardResult != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken rewardResultToken = ProtoBuf.ProtoWriter.StartSubItem(rewardResult, writer);
			Write(rewardResult, writer);
			ProtoBuf.ProtoWriter.EndSubItem(rewardResultToken, writer);
		}
	}

	/// <summary>
	/// Reads the two nested messages by merging, and skips other fields.
	/// </summary>
	private static BPProtocol.DailyRewardClaimResult Read(BPProtocol.DailyRewardClaimResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DailyRewardClaimResult();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken resultRewardInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// Overload resolution on the argument type selects the RewardInfo reader here
					// and the RewardResultInfo reader for field 2.
					message.ResultRewardInfo = Read(message.ResultRewardInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(resultRewardInfoToken, reader);
				}
				break;
			case 2:
				{
					ProtoBuf.SubItemToken rewardResultToken = ProtoBuf.ProtoReader.StartSubItem(reader);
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
	/// No fields are serialized. The message body is empty and only the subtype check runs.
	/// </summary>
	private static void Write(BPProtocol.DailyRewardRefreshRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DailyRewardRefreshRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DailyRewardRefreshRequest), message.GetType());
		}
	}

	/// <summary>
	/// Skips every field and returns the instance unchanged apart from creation.
	/// </summary>
	private static BPProtocol.DailyRewardRefreshRequest Read(BPProtocol.DailyRewardRefreshRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DailyRewardRefreshRequest();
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
	/// Writes RoulletteList as repeated nested RewardInfo under field 1, then ExpireTime under
	/// field 2.
	/// </summary>
	private static void Write(BPProtocol.DailyRewardRefreshResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DailyRewardRefreshResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DailyRewardRefreshResult), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.RewardInfo> roulletteList = message.RoulletteList;
		if (roulletteList != null)
		{
			foreach (BPProtocol.RewardInfo item in roulletteList)
			{
				// Each list element gets its own header and its own length-prefixed sub-item, so
				// element boundaries survive on the wire. Elements are written in list order, and
				// the reader appends them in that same order.
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.DateTime expireTime = message.ExpireTime;
		// default(DateTime) is the zero-tick value. Exactly that value is treated as unset and
		// omitted, so the reader then keeps the constructor's ExpireTime.
		if (expireTime != default(System.DateTime))
		{
			// WriteDateTimeWithKind emits the time as a small nested length-delimited structure,
			// which is why this header uses WireType.String and not Variant.
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(expireTime, writer);
		}
	}

	/// <summary>
	/// Appends RewardInfo elements from field 1 and reads ExpireTime from field 2.
	/// </summary>
	private static BPProtocol.DailyRewardRefreshResult Read(BPProtocol.DailyRewardRefreshResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DailyRewardRefreshResult();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.RewardInfo> list = message.RoulletteList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.RewardInfo>();
						message.RoulletteList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each element is read from null, so every wire entry becomes a separate
						// RewardInfo. Elements are never merged into existing ones, unlike single
						// nested fields.
						list.Add(Read((BPProtocol.RewardInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 2:
				// This reads back the structure written by WriteDateTimeWithKind. A later field 2
				// replaces an earlier one.
				message.ExpireTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes DecoID as field 1 when it is nonzero.
	/// </summary>
	private static void Write(BPProtocol.DecoBuyRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DecoBuyRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DecoBuyRequest), message.GetType());
		}
		int decoID = message.DecoID;
		if (decoID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(decoID, writer);
		}
	}

	/// <summary>
	/// Reads DecoID from field 1 and skips unknown fields.
	/// </summary>
	private static BPProtocol.DecoBuyRequest Read(BPProtocol.DecoBuyRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DecoBuyRequest();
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
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// No serialized fields, so the body is empty.
	/// </summary>
	private static void Write(BPProtocol.DecoBuyResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DecoBuyResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DecoBuyResult), message.GetType());
		}
	}

	/// <summary>
	/// Consumes and discards any fields present, then returns the instance.
	/// </summary>
	private static BPProtocol.DecoBuyResult Read(BPProtocol.DecoBuyResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DecoBuyResult();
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
	/// Writes decoList, the property with a lower-case name, as repeated nested DecoInfo under
	/// field 1. A null list sends nothing.
	/// </summary>
	private static void Write(BPProtocol.DecoEquipRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DecoEquipRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DecoEquipRequest), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.DecoInfo> decoList = message.decoList;
		if (decoList != null)
		{
			foreach (BPProtocol.DecoInfo item in decoList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Appends each field-1 entry to decoList as a newly created DecoInfo.
	/// </summary>
	private static BPProtocol.DecoEquipRequest Read(BPProtocol.DecoEquipRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DecoEquipRequest();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					// decoList is created on first use and reused after that, so entries from a
					// caller-supplied message come before those read from the wire.
					System.Collections.Generic.List<BPProtocol.DecoInfo> list = message.decoList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.DecoInfo>();
						message.decoList = list;
					}
					do
					{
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
	/// Empty body: the subtype check is the only work done.
	/// </summary>
	private static void Write(BPProtocol.DecoEquipResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.DecoEquipResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.DecoEquipResult), message.GetType());
		}
	}

	/// <summary>
	/// Every incoming field is skipped, leaving the instance untouched.
	/// </summary>
	private static BPProtocol.DecoEquipResult Read(BPProtocol.DecoEquipResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.DecoEquipResult();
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
	/// Nothing from the instance reaches the writer, so every IAPValidationRequest serializes to
	/// the same empty body.
	/// </summary>
	private static void Write(BPProtocol.IAPValidationRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.IAPValidationRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.IAPValidationRequest), message.GetType());
		}
	}

	/// <summary>
	/// Reads past any fields without storing them, so a peer sending data for this type has it
	/// dropped.
	/// </summary>
	private static BPProtocol.IAPValidationRequest Read(BPProtocol.IAPValidationRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.IAPValidationRequest();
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
	/// No fields are written. The result message is identified only by its type.
	/// </summary>
	private static void Write(BPProtocol.IAPValidationResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.IAPValidationResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.IAPValidationResult), message.GetType());
		}
	}

	/// <summary>
	/// Skips all fields. The result carries only what the constructor or caller gave it.
	/// </summary>
	private static BPProtocol.IAPValidationResult Read(BPProtocol.IAPValidationResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.IAPValidationResult();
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
	/// Empty body, as the request carries no serialized fields.
	/// </summary>
	private static void Write(BPProtocol.MissionInfoRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.MissionInfoRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.MissionInfoRequest), message.GetType());
		}
	}

	/// <summary>
	/// Skips whatever fields arrive and returns the instance.
	/// </summary>
	private static BPProtocol.MissionInfoRequest Read(BPProtocol.MissionInfoRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.MissionInfoRequest();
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
	/// Writes MissionInfoList as repeated nested MissionInfo (field 1) and MissionExpireTime (field
	/// 2). This mirrors the layout of DailyRewardRefreshResult.
	/// </summary>
	private static void Write(BPProtocol.MissionInfoResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.MissionInfoResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.MissionInfoResult), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.MissionInfo> missionInfoList = message.MissionInfoList;
		if (missionInfoList != null)
		{
			foreach (BPProtocol.MissionInfo item in missionInfoList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.DateTime missionExpireTime = message.MissionExpireTime;
		// A zero-tick MissionExpireTime is left off. On read it is indistinguishable from a
		// message that never set it.
		if (missionExpireTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(missionExpireTime, writer);
		}
	}

	/// <summary>
	/// Appends MissionInfo entries and reads the expiry time. Field order on the wire does not
	/// matter because of the switch.
	/// </summary>
	private static BPProtocol.MissionInfoResult Read(BPProtocol.MissionInfoResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.MissionInfoResult();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.MissionInfo> list = message.MissionInfoList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.MissionInfo>();
						message.MissionInfoList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each entry is read from null into a new MissionInfo before it is added.
						list.Add(Read((BPProtocol.MissionInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 2:
				// Uses the same DateTime reader as the other expiry fields, paired with
				// WriteDateTimeWithKind.
				message.MissionExpireTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes MissionID as field 1 unless it is 0.
	/// </summary>
	private static void Write(BPProtocol.MissionRewardRequest message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.MissionRewardRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.MissionRewardRequest), message.GetType());
		}
		int missionID = message.MissionID;
		if (missionID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(missionID, writer);
		}
	}

	/// <summary>
	/// Reads MissionID from field 1 and skips everything else.
	/// </summary>
	private static BPProtocol.MissionRewardRequest Read(BPProtocol.MissionRewardRequest message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.MissionRewardRequest();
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
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the optional RewardResult as nested field 1.
	/// </summary>
	private static void Write(BPProtocol.MissionRewardResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.MissionRewardResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.MissionRewardResult), message.GetType());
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
	/// Reads RewardResult by merging into any existing instance.
	/// </summary>
	private static BPProtocol.MissionRewardResult Read(BPProtocol.MissionRewardResult message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.MissionRewardResult();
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
	/// Writes PlatformInfo as nested field 1 and IsOverwrite as field 2 when true. Both absent
	/// gives an empty body.
	/// </summary>
	private static void Write(BPProtocol.PlatformJoinRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformJoinRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformJoinRequestMessage), message.GetType());
		}
		BPProtocol.PlatformInfo platformInfo = message.PlatformInfo;
		if (platformInfo != null)
		{
			// The null check above also protects the nested Write, which calls GetType on its
			// argument.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoWriter.StartSubItem(platformInfo, writer);
			Write(platformInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(platformInfoToken, writer);
		}
		bool isOverwrite = message.IsOverwrite;
		if (isOverwrite)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isOverwrite, writer);
		}
	}

	/// <summary>
	/// Reads the nested PlatformInfo, merging into any existing one, and the IsOverwrite flag.
	/// </summary>
	private static BPProtocol.PlatformJoinRequestMessage Read(BPProtocol.PlatformJoinRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformJoinRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.PlatformInfo = Read(message.PlatformInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(platformInfoToken, reader);
				}
				break;
			case 2:
				// Only true is ever written, so a missing field 2 leaves IsOverwrite as it already
				// was.
				message.IsOverwrite = reader.ReadBoolean();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// No fields: the body is empty after the subtype check.
	/// </summary>
	private static void Write(BPProtocol.PlatformJoinResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformJoinResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformJoinResultMessage), message.GetType());
		}
	}

	/// <summary>
	/// Drains and ignores every field.
	/// </summary>
	private static BPProtocol.PlatformJoinResultMessage Read(BPProtocol.PlatformJoinResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformJoinResultMessage();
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
	/// Writes PlatformInfo as field 1 and FriendList strings as repeated field 2. Here PlatformInfo
	/// comes first, while in PlatformSendLifeRequestMessage the same two properties use swapped
	/// numbers.
	/// </summary>
	private static void Write(BPProtocol.PlatformFriendInfoRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformFriendInfoRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformFriendInfoRequestMessage), message.GetType());
		}
		BPProtocol.PlatformInfo platformInfo = message.PlatformInfo;
		if (platformInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoWriter.StartSubItem(platformInfo, writer);
			Write(platformInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(platformInfoToken, writer);
		}
		System.Collections.Generic.List<string> friendList = message.FriendList;
		if (friendList != null)
		{
			foreach (string item in friendList)
			{
				// Every friend string gets its own header 0x12 ((2 << 3) | 2). An empty FriendList
				// therefore writes nothing.
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				ProtoBuf.ProtoWriter.WriteString(item, writer);
			}
		}
	}

	/// <summary>
	/// Reads PlatformInfo by merging and appends each field-2 string to FriendList.
	/// </summary>
	private static BPProtocol.PlatformFriendInfoRequestMessage Read(BPProtocol.PlatformFriendInfoRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformFriendInfoRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.PlatformInfo = Read(message.PlatformInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(platformInfoToken, reader);
				}
				break;
			case 2:
				{
					// FriendList is created only when a field-2 entry is present. An existing list
					// keeps its entries and gains the new ones.
					System.Collections.Generic.List<string> list = message.FriendList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<string>();
						message.FriendList = list;
					}
					do
					{
						list.Add(reader.ReadString());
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
	/// Writes FriendInfos as repeated nested FriendInfo under field 1.
	/// </summary>
	private static void Write(BPProtocol.PlatformFriendInfoResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformFriendInfoResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformFriendInfoResultMessage), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.FriendInfo> friendInfos = message.FriendInfos;
		if (friendInfos != null)
		{
			foreach (BPProtocol.FriendInfo item in friendInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Appends each field-1 entry as a new FriendInfo. Non-adjacent runs still land in the same
	/// list.
	/// </summary>
	private static BPProtocol.PlatformFriendInfoResultMessage Read(BPProtocol.PlatformFriendInfoResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformFriendInfoResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.FriendInfo> list = message.FriendInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.FriendInfo>();
						message.FriendInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Reading from null guarantees a distinct FriendInfo per entry.
						list.Add(Read((BPProtocol.FriendInfo)null, reader));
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
	/// Writes only PlatformInfo, as nested field 1.
	/// </summary>
	private static void Write(BPProtocol.PlatformLoadAccountRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformLoadAccountRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformLoadAccountRequestMessage), message.GetType());
		}
		BPProtocol.PlatformInfo platformInfo = message.PlatformInfo;
		if (platformInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoWriter.StartSubItem(platformInfo, writer);
			Write(platformInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(platformInfoToken, writer);
		}
	}

	/// <summary>
	/// Reads PlatformInfo into the existing object when one is set.
	/// </summary>
	private static BPProtocol.PlatformLoadAccountRequestMessage Read(BPProtocol.PlatformLoadAccountRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformLoadAccountRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.PlatformInfo = Read(message.PlatformInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(platformInfoToken, reader);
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
	/// Writes ID (field 1) and Password (field 2) as strings, each omitted when null.
	/// </summary>
	private static void Write(BPProtocol.PlatformLoadAccountResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformLoadAccountResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformLoadAccountResultMessage), message.GetType());
		}
		string id = message.ID;
		if (id != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(id, writer);
		}
		string password = message.Password;
		if (password != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(password, writer);
		}
	}

	/// <summary>
	/// Reads ID and Password. A field absent from the wire leaves the property unchanged.
	/// </summary>
	private static BPProtocol.PlatformLoadAccountResultMessage Read(BPProtocol.PlatformLoadAccountResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformLoadAccountResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.ID = reader.ReadString();
				break;
			case 2:
				message.Password = reader.ReadString();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes FriendList as repeated strings under field 1 and PlatformInfo as nested field 2.
	/// These numbers are the reverse of PlatformFriendInfoRequestMessage, so each reader must use
	/// its own type's mapping.
	/// </summary>
	private static void Write(BPProtocol.PlatformSendLifeRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformSendLifeRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformSendLifeRequestMessage), message.GetType());
		}
		System.Collections.Generic.List<string> friendList = message.FriendList;
		if (friendList != null)
		{
			foreach (string item in friendList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.ProtoWriter.WriteString(item, writer);
			}
		}
		BPProtocol.PlatformInfo platformInfo = message.PlatformInfo;
		if (platformInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoWriter.StartSubItem(platformInfo, writer);
			Write(platformInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(platformInfoToken, writer);
		}
	}

	/// <summary>
	/// Appends field-1 strings to FriendList and merges field 2 into PlatformInfo.
	/// </summary>
	private static BPProtocol.PlatformSendLifeRequestMessage Read(BPProtocol.PlatformSendLifeRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformSendLifeRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<string> list = message.FriendList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<string>();
						message.FriendList = list;
					}
					// Consecutive field-1 entries are drained here through TryReadFieldHeader.
					// Otherwise each entry would go back through the outer switch, with the same
					// result but one header read per loop.
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 2:
				{
					ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.PlatformInfo = Read(message.PlatformInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(platformInfoToken, reader);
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
	/// No serialized fields, so nothing follows the subtype check.
	/// </summary>
	private static void Write(BPProtocol.PlatformSendLifeResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PlatformSendLifeResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PlatformSendLifeResultMessage), message.GetType());
		}
	}

	/// <summary>
	/// Skips all fields and returns the instance.
	/// </summary>
	private static BPProtocol.PlatformSendLifeResultMessage Read(BPProtocol.PlatformSendLifeResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PlatformSendLifeResultMessage();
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
	/// Empty request body.
	/// </summary>
	private static void Write(BPProtocol.PostDataRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PostDataRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PostDataRequestMessage), message.GetType());
		}
	}

	/// <summary>
	/// Skips any fields sent and returns the instance.
	/// </summary>
	private static BPProtocol.PostDataRequestMessage Read(BPProtocol.PostDataRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PostDataRequestMessage();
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
	/// Writes PostList as repeated nested PostInfo under field 1.
	/// </summary>
	private static void Write(BPProtocol.PostDataResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PostDataResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PostDataResultMessage), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.PostInfo> postList = message.PostList;
		if (postList != null)
		{
			foreach (BPProtocol.PostInfo item in postList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Appends a new PostInfo to PostList for each field-1 entry.
	/// </summary>
	private static BPProtocol.PostDataResultMessage Read(BPProtocol.PostDataResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PostDataResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.PostInfo> list = message.PostList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.PostInfo>();
						message.PostList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each entry is decoded within its own length-bounded sub-item, so a
						// malformed element cannot read into its neighbour without EndSubItem
						// detecting the overrun.
						list.Add(Read((BPProtocol.PostInfo)null, reader));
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
	/// Writes PostList here as plain strings under field 1, not as PostInfo messages. Same property
	/// name, different element type from PostDataResultMessage.
	/// </summary>
	private static void Write(BPProtocol.PostReceiveRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PostReceiveRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PostReceiveRequestMessage), message.GetType());
		}
		System.Collections.Generic.List<string> postList = message.PostList;
		if (postList != null)
		{
			foreach (string item in postList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.ProtoWriter.WriteString(item, writer);
			}
		}
	}

	/// <summary>
	/// Appends each field-1 string to PostList, creating the list on first use.
	/// </summary>
	private static BPProtocol.PostReceiveRequestMessage Read(BPProtocol.PostReceiveRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PostReceiveRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<string> list = message.PostList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<string>();
						message.PostList = list;
					}
					do
					{
						list.Add(reader.ReadString());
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
	/// Writes the optional RewardResult as nested field 1.
	/// </summary>
	private static void Write(BPProtocol.PostReceiveResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.PostReceiveResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.PostReceiveResultMessage), message.GetType());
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
	/// Merges field 1 into RewardResult, or creates it.
	/// </summary>
	private static BPProtocol.PostReceiveResultMessage Read(BPProtocol.PostReceiveResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.PostReceiveResultMessage();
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
	/// Writes Stage as field 1 when nonzero. Stage 0 and an unset Stage look the same to a reader.
	/// </summary>
	private static void Write(BPProtocol.RankingGlobalRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RankingGlobalRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RankingGlobalRequestMessage), message.GetType());
		}
		int stage = message.Stage;
		if (stage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stage, writer);
		}
	}

	/// <summary>
	/// Reads Stage from field 1; the last occurrence wins.
	/// </summary>
	private static BPProtocol.RankingGlobalRequestMessage Read(BPProtocol.RankingGlobalRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RankingGlobalRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Stage = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes ScoreInfos as repeated nested ScoreInfo (field 1) and userRanking as a 64-bit varint
	/// (field 2).
	/// </summary>
	private static void Write(BPProtocol.RankingGlobalResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RankingGlobalResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RankingGlobalResultMessage), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.ScoreInfo> scoreInfos = message.ScoreInfos;
		if (scoreInfos != null)
		{
			foreach (BPProtocol.ScoreInfo item in scoreInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		long userRanking = message.userRanking;
		if (userRanking != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			// WriteInt64 uses a plain varint, so 300 takes two bytes (AC 02) and any negative
			// value takes ten.
			ProtoBuf.ProtoWriter.WriteInt64(userRanking, writer);
		}
	}

	/// <summary>
	/// Appends ScoreInfo entries and reads userRanking. An absent field 2 leaves the previous
	/// ranking.
	/// </summary>
	private static BPProtocol.RankingGlobalResultMessage Read(BPProtocol.RankingGlobalResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RankingGlobalResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.ScoreInfo> list = message.ScoreInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.ScoreInfo>();
						message.ScoreInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.ScoreInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 2:
				// ReadInt64 matches the WriteInt64 above. Reading it as a 32-bit value would fail
				// on rankings beyond the int range.
				message.userRanking = reader.ReadInt64();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes Stage (field 1) and the repeated FriendList strings (field 2).
	/// </summary>
	private static void Write(BPProtocol.RankingFriendsRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RankingFriendsRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RankingFriendsRequestMessage), message.GetType());
		}
		int stage = message.Stage;
		if (stage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stage, writer);
		}
		System.Collections.Generic.List<string> friendList = message.FriendList;
		if (friendList != null)
		{
			foreach (string item in friendList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
				ProtoBuf.ProtoWriter.WriteString(item, writer);
			}
		}
	}

	/// <summary>
	/// Reads Stage and appends friend strings to FriendList.
	/// </summary>
	private static BPProtocol.RankingFriendsRequestMessage Read(BPProtocol.RankingFriendsRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RankingFriendsRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Stage = reader.ReadInt32();
				break;
			case 2:
				{
					System.Collections.Generic.List<string> list = message.FriendList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<string>();
						message.FriendList = list;
					}
					do
					{
						list.Add(reader.ReadString());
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
	/// Writes ScoreInfos as repeated nested ScoreInfo under field 1. Unlike the global ranking
	/// result, no user ranking follows.
	/// </summary>
	private static void Write(BPProtocol.RankingFriendsResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RankingFriendsResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RankingFriendsResultMessage), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.ScoreInfo> scoreInfos = message.ScoreInfos;
		if (scoreInfos != null)
		{
			foreach (BPProtocol.ScoreInfo item in scoreInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Appends a new ScoreInfo for each field-1 entry. Any field-2 ranking on the wire is skipped
	/// here.
	/// </summary>
	private static BPProtocol.RankingFriendsResultMessage Read(BPProtocol.RankingFriendsResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RankingFriendsResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.ScoreInfo> list = message.ScoreInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.ScoreInfo>();
						message.ScoreInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.ScoreInfo)null, reader));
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
	/// Empty body: no fields are serialized for this request.
	/// </summary>
	private static void Write(BPProtocol.RankingMapRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RankingMapRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RankingMapRequestMessage), message.GetType());
		}
	}

	/// <summary>
	/// Drains any fields without applying them.
	/// </summary>
	private static BPProtocol.RankingMapRequestMessage Read(BPProtocol.RankingMapRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RankingMapRequestMessage();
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
	/// Writes RankingUserInfoList as repeated nested RankingUserInfo under field 1.
	/// </summary>
	private static void Write(BPProtocol.RankingMapResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.RankingMapResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.RankingMapResultMessage), message.GetType());
		}
		System.Collections.Generic.List<BPProtocol.RankingUserInfo> rankingUserInfoList = message.RankingUserInfoList;
		if (rankingUserInfoList != null)
		{
			foreach (BPProtocol.RankingUserInfo item in rankingUserInfoList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
	}

	/// <summary>
	/// Appends a new RankingUserInfo to RankingUserInfoList for each field-1 entry.
	/// </summary>
	private static BPProtocol.RankingMapResultMessage Read(BPProtocol.RankingMapResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.RankingMapResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				{
					System.Collections.Generic.List<BPProtocol.RankingUserInfo> list = message.RankingUserInfoList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.RankingUserInfo>();
						message.RankingUserInfoList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.RankingUserInfo)null, reader));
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
	/// Writes PlayType through its helper (field 1), then Stage (field 2) and EventID (field 3).
	/// Each is omitted when 0.
	/// </summary>
	private static void Write(BPProtocol.StageContinueRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageContinueRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageContinueRequestMessage), message.GetType());
		}
		BPProtocol.PlayType playType = message.PlayType;
		if (playType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// WritePlayType encodes the enum, and ReadPlayType in the Read below must stay its
			// inverse.
			WritePlayType(playType, writer);
		}
		int stage = message.Stage;
		if (stage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stage, writer);
		}
		int eventID = message.EventID;
		if (eventID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(eventID, writer);
		}
	}

	/// <summary>
	/// Reads the three fields in whatever order they arrive.
	/// </summary>
	private static BPProtocol.StageContinueRequestMessage Read(BPProtocol.StageContinueRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.StageContinueRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				// Decodes PlayType with the helper paired to WritePlayType. Stage and EventID
				// below are plain int32 varints.
				message.PlayType = ReadPlayType(reader);
				break;
			case 2:
				message.Stage = reader.ReadInt32();
				break;
			case 3:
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
	/// No fields; the body stays empty.
	/// </summary>
	private static void Write(BPProtocol.StageContinueResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageContinueResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageContinueResultMessage), message.GetType());
		}
	}

	/// <summary>
	/// Skips every field, consuming a nested body fully so the caller's EndSubItem lines up.
	/// </summary>
	private static BPProtocol.StageContinueResultMessage Read(BPProtocol.StageContinueResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.StageContinueResultMessage();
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
	/// Writes StockId as field 1 unless it is 0.
	/// </summary>
	private static void Write(BPProtocol.StoreStockBuyRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StoreStockBuyRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StoreStockBuyRequestMessage), message.GetType());
		}
		int stockId = message.StockId;
		if (stockId != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stockId, writer);
		}
	}

	/// <summary>
	/// Reads StockId from field 1; other fields are skipped.
	/// </summary>
	private static BPProtocol.StoreStockBuyRequestMessage Read(BPProtocol.StoreStockBuyRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.StoreStockBuyRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.StockId = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes the optional RewardResult as nested field 1.
	/// </summary>
	private static void Write(BPProtocol.StoreStockBuyResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StoreStockBuyResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StoreStockBuyResultMessage), message.GetType());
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
	/// Merges field 1 into RewardResult, creating it if absent.
	/// </summary>
	private static BPProtocol.StoreStockBuyResultMessage Read(BPProtocol.StoreStockBuyResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.StoreStockBuyResultMessage();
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
	/// Writes six optional strings as fields 1 to 6 and Platform through WriteDevicePlatformType as
	/// field 7. Null strings and a zero-valued Platform are left off.
	/// </summary>
	private static void Write(BPProtocol.UserJoinRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserJoinRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserJoinRequestMessage), message.GetType());
		}
		string id = message.Id;
		if (id != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(id, writer);
		}
		string password = message.Password;
		if (password != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(password, writer);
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
		string trackingLink = message.TrackingLink;
		if (trackingLink != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(trackingLink, writer);
		}
		BPProtocol.DevicePlatformType platform = message.Platform;
		// The DevicePlatformType member with value 0 is never sent. A reader keeps the
		// constructor's Platform in that case.
		if (platform != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			WriteDevicePlatformType(platform, writer);
		}
	}

	/// <summary>
	/// Reads the seven fields. Strings take the last occurrence, and Platform is decoded by
	/// ReadDevicePlatformType.
	/// </summary>
	private static BPProtocol.UserJoinRequestMessage Read(BPProtocol.UserJoinRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserJoinRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Id = reader.ReadString();
				break;
			case 2:
				message.Password = reader.ReadString();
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
				message.TrackingLink = reader.ReadString();
				break;
			case 7:
				// Must mirror WriteDevicePlatformType in the writer. The login request uses the
				// same pair for its field 7.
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
	/// No serialized fields; the body is empty.
	/// </summary>
	private static void Write(BPProtocol.UserJoinResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserJoinResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserJoinResultMessage), message.GetType());
		}
	}

	/// <summary>
	/// Skips all fields and returns the instance.
	/// </summary>
	private static BPProtocol.UserJoinResultMessage Read(BPProtocol.UserJoinResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserJoinResultMessage();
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
	/// Fields 1 to 5 match the join request's string layout. Field 6 here is the repeated ItemUse
	/// messages, and field 7 again carries DevicePlatformType. Field 8 adds a nested PlatformInfo.
	/// </summary>
	private static void Write(BPProtocol.UserLoginRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserLoginRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserLoginRequestMessage), message.GetType());
		}
		string id = message.ID;
		if (id != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(id, writer);
		}
		string password = message.Password;
		if (password != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(password, writer);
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
		// Each ItemInfo in ItemUse is written as its own length-delimited field-6 entry. A null
		// list writes none.
		System.Collections.Generic.List<BPProtocol.ItemInfo> itemUse = message.ItemUse;
		if (itemUse != null)
		{
			foreach (BPProtocol.ItemInfo item in itemUse)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		BPProtocol.DevicePlatformType platform = message.Platform;
		if (platform != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			WriteDevicePlatformType(platform, writer);
		}
		// The nested PlatformInfo is last on the wire, but the reader accepts it at any position.
		BPProtocol.PlatformInfo platformInfo = message.PlatformInfo;
		if (platformInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoWriter.StartSubItem(platformInfo, writer);
			Write(platformInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(platformInfoToken, writer);
		}
	}

	/// <summary>
	/// Reads the eight fields. ItemUse entries are appended to any existing list and PlatformInfo
	/// is merged into any existing instance.
	/// </summary>
	private static BPProtocol.UserLoginRequestMessage Read(BPProtocol.UserLoginRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserLoginRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.ID = reader.ReadString();
				break;
			case 2:
				message.Password = reader.ReadString();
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
				{
					System.Collections.Generic.List<BPProtocol.ItemInfo> list = message.ItemUse;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.ItemInfo>();
						message.ItemUse = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Every ItemUse entry starts from null, so existing ItemInfo objects are
						// never modified, only added to.
						list.Add(Read((BPProtocol.ItemInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 7:
				message.Platform = ReadDevicePlatformType(reader);
				break;
			case 8:
				{
					ProtoBuf.SubItemToken platformInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.PlatformInfo = Read(message.PlatformInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(platformInfoToken, reader);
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
	/// Writes up to 35 fields in ascending order. Fields 1 to 15 fit a one-byte tag, for example
	/// (15 &lt;&lt; 3) | 2 = 0x7A. From field 16 on the tag needs two bytes: (16 &lt;&lt; 3) | 2 =
	/// 130 becomes 82 01. Each field follows the same omit-when-default rule.
	/// </summary>
	private static void Write(BPProtocol.UserLoginResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserLoginResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserLoginResultMessage), message.GetType());
		}
		BPProtocol.PlatformType platform = message.Platform;
		if (platform != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// PlatformType is a different enum from the DevicePlatformType in the requests and has
			// its own WritePlatformType/ReadPlatformType pair.
			WritePlatformType(platform, writer);
		}
		string uid = message.UID;
		if (uid != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(uid, writer);
		}
		string sessionKey = message.SessionKey;
		if (sessionKey != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(sessionKey, writer);
		}
		// StageClearInfos becomes repeated field 4, one length-delimited StageClearInfo per
		// element.
		System.Collections.Generic.List<BPProtocol.StageClearInfo> stageClearInfos = message.StageClearInfos;
		if (stageClearInfos != null)
		{
			foreach (BPProtocol.StageClearInfo item in stageClearInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		int lastClearStage = message.LastClearStage;
		if (lastClearStage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(lastClearStage, writer);
		}
		// LifeSendInfo is a single nested message. On read it merges, unlike list elements, which
		// are always new.
		BPProtocol.LifeSendInfo lifeSendInfo = message.LifeSendInfo;
		if (lifeSendInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken lifeSendInfoToken = ProtoBuf.ProtoWriter.StartSubItem(lifeSendInfo, writer);
			Write(lifeSendInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(lifeSendInfoToken, writer);
		}
		System.Collections.Generic.List<BPProtocol.DecoInfo> decoList = message.DecoList;
		if (decoList != null)
		{
			foreach (BPProtocol.DecoInfo item in decoList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		// Five DateTime fields (8, 9, 11, 12, 17) plus 27 and 29 each use WriteDateTimeWithKind.
		// Each is left off only when it equals the zero-tick default.
		System.DateTime unlimitedLife = message.UnlimitedLife;
		if (unlimitedLife != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(unlimitedLife, writer);
		}
		System.DateTime shareLastCheck = message.ShareLastCheck;
		if (shareLastCheck != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(shareLastCheck, writer);
		}
		int shareCount = message.ShareCount;
		if (shareCount != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(shareCount, writer);
		}
		System.DateTime joinDate = message.JoinDate;
		if (joinDate != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(joinDate, writer);
		}
		System.DateTime serverTime = message.ServerTime;
		if (serverTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(serverTime, writer);
		}
		// LifeInfo, FriendsCacheInfo and StarScore (a VersionCacheInfo) follow as nested fields 13
		// to 15, each skipped when null.
		BPProtocol.RefreshableInfo lifeInfo = message.LifeInfo;
		if (lifeInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken lifeInfoToken = ProtoBuf.ProtoWriter.StartSubItem(lifeInfo, writer);
			Write(lifeInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(lifeInfoToken, writer);
		}
		BPProtocol.FriendsCacheInfo friendsCacheInfo = message.FriendsCacheInfo;
		if (friendsCacheInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken friendsCacheInfoToken = ProtoBuf.ProtoWriter.StartSubItem(friendsCacheInfo, writer);
			Write(friendsCacheInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(friendsCacheInfoToken, writer);
		}
		BPProtocol.VersionCacheInfo starScore = message.StarScore;
		if (starScore != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken starScoreToken = ProtoBuf.ProtoWriter.StartSubItem(starScore, writer);
			Write(starScore, writer);
			ProtoBuf.ProtoWriter.EndSubItem(starScoreToken, writer);
		}
		System.Collections.Generic.List<BPProtocol.ItemInfo> itemInfos = message.ItemInfos;
		if (itemInfos != null)
		{
			foreach (BPProtocol.ItemInfo item in itemInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.DateTime lastDailyRewardClaimTime = message.LastDailyRewardClaimTime;
		if (lastDailyRewardClaimTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(lastDailyRewardClaimTime, writer);
		}
		// Cash and Gold are int32 varints. Field 18's tag is (18 << 3) | 0 = 144, written as the
		// two bytes 90 01.
		int cash = message.Cash;
		if (cash != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(cash, writer);
		}
		int gold = message.Gold;
		if (gold != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(gold, writer);
		}
		System.Collections.Generic.List<BPProtocol.IAPCountInfo> iapCountInfo = message.IAPCountInfo;
		if (iapCountInfo != null)
		{
			foreach (BPProtocol.IAPCountInfo item in iapCountInfo)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.Collections.Generic.List<BPProtocol.CharacterInfo> characterInfos = message.CharacterInfos;
		if (characterInfos != null)
		{
			foreach (BPProtocol.CharacterInfo item in characterInfos)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(21, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		string currentCharacter = message.CurrentCharacter;
		if (currentCharacter != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(22, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(currentCharacter, writer);
		}
		BPProtocol.CharacterCollectionInfo characterCollectionInfo = message.CharacterCollectionInfo;
		if (characterCollectionInfo != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(23, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken characterCollectionInfoToken = ProtoBuf.ProtoWriter.StartSubItem(characterCollectionInfo, writer);
			Write(characterCollectionInfo, writer);
			ProtoBuf.ProtoWriter.EndSubItem(characterCollectionInfoToken, writer);
		}
		string nickname = message.Nickname;
		if (nickname != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(24, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(nickname, writer);
		}
		// The property name NicknameChnageCount is used as declared. The counterpart Read must
		// assign the same property for field 25.
		int nicknameChnageCount = message.NicknameChnageCount;
		if (nicknameChnageCount != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(25, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(nicknameChnageCount, writer);
		}
		// ProfilePrivate appears on the wire only when true.
		bool profilePrivate = message.ProfilePrivate;
		if (profilePrivate)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(26, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(profilePrivate, writer);
		}
		System.DateTime dailyRewardExpireTime = message.DailyRewardExpireTime;
		if (dailyRewardExpireTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(27, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(dailyRewardExpireTime, writer);
		}
		System.Collections.Generic.List<BPProtocol.RewardInfo> dailyRewardList = message.DailyRewardList;
		if (dailyRewardList != null)
		{
			foreach (BPProtocol.RewardInfo item in dailyRewardList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(28, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.DateTime missionExpireTime = message.MissionExpireTime;
		if (missionExpireTime != default(System.DateTime))
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(29, ProtoBuf.WireType.String, writer);
			ProtoBuf.BclHelpers.WriteDateTimeWithKind(missionExpireTime, writer);
		}
		System.Collections.Generic.List<BPProtocol.AttendanceInfo> attendanceList = message.AttendanceList;
		if (attendanceList != null)
		{
			foreach (BPProtocol.AttendanceInfo item in attendanceList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(30, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.Collections.Generic.List<BPProtocol.MissionInfo> missionList = message.MissionList;
		if (missionList != null)
		{
			foreach (BPProtocol.MissionInfo item in missionList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(31, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		System.Collections.Generic.List<BPProtocol.AchievementInfo> achievementList = message.AchievementList;
		if (achievementList != null)
		{
			foreach (BPProtocol.AchievementInfo item in achievementList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(32, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		// ADRequestInfoList is the last repeated field. Lists in this message are written in the
		// order of their field numbers, not grouped by type.
		System.Collections.Generic.List<BPProtocol.ADRequestInfo> adRequestInfoList = message.ADRequestInfoList;
		if (adRequestInfoList != null)
		{
			foreach (BPProtocol.ADRequestInfo item in adRequestInfoList)
			{
				ProtoBuf.ProtoWriter.WriteFieldHeader(33, ProtoBuf.WireType.String, writer);
				ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
				Write(item, writer);
				ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
			}
		}
		int cashChest = message.CashChest;
		if (cashChest != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(34, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(cashChest, writer);
		}
		// GiftBox, field 35, closes the body. Its tag (35 << 3) | 2 = 282 also takes two bytes.
		BPProtocol.GiftBoxInfo giftBox = message.GiftBox;
		if (giftBox != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(35, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken giftBoxToken = ProtoBuf.ProtoWriter.StartSubItem(giftBox, writer);
			Write(giftBox, writer);
			ProtoBuf.ProtoWriter.EndSubItem(giftBoxToken, writer);
		}
	}

	/// <summary>
	/// Reads all 35 fields through one switch, so fields may arrive in any order. Every list is
	/// appended to and every nested message is merged into its existing instance. An unknown number
	/// is skipped, leaving the rest intact.
	/// </summary>
	private static BPProtocol.UserLoginResultMessage Read(BPProtocol.UserLoginResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserLoginResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Platform = ReadPlatformType(reader);
				break;
			case 2:
				message.UID = reader.ReadString();
				break;
			case 3:
				message.SessionKey = reader.ReadString();
				break;
			case 4:
				{
					// Each repeated field creates its list on first use. An existing list, for
					// example on a reused message, keeps its old entries ahead of the new ones.
					System.Collections.Generic.List<BPProtocol.StageClearInfo> list = message.StageClearInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.StageClearInfo>();
						message.StageClearInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.StageClearInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 5:
				message.LastClearStage = reader.ReadInt32();
				break;
			case 6:
				{
					ProtoBuf.SubItemToken lifeSendInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// A LifeSendInfo already on message is updated in place by the nested Read.
					message.LifeSendInfo = Read(message.LifeSendInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(lifeSendInfoToken, reader);
				}
				break;
			case 7:
				{
					System.Collections.Generic.List<BPProtocol.DecoInfo> list = message.DecoList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.DecoInfo>();
						message.DecoList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.DecoInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 8:
				// Each DateTime case reads with ReadDateTime, the counterpart of
				// WriteDateTimeWithKind. A field absent from the wire leaves the property
				// untouched.
				message.UnlimitedLife = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 9:
				message.ShareLastCheck = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 10:
				message.ShareCount = reader.ReadInt32();
				break;
			case 11:
				message.JoinDate = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 12:
				message.ServerTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 13:
				{
					ProtoBuf.SubItemToken lifeInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// LifeInfo, FriendsCacheInfo and StarScore below each merge into the object
					// the message already holds.
					message.LifeInfo = Read(message.LifeInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(lifeInfoToken, reader);
				}
				break;
			case 14:
				{
					ProtoBuf.SubItemToken friendsCacheInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.FriendsCacheInfo = Read(message.FriendsCacheInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(friendsCacheInfoToken, reader);
				}
				break;
			case 15:
				{
					ProtoBuf.SubItemToken starScoreToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.StarScore = Read(message.StarScore, reader);
					ProtoBuf.ProtoReader.EndSubItem(starScoreToken, reader);
				}
				break;
			case 16:
				{
					System.Collections.Generic.List<BPProtocol.ItemInfo> list = message.ItemInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.ItemInfo>();
						message.ItemInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.ItemInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 17:
				message.LastDailyRewardClaimTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 18:
				// Cash and Gold are read as 32-bit varints, matching WriteInt32 on the writer
				// side.
				message.Cash = reader.ReadInt32();
				break;
			case 19:
				message.Gold = reader.ReadInt32();
				break;
			case 20:
				{
					System.Collections.Generic.List<BPProtocol.IAPCountInfo> list = message.IAPCountInfo;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.IAPCountInfo>();
						message.IAPCountInfo = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.IAPCountInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 21:
				{
					System.Collections.Generic.List<BPProtocol.CharacterInfo> list = message.CharacterInfos;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.CharacterInfo>();
						message.CharacterInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.CharacterInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 22:
				// CurrentCharacter is a single string and the last occurrence wins. It is not
				// looked up in CharacterInfos here.
				message.CurrentCharacter = reader.ReadString();
				break;
			case 23:
				{
					ProtoBuf.SubItemToken characterCollectionInfoToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					message.CharacterCollectionInfo = Read(message.CharacterCollectionInfo, reader);
					ProtoBuf.ProtoReader.EndSubItem(characterCollectionInfoToken, reader);
				}
				break;
			case 24:
				message.Nickname = reader.ReadString();
				break;
			case 25:
				// Assigns the NicknameChnageCount property exactly as spelled in the writer.
				message.NicknameChnageCount = reader.ReadInt32();
				break;
			case 26:
				message.ProfilePrivate = reader.ReadBoolean();
				break;
			case 27:
				message.DailyRewardExpireTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 28:
				{
					System.Collections.Generic.List<BPProtocol.RewardInfo> list = message.DailyRewardList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.RewardInfo>();
						message.DailyRewardList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// DailyRewardList entries are independent new RewardInfo objects, as in
						// the refresh result.
						list.Add(Read((BPProtocol.RewardInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 29:
				message.MissionExpireTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
				break;
			case 30:
				{
					System.Collections.Generic.List<BPProtocol.AttendanceInfo> list = message.AttendanceList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.AttendanceInfo>();
						message.AttendanceList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.AttendanceInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 31:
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
						list.Add(Read((BPProtocol.MissionInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 32:
				{
					System.Collections.Generic.List<BPProtocol.AchievementInfo> list = message.AchievementList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.AchievementInfo>();
						message.AchievementList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						list.Add(Read((BPProtocol.AchievementInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 33:
				{
					System.Collections.Generic.List<BPProtocol.ADRequestInfo> list = message.ADRequestInfoList;
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.ADRequestInfo>();
						message.ADRequestInfoList = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// ADRequestInfo entries are appended in wire order.
						list.Add(Read((BPProtocol.ADRequestInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 34:
				message.CashChest = reader.ReadInt32();
				break;
			case 35:
				{
					ProtoBuf.SubItemToken giftBoxToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// GiftBox merges into any existing GiftBoxInfo, as the other single nested
					// fields do.
					message.GiftBox = Read(message.GiftBox, reader);
					ProtoBuf.ProtoReader.EndSubItem(giftBoxToken, reader);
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
	/// Writes ID, Password and LastSessionKey as strings in fields 1 to 3, each omitted when null.
	/// </summary>
	private static void Write(BPProtocol.UserReloginRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserReloginRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserReloginRequestMessage), message.GetType());
		}
		string id = message.ID;
		if (id != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(id, writer);
		}
		string password = message.Password;
		if (password != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(password, writer);
		}
		string lastSessionKey = message.LastSessionKey;
		if (lastSessionKey != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(lastSessionKey, writer);
		}
	}

	/// <summary>
	/// Reads the three strings. For each field that appears more than once, the last value wins.
	/// </summary>
	private static BPProtocol.UserReloginRequestMessage Read(BPProtocol.UserReloginRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserReloginRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.ID = reader.ReadString();
				break;
			case 2:
				message.Password = reader.ReadString();
				break;
			case 3:
				message.LastSessionKey = reader.ReadString();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes SessionKey as field 1 when it is not null.
	/// </summary>
	private static void Write(BPProtocol.UserReloginResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserReloginResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserReloginResultMessage), message.GetType());
		}
		string sessionKey = message.SessionKey;
		if (sessionKey != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(sessionKey, writer);
		}
	}

	/// <summary>
	/// Reads SessionKey from field 1; any other field is skipped.
	/// </summary>
	private static BPProtocol.UserReloginResultMessage Read(BPProtocol.UserReloginResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserReloginResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.SessionKey = reader.ReadString();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// Writes Nickname (field 1) and ProfileImage (field 2) as strings and IsPrivate (field 3) only
	/// when true.
	/// </summary>
	private static void Write(BPProtocol.UserSetProfileRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserSetProfileRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserSetProfileRequestMessage), message.GetType());
		}
		string nickname = message.Nickname;
		if (nickname != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(nickname, writer);
		}
		string profileImage = message.ProfileImage;
		if (profileImage != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
			ProtoBuf.ProtoWriter.WriteString(profileImage, writer);
		}
		bool isPrivate = message.IsPrivate;
		if (isPrivate)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isPrivate, writer);
		}
	}

	/// <summary>
	/// Reads the three profile fields. A false IsPrivate never appears on the wire, so it leaves
	/// the prior value in place.
	/// </summary>
	private static BPProtocol.UserSetProfileRequestMessage Read(BPProtocol.UserSetProfileRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserSetProfileRequestMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
				message.Nickname = reader.ReadString();
				break;
			case 2:
				message.ProfileImage = reader.ReadString();
				break;
			case 3:
				message.IsPrivate = reader.ReadBoolean();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		return message;
	}

	/// <summary>
	/// No serialized fields; the body is empty after the subtype check.
	/// </summary>
	private static void Write(BPProtocol.UserSetProfileResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.UserSetProfileResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserSetProfileResultMessage), message.GetType());
		}
	}

	/// <summary>
	/// Skips every incoming field and returns the created or supplied instance.
	/// </summary>
	private static BPProtocol.UserSetProfileResultMessage Read(BPProtocol.UserSetProfileResultMessage message, ProtoBuf.ProtoReader reader)
	{
		if (message == null)
		{
			message = new BPProtocol.UserSetProfileResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// Skipping rather than stopping keeps the reader aligned when this message is nested
			// inside another.
			reader.SkipField();
		}
		return message;
	}
}
