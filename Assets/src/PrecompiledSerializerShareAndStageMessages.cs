public sealed partial class PrecompiledSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Serializes a ShareRewardRequest as protobuf fields 1 (Stage), 2 (PlatformMessageType) and 3
	/// (PlatformUidList). A field that holds its default (zero or a null list) is left out
	/// entirely, so the matching Read keeps whatever value the target message already has for it.
	/// </summary>
	private static void Write(BPProtocol.ShareRewardRequest message, ProtoBuf.ProtoWriter writer)
	{
		// Only the exact type is accepted. An instance of a derived class goes to
		// ThrowUnexpectedSubtype instead of being written with just the base fields.
		if (message.GetType() != typeof(BPProtocol.ShareRewardRequest))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ShareRewardRequest), message.GetType());
		}
		int stage = message.Stage;
		if (stage != 0)
		{
			// The header for field 1 with varint wire type is the single byte (1 << 3) | 0 = 8,
			// followed by the varint of the stage. For example, stage 12 encodes as 08 0C.
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stage, writer);
		}
		BPProtocol.PlatformMessageType platformMessageType = message.PlatformMessageType;
		// The test is against the enum's underlying zero, so the member with that value is never
		// written and the receiver sees the field as absent.
		if (platformMessageType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			// Each member is mapped to an explicit wire number instead of being cast, so the bytes
			// depend on this table and not on the enum's underlying values. The reading switch
			// must use the same numbers.
			switch (platformMessageType)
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
			default:
				{
					// A value not listed above, such as a cast integer with no named member, goes
					// to ThrowEnumException after the field 2 header has already been written.
					ProtoBuf.ProtoWriter.ThrowEnumException(writer, platformMessageType);
					break;
				}
			}
		}
		System.Collections.Generic.List<string> platformUidList = message.PlatformUidList;
		if (platformUidList != null)
		{
			// The list's struct enumerator is used directly and disposed in finally, which is the
			// same sequence a foreach over a List<string> produces.
			System.Collections.Generic.List<string>.Enumerator enumerator = platformUidList.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					string current = enumerator.Current;
					// Strings are written unpacked: every element gets its own field 3 header, (3
					// << 3) | 2 = 26, then a length and the bytes. A two-element list gives two
					// such groups, and an empty list writes nothing, so it reads back as absent.
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
					ProtoBuf.ProtoWriter.WriteString(current, writer);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}
	}

	/// <summary>
	/// Deserializes into the ShareRewardRequest passed in, or creates one lazily. Fields missing
	/// from the input leave the target's current values untouched, which gives merge semantics, and
	/// the method returns a non-null message on every path.
	/// </summary>
	private static BPProtocol.ShareRewardRequest Read(BPProtocol.ShareRewardRequest message, ProtoBuf.ProtoReader reader)
	{
		while (true)
		{
			BPProtocol.PlatformMessageType platformMessageType = default(BPProtocol.PlatformMessageType);
			int field;
			// ReadFieldHeader yields the next field number. A value of zero or less ends the loop
			// at the end of the message or of the enclosing sub-item.
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				int number;
				// The nested checks dispatch on the field number from the inside out: 3, then
				// unknown numbers, then 2. Field 1 is handled at the bottom, once every inequality
				// test has fallen through.
				if (field != 1)
				{
					if (field != 2)
					{
						if (field == 3)
						{
							// The message is created on the first field seen and registered with
							// the reader through NoteObject before any member is read, so the same
							// instance is filled and returned.
							if (message == null)
							{
								message = new BPProtocol.ShareRewardRequest();
								ProtoBuf.ProtoReader.NoteObject(message, reader);
							}
							System.Collections.Generic.List<string> list = message.PlatformUidList;
							// originalList remembers what the message held. The property is
							// reassigned only when a fresh list had to be created; an existing
							// list is appended to in place and not replaced.
							System.Collections.Generic.List<string> originalList = list;
							if (list == null)
							{
								list = new System.Collections.Generic.List<string>();
							}
							// Re-reading FieldNumber pins the number that TryReadFieldHeader must
							// match to keep consuming elements.
							field = reader.FieldNumber;
							// One string is read per pass, and the loop continues while the next
							// header carries the same field number. Three consecutive field 3
							// entries are consumed in one go. A field 3 entry that follows some
							// other field comes back through the outer loop and is appended to the
							// same list.
							do
							{
								list.Add(reader.ReadString());
							}
							while (reader.TryReadFieldHeader(field));
							// After this line originalList is non-null only when the list was
							// created above.
							originalList = ((originalList != list) ? list : null);
							if (originalList != null)
							{
								message.PlatformUidList = originalList;
							}
							continue;
						}
						if (message == null)
						{
							message = new BPProtocol.ShareRewardRequest();
							ProtoBuf.ProtoReader.NoteObject(message, reader);
						}
						// Unrecognized field numbers are skipped according to their wire type
						// rather than rejected, so input carrying extra fields still parses.
						reader.SkipField();
						continue;
					}
					if (message == null)
					{
						message = new BPProtocol.ShareRewardRequest();
						ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					// Field 2 is read as an int32 varint and mapped back through the same table
					// the writer uses. Wire number 6 yields Normal, whatever the enum's underlying
					// values are.
					number = reader.ReadInt32();
					{
						// Wire numbers outside 0 to 6 go to ThrowEnumException and are never
						// stored as an undefined enum value.
						switch (number)
						{
						case 0:
							platformMessageType = BPProtocol.PlatformMessageType.None;
							break;
						case 1:
							platformMessageType = BPProtocol.PlatformMessageType.Confirm;
							break;
						case 2:
							platformMessageType = BPProtocol.PlatformMessageType.Cancel;
							break;
						case 3:
							platformMessageType = BPProtocol.PlatformMessageType.OK;
							break;
						case 4:
							platformMessageType = BPProtocol.PlatformMessageType.Invoker;
							break;
						case 5:
							platformMessageType = BPProtocol.PlatformMessageType.Invitee;
							break;
						case 6:
							platformMessageType = BPProtocol.PlatformMessageType.Normal;
							break;
						default:
							{
								reader.ThrowEnumException(typeof(BPProtocol.PlatformMessageType), number);
								break;
							}
						}
					}
					message.PlatformMessageType = platformMessageType;
					continue;
				}
				if (message == null)
				{
					message = new BPProtocol.ShareRewardRequest();
					ProtoBuf.ProtoReader.NoteObject(message, reader);
				}
				// Field 1 lands here. A later occurrence of field 1 overwrites an earlier one, so
				// the last value in the input wins.
				number = reader.ReadInt32();
				message.Stage = number;
			}
			// With no fields at all, the message is still created here, so empty input yields a
			// default-valued instance.
			if (message == null)
			{
				message = new BPProtocol.ShareRewardRequest();
				ProtoBuf.ProtoReader.NoteObject(message, reader);
			}
			return message;
		}
	}

	/// <summary>
	/// Writes the single nested RewardResultInfo as a length-delimited field 1. A null RewardResult
	/// writes nothing, so such a message encodes as zero bytes.
	/// </summary>
	private static void Write(BPProtocol.ShareRewardResult message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.ShareRewardResult))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.ShareRewardResult), message.GetType());
		}
		BPProtocol.RewardResultInfo rewardResult = message.RewardResult;
		if (rewardResult != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
			// StartSubItem and EndSubItem bracket the nested Write so the writer can emit the
			// length prefix for the nested bytes. The token ties the two calls together, and they
			// must stay paired and in this order.
			ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(rewardResult, writer);
			Write(rewardResult, writer);
			ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Reads a ShareRewardResult with the same lazy creation as the other readers. Any field other
	/// than 1 is skipped.
	/// </summary>
	private static BPProtocol.ShareRewardResult Read(BPProtocol.ShareRewardResult message, ProtoBuf.ProtoReader reader)
	{
		while (true)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (field != 1)
				{
					if (message == null)
					{
						message = new BPProtocol.ShareRewardResult();
						ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					reader.SkipField();
					continue;
				}
				if (message == null)
				{
					message = new BPProtocol.ShareRewardResult();
					ProtoBuf.ProtoReader.NoteObject(message, reader);
				}
				// The current RewardResult is passed to the nested Read, so a repeated field 1 in
				// the input is merged into the same object instead of starting over.
				BPProtocol.RewardResultInfo existing = message.RewardResult;
				ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
				BPProtocol.RewardResultInfo readResult = Read(existing, reader);
				ProtoBuf.ProtoReader.EndSubItem(token, reader);
				// The property is replaced only when the nested Read returned an object, so an
				// existing value is not cleared here.
				if (readResult != null)
				{
					message.RewardResult = readResult;
				}
			}
			if (message == null)
			{
				message = new BPProtocol.ShareRewardResult();
				ProtoBuf.ProtoReader.NoteObject(message, reader);
			}
			return message;
		}
	}

	/// <summary>
	/// Writes StageEnterRequestMessage fields 1 to 5 (Stage, PlayType, ItemUse, EventID, IsAD). Any
	/// field holding zero, false or a null list is skipped.
	/// </summary>
	private static void Write(BPProtocol.StageEnterRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageEnterRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageEnterRequestMessage), message.GetType());
		}
		int stage = message.Stage;
		if (stage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stage, writer);
		}
		BPProtocol.PlayType playType = message.PlayType;
		if (playType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			// The wire numbers 0, 1, 2, 3, 4, 5, 10, 100, 101 and 200 are fixed here and must match the
			// matching switch in the read path.
			switch (playType)
			{
			case BPProtocol.PlayType.Normal:
				ProtoBuf.ProtoWriter.WriteInt32(0, writer);
				break;
			case BPProtocol.PlayType.DuelStart:
				ProtoBuf.ProtoWriter.WriteInt32(1, writer);
				break;
			case BPProtocol.PlayType.TrippleStart:
				// The wire numbers are not contiguous. Varints carry seven bits per byte, so
				// DailyStart's 200 takes two bytes (C8 01), while every other number in this table
				// fits in one.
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
			default:
				{
					ProtoBuf.ProtoWriter.ThrowEnumException(writer, playType);
					break;
				}
			}
		}
		System.Collections.Generic.List<BPProtocol.ItemInfo> itemUse = message.ItemUse;
		if (itemUse != null)
		{
			System.Collections.Generic.List<BPProtocol.ItemInfo>.Enumerator enumerator = itemUse.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					BPProtocol.ItemInfo itemInfo = enumerator.Current;
					// Each ItemInfo becomes its own field 3 entry. Its length prefix comes from
					// the Start/End pair around the nested Write.
					ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
					ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(itemInfo, writer);
					Write(itemInfo, writer);
					ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		int eventID = message.EventID;
		if (eventID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(eventID, writer);
		}
		bool isAD = message.IsAD;
		// A false IsAD is omitted, so field 5 appears on the wire only with the value true.
		if (isAD)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isAD, writer);
		}
	}

	/// <summary>
	/// Mirrors the writer for StageEnterRequestMessage with the same lazy creation and merge
	/// behaviour: absent fields keep their prior values, and ItemUse entries are appended.
	/// </summary>
	private static BPProtocol.StageEnterRequestMessage Read(BPProtocol.StageEnterRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		while (true)
		{
			BPProtocol.PlayType playType = default(BPProtocol.PlayType);
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				int number;
				if (field != 1)
				{
					if (field != 2)
					{
						if (field != 3)
						{
							if (field != 4)
							{
								if (field != 5)
								{
									if (message == null)
									{
										message = new BPProtocol.StageEnterRequestMessage();
										ProtoBuf.ProtoReader.NoteObject(message, reader);
									}
									reader.SkipField();
									continue;
								}
								if (message == null)
								{
									message = new BPProtocol.StageEnterRequestMessage();
									ProtoBuf.ProtoReader.NoteObject(message, reader);
								}
								// Field 5: IsAD is overwritten by each occurrence in the input.
								message.IsAD = reader.ReadBoolean();
								continue;
							}
							if (message == null)
							{
								message = new BPProtocol.StageEnterRequestMessage();
								ProtoBuf.ProtoReader.NoteObject(message, reader);
							}
							// Field 4: EventID, read as a plain int32 varint.
							number = reader.ReadInt32();
							message.EventID = number;
							continue;
						}
						if (message == null)
						{
							message = new BPProtocol.StageEnterRequestMessage();
							ProtoBuf.ProtoReader.NoteObject(message, reader);
						}
						System.Collections.Generic.List<BPProtocol.ItemInfo> list = message.ItemUse;
						System.Collections.Generic.List<BPProtocol.ItemInfo> originalList = list;
						if (list == null)
						{
							list = new System.Collections.Generic.List<BPProtocol.ItemInfo>();
						}
						field = reader.FieldNumber;
						do
						{
							ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
							// Each element is read into a new ItemInfo because null is passed as
							// the target, so entries never merge with items already in the list.
							BPProtocol.ItemInfo item = Read((BPProtocol.ItemInfo)null, reader);
							ProtoBuf.ProtoReader.EndSubItem(token, reader);
							list.Add(item);
						}
						while (reader.TryReadFieldHeader(field));
						originalList = ((originalList != list) ? list : null);
						if (originalList != null)
						{
							message.ItemUse = originalList;
						}
						continue;
					}
					if (message == null)
					{
						message = new BPProtocol.StageEnterRequestMessage();
						ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					// Field 2 uses the same number table as the writer, in the same order. For
					// example, 100 maps to LeagueStart and 101 to GiftClear.
					number = reader.ReadInt32();
					{
						switch (number)
						{
						case 0:
							playType = BPProtocol.PlayType.Normal;
							break;
						case 1:
							playType = BPProtocol.PlayType.DuelStart;
							break;
						case 10:
							playType = BPProtocol.PlayType.TrippleStart;
							break;
						case 100:
							playType = BPProtocol.PlayType.LeagueStart;
							break;
						case 101:
							playType = BPProtocol.PlayType.GiftClear;
							break;
						case 200:
							playType = BPProtocol.PlayType.DailyStart;
							break;
						case 2:
							playType = BPProtocol.PlayType.Hard;
							break;
						case 3:
							playType = BPProtocol.PlayType.GrandOpen;
							break;
						case 4:
							playType = BPProtocol.PlayType.Ranking;
							break;
						case 5:
							playType = BPProtocol.PlayType.Weekend;
							break;
						default:
							{
								reader.ThrowEnumException(typeof(BPProtocol.PlayType), number);
								break;
							}
						}
					}
					// PlayType is assigned only after the switch has finished mapping the wire
					// number.
					message.PlayType = playType;
					continue;
				}
				if (message == null)
				{
					message = new BPProtocol.StageEnterRequestMessage();
					ProtoBuf.ProtoReader.NoteObject(message, reader);
				}
				// Field 1: Stage. The last occurrence in the input wins.
				number = reader.ReadInt32();
				message.Stage = number;
			}
			if (message == null)
			{
				message = new BPProtocol.StageEnterRequestMessage();
				ProtoBuf.ProtoReader.NoteObject(message, reader);
			}
			return message;
		}
	}

	/// <summary>
	/// StageEnterResultMessage has no serialized members. After the exact-type check nothing is
	/// written, and the message takes zero bytes inside its parent's length prefix.
	/// </summary>
	private static void Write(BPProtocol.StageEnterResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageEnterResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageEnterResultMessage), message.GetType());
		}
	}

	/// <summary>
	/// Every field header in the input is skipped. The returned instance, either the one passed in
	/// or a new one, takes no data from the stream.
	/// </summary>
	private static BPProtocol.StageEnterResultMessage Read(BPProtocol.StageEnterResultMessage message, ProtoBuf.ProtoReader reader)
	{
		while (true)
		{
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				if (message == null)
				{
					message = new BPProtocol.StageEnterResultMessage();
					ProtoBuf.ProtoReader.NoteObject(message, reader);
				}
				reader.SkipField();
			}
			if (message == null)
			{
				message = new BPProtocol.StageEnterResultMessage();
				ProtoBuf.ProtoReader.NoteObject(message, reader);
			}
			return message;
		}
	}

	/// <summary>
	/// Writes StageClearRequestMessage in field order: 1 Stage, 2 Score, 3 IsSuccess, 4 PlayType, 5
	/// ItemUse, 6 PlayLog and 7 EventID. Each is omitted when it is zero, false or null.
	/// </summary>
	private static void Write(BPProtocol.StageClearRequestMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageClearRequestMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageClearRequestMessage), message.GetType());
		}
		int stage = message.Stage;
		if (stage != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(stage, writer);
		}
		int score = message.Score;
		if (score != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(score, writer);
		}
		bool isSuccess = message.IsSuccess;
		if (isSuccess)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteBoolean(isSuccess, writer);
		}
		BPProtocol.PlayType playType = message.PlayType;
		if (playType != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			// This PlayType table matches the one used for StageEnterRequestMessage, here under
			// field number 4 instead of 2. A change to the mapping has to be made identically in
			// both writers and both readers.
			switch (playType)
			{
			case BPProtocol.PlayType.Normal:
				ProtoBuf.ProtoWriter.WriteInt32(0, writer);
				break;
			case BPProtocol.PlayType.DuelStart:
				ProtoBuf.ProtoWriter.WriteInt32(1, writer);
				break;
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
			default:
				{
					ProtoBuf.ProtoWriter.ThrowEnumException(writer, playType);
					break;
				}
			}
		}
		System.Collections.Generic.List<BPProtocol.ItemInfo> itemUse = message.ItemUse;
		if (itemUse != null)
		{
			System.Collections.Generic.List<BPProtocol.ItemInfo>.Enumerator enumerator = itemUse.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					BPProtocol.ItemInfo itemInfo = enumerator.Current;
					ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
					ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(itemInfo, writer);
					Write(itemInfo, writer);
					ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		BPProtocol.PlayLogInfo playLog = message.PlayLog;
		if (playLog != null)
		{
			// PlayLog is a single nested message under field 6, bracketed by a Start/End pair like
			// the item entries.
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken logToken = ProtoBuf.ProtoWriter.StartSubItem(playLog, writer);
			Write(playLog, writer);
			ProtoBuf.ProtoWriter.EndSubItem(logToken, writer);
		}
		int eventID = message.EventID;
		if (eventID != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(eventID, writer);
		}
	}

	/// <summary>
	/// Reads StageClearRequestMessage. The nested ifs test numbers 1 to 7 from the outside in, so
	/// the handlers appear in reverse order, with unknown fields first and field 1 last.
	/// </summary>
	private static BPProtocol.StageClearRequestMessage Read(BPProtocol.StageClearRequestMessage message, ProtoBuf.ProtoReader reader)
	{
		while (true)
		{
			BPProtocol.PlayType playType = default(BPProtocol.PlayType);
			int field;
			while ((field = reader.ReadFieldHeader()) > 0)
			{
				int number;
				if (field != 1)
				{
					if (field != 2)
					{
						if (field != 3)
						{
							if (field != 4)
							{
								if (field != 5)
								{
									if (field != 6)
									{
										if (field != 7)
										{
											if (message == null)
											{
												message = new BPProtocol.StageClearRequestMessage();
												ProtoBuf.ProtoReader.NoteObject(message, reader);
											}
											reader.SkipField();
											continue;
										}
										if (message == null)
										{
											message = new BPProtocol.StageClearRequestMessage();
											ProtoBuf.ProtoReader.NoteObject(message, reader);
										}
										number = reader.ReadInt32();
										message.EventID = number;
										continue;
									}
									if (message == null)
									{
										message = new BPProtocol.StageClearRequestMessage();
										ProtoBuf.ProtoReader.NoteObject(message, reader);
									}
									// The existing PlayLog is handed to the nested Read for
									// merging, and the property is replaced only if that Read
									// returns an object.
									BPProtocol.PlayLogInfo playLog = message.PlayLog;
									ProtoBuf.SubItemToken logToken = ProtoBuf.ProtoReader.StartSubItem(reader);
									BPProtocol.PlayLogInfo readLog = Read(playLog, reader);
									ProtoBuf.ProtoReader.EndSubItem(logToken, reader);
									if (readLog != null)
									{
										message.PlayLog = readLog;
									}
									continue;
								}
								if (message == null)
								{
									message = new BPProtocol.StageClearRequestMessage();
									ProtoBuf.ProtoReader.NoteObject(message, reader);
								}
								System.Collections.Generic.List<BPProtocol.ItemInfo> list = message.ItemUse;
								System.Collections.Generic.List<BPProtocol.ItemInfo> originalList = list;
								if (list == null)
								{
									list = new System.Collections.Generic.List<BPProtocol.ItemInfo>();
								}
								field = reader.FieldNumber;
								do
								{
									ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
									// Item entries are always read into fresh ItemInfo objects and
									// appended, keeping any items the list already held.
									BPProtocol.ItemInfo item = Read((BPProtocol.ItemInfo)null, reader);
									ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
									list.Add(item);
								}
								while (reader.TryReadFieldHeader(field));
								// The property is reassigned only when the list was created during
								// this read.
								originalList = ((originalList != list) ? list : null);
								if (originalList != null)
								{
									message.ItemUse = originalList;
								}
								continue;
							}
							if (message == null)
							{
								message = new BPProtocol.StageClearRequestMessage();
								ProtoBuf.ProtoReader.NoteObject(message, reader);
							}
							// Field 4: same wire-number table as in the StageEnterRequestMessage
							// reader.
							number = reader.ReadInt32();
							{
								switch (number)
								{
								case 0:
									playType = BPProtocol.PlayType.Normal;
									break;
								case 1:
									playType = BPProtocol.PlayType.DuelStart;
									break;
								case 10:
									playType = BPProtocol.PlayType.TrippleStart;
									break;
								case 100:
									playType = BPProtocol.PlayType.LeagueStart;
									break;
								case 101:
									playType = BPProtocol.PlayType.GiftClear;
									break;
								case 200:
									playType = BPProtocol.PlayType.DailyStart;
									break;
								case 2:
									playType = BPProtocol.PlayType.Hard;
									break;
								case 3:
									playType = BPProtocol.PlayType.GrandOpen;
									break;
								case 4:
									playType = BPProtocol.PlayType.Ranking;
									break;
								case 5:
									playType = BPProtocol.PlayType.Weekend;
									break;
								default:
									{
										reader.ThrowEnumException(typeof(BPProtocol.PlayType), number);
										break;
									}
								}
							}
							message.PlayType = playType;
							continue;
						}
						if (message == null)
						{
							message = new BPProtocol.StageClearRequestMessage();
							ProtoBuf.ProtoReader.NoteObject(message, reader);
						}
						// Field 3: IsSuccess is set from the boolean varint.
						message.IsSuccess = reader.ReadBoolean();
						continue;
					}
					if (message == null)
					{
						message = new BPProtocol.StageClearRequestMessage();
						ProtoBuf.ProtoReader.NoteObject(message, reader);
					}
					// Field 2: Score. The last occurrence wins.
					number = reader.ReadInt32();
					message.Score = number;
					continue;
				}
				if (message == null)
				{
					message = new BPProtocol.StageClearRequestMessage();
					ProtoBuf.ProtoReader.NoteObject(message, reader);
				}
				number = reader.ReadInt32();
				message.Stage = number;
			}
			if (message == null)
			{
				message = new BPProtocol.StageClearRequestMessage();
				ProtoBuf.ProtoReader.NoteObject(message, reader);
			}
			return message;
		}
	}

	/// <summary>
	/// Writes StageClearResultMessage: Ranking as a 64-bit varint in field 1, repeated
	/// StageClearRewardInfo in field 2, ReceivedRewardTier and CashChest as int32 fields 3 and 4,
	/// then the GiftBox and GiftBoxReward sub-messages as fields 5 and 6.
	/// </summary>
	private static void Write(BPProtocol.StageClearResultMessage message, ProtoBuf.ProtoWriter writer)
	{
		if (message.GetType() != typeof(BPProtocol.StageClearResultMessage))
		{
			ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.StageClearResultMessage), message.GetType());
		}
		long ranking = message.Ranking;
		if (ranking != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
			// A ranking of 300 encodes as AC 02, and any value from 1 to 127 takes a single byte.
			ProtoBuf.ProtoWriter.WriteInt64(ranking, writer);
		}
		System.Collections.Generic.List<BPProtocol.StageClearRewardInfo> rewardInfos = message.RewardInfos;
		if (rewardInfos != null)
		{
			System.Collections.Generic.List<BPProtocol.StageClearRewardInfo>.Enumerator enumerator = rewardInfos.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					BPProtocol.StageClearRewardInfo stageClearRewardInfo = enumerator.Current;
					// Each reward entry gets its own field 2 header and length prefix; an empty
					// list writes nothing.
					ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
					ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoWriter.StartSubItem(stageClearRewardInfo, writer);
					Write(stageClearRewardInfo, writer);
					ProtoBuf.ProtoWriter.EndSubItem(itemToken, writer);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}
		int receivedRewardTier = message.ReceivedRewardTier;
		if (receivedRewardTier != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(receivedRewardTier, writer);
		}
		int cashChest = message.CashChest;
		if (cashChest != 0)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
			ProtoBuf.ProtoWriter.WriteInt32(cashChest, writer);
		}
		BPProtocol.GiftBoxInfo giftBox = message.GiftBox;
		if (giftBox != null)
		{
			// GiftBox and GiftBoxReward are single sub-messages, each written only when non-null.
			ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken giftBoxToken = ProtoBuf.ProtoWriter.StartSubItem(giftBox, writer);
			Write(giftBox, writer);
			ProtoBuf.ProtoWriter.EndSubItem(giftBoxToken, writer);
		}
		BPProtocol.RewardResultInfo giftBoxReward = message.GiftBoxReward;
		if (giftBoxReward != null)
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
			ProtoBuf.SubItemToken giftBoxRewardToken = ProtoBuf.ProtoWriter.StartSubItem(giftBoxReward, writer);
			Write(giftBoxReward, writer);
			ProtoBuf.ProtoWriter.EndSubItem(giftBoxRewardToken, writer);
		}
	}

	/// <summary>
	/// Reads what Write(StageClearResultMessage) writes; RewardInfos entries are appended to an
	/// existing list, like the other lists.
	/// </summary>
	private static BPProtocol.StageClearResultMessage Read(BPProtocol.StageClearResultMessage message, ProtoBuf.ProtoReader reader)
	{
		// Unlike the other readers here, the message is created before any header is read.
		// NoteObject therefore runs even for empty input, and the loop body needs no null checks.
		if (message == null)
		{
			message = new BPProtocol.StageClearResultMessage();
			ProtoBuf.ProtoReader.NoteObject(message, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// A switch on the field number dispatches here. Numbers outside 1 to 6 fall through to
			// SkipField.
			switch (field)
			{
			case 1:
				// Field 1 is read with ReadInt64 to match the 64-bit write.
				message.Ranking = reader.ReadInt64();
				break;
			case 2:
				{
					System.Collections.Generic.List<BPProtocol.StageClearRewardInfo> list = message.RewardInfos;
					// A missing list is created and stored on the message before the first element
					// is read. The do loop always adds at least one entry, because the field 2
					// header has already been consumed.
					if (list == null)
					{
						list = new System.Collections.Generic.List<BPProtocol.StageClearRewardInfo>();
						message.RewardInfos = list;
					}
					do
					{
						ProtoBuf.SubItemToken itemToken = ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each reward entry is read into a new object, since null is passed as the
						// target.
						list.Add(Read((BPProtocol.StageClearRewardInfo)null, reader));
						ProtoBuf.ProtoReader.EndSubItem(itemToken, reader);
					}
					while (reader.TryReadFieldHeader(field));
				}
				break;
			case 3:
				message.ReceivedRewardTier = reader.ReadInt32();
				break;
			case 4:
				message.CashChest = reader.ReadInt32();
				break;
			case 5:
				{
					ProtoBuf.SubItemToken giftBoxToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// The current GiftBox is passed in for merging, and the property is then set
					// to whatever Read returns.
					message.GiftBox = Read(message.GiftBox, reader);
					ProtoBuf.ProtoReader.EndSubItem(giftBoxToken, reader);
				}
				break;
			case 6:
				{
					ProtoBuf.SubItemToken giftBoxRewardToken = ProtoBuf.ProtoReader.StartSubItem(reader);
					// GiftBoxReward follows the same pattern as GiftBox, under field 6.
					message.GiftBoxReward = Read(message.GiftBoxReward, reader);
					ProtoBuf.ProtoReader.EndSubItem(giftBoxRewardToken, reader);
				}
				break;
			default:
				// Unknown fields are skipped so that input with extra fields still parses.
				reader.SkipField();
				break;
			}
		}
		return message;
	}
}
