/*
 * Hand-written protobuf read and write code for stage data. A StageSpecInfo holds a version and a
 * list of StageSpec. Each StageSpec holds board numbers, byte presets, two int maps and lists of
 * TileInfo, TileLimit and Portal. The base TypeModel asks GetKeyImpl for a type's key, then calls
 * Serialize or Deserialize with that key, which casts and hands off to the matching private Write
 * or Read overload. Nested messages are written as length-prefixed sub-items between StartSubItem
 * and EndSubItem and read back the same way, each Read looping over field headers until its
 * sub-item ends. No instance state is kept; the only shared state is the static key table.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// Serializer of the stage files: a protobuf-net TypeModel with the read and write code of the
/// ProtoBufClientData types written out, as PrecompiledSerializer does for the protocol. A bare
/// List&lt;StageSpec&gt; (bonus and event stage data) goes through the base model's list handling,
/// one StageSpec per field 1.
/// </summary>
public sealed class ProtoBufClientData_Compiler : TypeModel
{
    /// <summary>
    /// Maps each handled type to the key that Serialize and Deserialize switch on; the numbers here
    /// and the case labels there must stay in step, or a value is cast to the wrong type.
    /// </summary>
    private static readonly Dictionary<Type, int> knownTypes;

    static ProtoBufClientData_Compiler()
    {
        knownTypes = new Dictionary<Type, int>(5)
        {
            { typeof(ProtoBufClientData.StageSpecInfo), 0 },
            { typeof(ProtoBufClientData.StageSpec), 1 },
            { typeof(ProtoBufClientData.TileInfo), 2 },
            { typeof(ProtoBufClientData.TileLimit), 3 },
            { typeof(ProtoBufClientData.Portal), 4 }
        };
    }

    /// <summary>
    /// Returns the key from knownTypes, or -1 for a type this model does not handle. The lookup is
    /// by exact Type equality, so a derived class also gets -1.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        int key;
        if (knownTypes.TryGetValue(type, out key))
        {
            return key;
        }
        return -1;
    }

    /// <summary>
    /// Dispatches by key to the typed Write; a key outside 0 to 4 throws through
    /// ThrowUnexpectedType, naming the value's runtime type.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoWriter dest)
    {
        switch (key)
        {
            case 0:
                Write((ProtoBufClientData.StageSpecInfo)value, dest);
                break;
            case 1:
                Write((ProtoBufClientData.StageSpec)value, dest);
                break;
            case 2:
                Write((ProtoBufClientData.TileInfo)value, dest);
                break;
            case 3:
                Write((ProtoBufClientData.TileLimit)value, dest);
                break;
            case 4:
                Write((ProtoBufClientData.Portal)value, dest);
                break;
            default:
                ThrowUnexpectedType(value.GetType());
                break;
        }
    }

    /// <summary>
    /// Dispatches by key to the typed Read, passing value through so an existing instance is filled
    /// rather than replaced; a null value makes the Read create a new one. An unknown key returns
    /// null instead of throwing.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoReader source)
    {
        switch (key)
        {
            case 0:
                return Read((ProtoBufClientData.StageSpecInfo)value, source);
            case 1:
                return Read((ProtoBufClientData.StageSpec)value, source);
            case 2:
                return Read((ProtoBufClientData.TileInfo)value, source);
            case 3:
                return Read((ProtoBufClientData.TileLimit)value, source);
            case 4:
                return Read((ProtoBufClientData.Portal)value, source);
        }
        return null;
    }

    // Zero is the protobuf default and is left off the wire; a reader keeps its own value then.
    private static void WriteInt(int field, int value, ProtoWriter writer)
    {
        if (value != 0)
        {
            ProtoWriter.WriteFieldHeader(field, WireType.Variant, writer);
            ProtoWriter.WriteInt32(value, writer);
        }
    }

    /// <summary>
    /// A null array is left off, but an empty array is still written, as a field of length zero.
    /// </summary>
    private static void WriteBytes(int field, byte[] value, ProtoWriter writer)
    {
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(field, WireType.String, writer);
            ProtoWriter.WriteBytes(value, writer);
        }
    }

    /// <summary>
    /// Writes the version, then each spec as its own field 2 sub-item, so the list becomes a
    /// repeated field; a null or empty list writes nothing and reads back as null Specs.
    /// </summary>
    private static void Write(ProtoBufClientData.StageSpecInfo message, ProtoWriter writer)
    {
        WriteInt(1, message.version, writer);
        if (message.Specs != null)
        {
            foreach (ProtoBufClientData.StageSpec spec in message.Specs)
            {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // Each spec goes inside a length-prefixed sub-item, and that sub-item is closed
                // before the next spec starts.
                SubItemToken token = ProtoWriter.StartSubItem(spec, writer);
                Write(spec, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Fills the given instance or a new one. Fields may arrive in any order and may repeat: each
    /// field 2 adds one more spec, and a repeated field 1 keeps the last version.
    /// </summary>
    private static ProtoBufClientData.StageSpecInfo Read(ProtoBufClientData.StageSpecInfo message, ProtoReader reader)
    {
        if (message == null)
        {
            message = new ProtoBufClientData.StageSpecInfo();
            // The new instance is registered with the reader before any of its fields are read.
            ProtoReader.NoteObject(message, reader);
        }
        int field;
        // ReadFieldHeader gives 0 at the end of the current message or sub-item, which ends the
        // loop.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    message.version = reader.ReadInt32();
                    break;
                case 2:
                    // The list is made only when a first spec arrives, so a message without specs
                    // keeps Specs null.
                    if (message.Specs == null)
                    {
                        message.Specs = new List<ProtoBufClientData.StageSpec>();
                    }
                    // StartSubItem bounds the nested read to the length prefix, so the inner Read
                    // stops at the end of this one spec.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    message.Specs.Add(Read((ProtoBufClientData.StageSpec)null, reader));
                    ProtoReader.EndSubItem(token, reader);
                    break;
                default:
                    // Unknown fields are skipped, so data carrying extra fields still loads.
                    reader.SkipField();
                    break;
            }
        }
        return message;
    }

    /// <summary>
    /// Writes the scalars and presets first, including wrapper presets 24 to 26, then the repeated
    /// and map fields. This wire order differs from field-number order, which the reader tolerates
    /// because it switches on each header.
    /// </summary>
    private static void Write(ProtoBufClientData.StageSpec message, ProtoWriter writer)
    {
        WriteInt(1, message.number, writer);
        WriteInt(2, message.moveLimit, writer);
        WriteInt(3, message.scoreLimit, writer);
        WriteInt(4, message.star1Score, writer);
        WriteInt(5, message.star2Score, writer);
        WriteInt(6, message.star3Score, writer);
        WriteInt(7, message.starMaxScore, writer);
        WriteInt(8, message.column, writer);
        WriteInt(9, message.row, writer);
        WriteInt(10, message.tileWidth, writer);
        WriteInt(11, message.tileHeight, writer);
        WriteBytes(12, message.tileKindPreset, writer);
        WriteBytes(13, message.tileColorPreset, writer);
        WriteBytes(14, message.tileCountPreset, writer);
        WriteBytes(15, message.underlayKindPreset, writer);
        WriteBytes(16, message.underlayColorPreset, writer);
        WriteBytes(17, message.underlayCountPreset, writer);
        WriteBytes(24, message.wrapperKindPreset, writer);
        WriteBytes(25, message.wrapperColorPreset, writer);
        WriteBytes(26, message.wrapperCountPreset, writer);
        if (message.clearConditions != null)
        {
            // A map entry: key in field 1, goal count in field 2.
            foreach (KeyValuePair<int, int> pair in message.clearConditions)
            {
                // Through WriteInt, a zero key or zero count is left out of the entry. The reader
                // starts both at 0, so an entry mapping 0 to 5 goes out as only field 2 = 5 and
                // still reads back as 0 to 5.
                ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
                // A map entry has no object of its own, so null is passed instead of an instance.
                SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                WriteInt(1, pair.Key, writer);
                WriteInt(2, pair.Value, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Both tile lists share one writer, and only the field number tells them apart.
        WriteTileInfos(19, message.spawnableTileInfos, writer);
        WriteTileInfos(20, message.magicHatTileInfos, writer);
        if (message.spawnTileLimits != null)
        {
            foreach (ProtoBufClientData.TileLimit limit in message.spawnTileLimits)
            {
                ProtoWriter.WriteFieldHeader(21, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(limit, writer);
                Write(limit, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        if (message.spawnableTileInfoIndexByColumn != null)
        {
            // A map entry: column in field 1, each index as one field 2.
            foreach (KeyValuePair<int, List<int>> pair in message.spawnableTileInfoIndexByColumn)
            {
                ProtoWriter.WriteFieldHeader(22, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(null, writer);
                WriteInt(1, pair.Key, writer);
                // A null list still writes the entry with only its column; the reader turns that
                // into an empty list.
                if (pair.Value != null)
                {
                    foreach (int index in pair.Value)
                    {
                        // Indexes are written directly rather than through WriteInt, so an index
                        // of 0 is kept. For example, column 3 with [0, 2] goes out as field 1 = 3,
                        // field 2 = 0, field 2 = 2.
                        ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
                        ProtoWriter.WriteInt32(index, writer);
                    }
                }
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        if (message.portals != null)
        {
            foreach (ProtoBufClientData.Portal portal in message.portals)
            {
                ProtoWriter.WriteFieldHeader(23, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(portal, writer);
                Write(portal, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Writes each TileInfo as its own length-prefixed field under the given number; a null list
    /// writes nothing.
    /// </summary>
    private static void WriteTileInfos(int field, List<ProtoBufClientData.TileInfo> list, ProtoWriter writer)
    {
        if (list != null)
        {
            foreach (ProtoBufClientData.TileInfo info in list)
            {
                ProtoWriter.WriteFieldHeader(field, WireType.String, writer);
                SubItemToken token = ProtoWriter.StartSubItem(info, writer);
                Write(info, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Uses the same loop as the StageSpecInfo Read. One token variable serves every nested field,
    /// since each StartSubItem is closed by its EndSubItem before the next one opens.
    /// </summary>
    private static ProtoBufClientData.StageSpec Read(ProtoBufClientData.StageSpec message, ProtoReader reader)
    {
        if (message == null)
        {
            message = new ProtoBufClientData.StageSpec();
            ProtoReader.NoteObject(message, reader);
        }
        int field;
        SubItemToken token;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1: message.number = reader.ReadInt32(); break;
                case 2: message.moveLimit = reader.ReadInt32(); break;
                case 3: message.scoreLimit = reader.ReadInt32(); break;
                case 4: message.star1Score = reader.ReadInt32(); break;
                case 5: message.star2Score = reader.ReadInt32(); break;
                case 6: message.star3Score = reader.ReadInt32(); break;
                case 7: message.starMaxScore = reader.ReadInt32(); break;
                case 8: message.column = reader.ReadInt32(); break;
                case 9: message.row = reader.ReadInt32(); break;
                case 10: message.tileWidth = reader.ReadInt32(); break;
                case 11: message.tileHeight = reader.ReadInt32(); break;
                // AppendBytes joins the bytes onto what the field already holds, so a preset sent
                // twice, or read into an instance that already has one, ends up as the two joined.
                case 12: message.tileKindPreset = ProtoReader.AppendBytes(message.tileKindPreset, reader); break;
                case 13: message.tileColorPreset = ProtoReader.AppendBytes(message.tileColorPreset, reader); break;
                case 14: message.tileCountPreset = ProtoReader.AppendBytes(message.tileCountPreset, reader); break;
                case 15: message.underlayKindPreset = ProtoReader.AppendBytes(message.underlayKindPreset, reader); break;
                case 16: message.underlayColorPreset = ProtoReader.AppendBytes(message.underlayColorPreset, reader); break;
                case 17: message.underlayCountPreset = ProtoReader.AppendBytes(message.underlayCountPreset, reader); break;
                case 24: message.wrapperKindPreset = ProtoReader.AppendBytes(message.wrapperKindPreset, reader); break;
                case 25: message.wrapperColorPreset = ProtoReader.AppendBytes(message.wrapperColorPreset, reader); break;
                case 26: message.wrapperCountPreset = ProtoReader.AppendBytes(message.wrapperCountPreset, reader); break;
                case 18:
                    {
                        // Key and count start at 0, so a side that WriteInt left out reads back as
                        // 0.
                        int key = 0;
                        int count = 0;
                        token = ProtoReader.StartSubItem(reader);
                        while ((field = reader.ReadFieldHeader()) > 0)
                        {
                            if (field == 1) key = reader.ReadInt32();
                            else if (field == 2) count = reader.ReadInt32();
                            else reader.SkipField();
                        }
                        ProtoReader.EndSubItem(token, reader);
                        if (message.clearConditions == null)
                        {
                            message.clearConditions = new Dictionary<int, int>();
                        }
                        // Indexer assignment rather than Add, so a repeated key overwrites the
                        // earlier count instead of throwing.
                        message.clearConditions[key] = count;
                    }
                    break;
                case 19:
                    // Each field 19 adds one TileInfo; the list is created on first use, so a
                    // stage with none keeps the field null.
                    if (message.spawnableTileInfos == null)
                    {
                        message.spawnableTileInfos = new List<ProtoBufClientData.TileInfo>();
                    }
                    token = ProtoReader.StartSubItem(reader);
                    message.spawnableTileInfos.Add(Read((ProtoBufClientData.TileInfo)null, reader));
                    ProtoReader.EndSubItem(token, reader);
                    break;
                case 20:
                    if (message.magicHatTileInfos == null)
                    {
                        message.magicHatTileInfos = new List<ProtoBufClientData.TileInfo>();
                    }
                    token = ProtoReader.StartSubItem(reader);
                    message.magicHatTileInfos.Add(Read((ProtoBufClientData.TileInfo)null, reader));
                    ProtoReader.EndSubItem(token, reader);
                    break;
                case 21:
                    if (message.spawnTileLimits == null)
                    {
                        message.spawnTileLimits = new List<ProtoBufClientData.TileLimit>();
                    }
                    token = ProtoReader.StartSubItem(reader);
                    message.spawnTileLimits.Add(Read((ProtoBufClientData.TileLimit)null, reader));
                    ProtoReader.EndSubItem(token, reader);
                    break;
                case 22:
                    {
                        int column = 0;
                        // The list is made before the entry is read, so an entry without any field
                        // 2 still maps its column to an empty list.
                        List<int> indexes = new List<int>();
                        token = ProtoReader.StartSubItem(reader);
                        while ((field = reader.ReadFieldHeader()) > 0)
                        {
                            if (field == 1) column = reader.ReadInt32();
                            else if (field == 2) indexes.Add(reader.ReadInt32());
                            else reader.SkipField();
                        }
                        ProtoReader.EndSubItem(token, reader);
                        if (message.spawnableTileInfoIndexByColumn == null)
                        {
                            message.spawnableTileInfoIndexByColumn = new Dictionary<int, List<int>>();
                        }
                        // A column seen twice keeps only the later list.
                        message.spawnableTileInfoIndexByColumn[column] = indexes;
                    }
                    break;
                case 23:
                    if (message.portals == null)
                    {
                        message.portals = new List<ProtoBufClientData.Portal>();
                    }
                    token = ProtoReader.StartSubItem(reader);
                    message.portals.Add(Read((ProtoBufClientData.Portal)null, reader));
                    ProtoReader.EndSubItem(token, reader);
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        return message;
    }

    /// <summary>
    /// Writes four ints, each left off when zero.
    /// </summary>
    private static void Write(ProtoBufClientData.TileInfo message, ProtoWriter writer)
    {
        WriteInt(1, message.kind, writer);
        WriteInt(2, message.color, writer);
        WriteInt(3, message.count, writer);
        WriteInt(4, message.probability, writer);
    }

    private static ProtoBufClientData.TileInfo Read(ProtoBufClientData.TileInfo message, ProtoReader reader)
    {
        if (message == null)
        {
            message = new ProtoBufClientData.TileInfo();
            ProtoReader.NoteObject(message, reader);
        }
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1: message.kind = reader.ReadInt32(); break;
                case 2: message.color = reader.ReadInt32(); break;
                // The wire value is an int32 and is narrowed by a cast to byte before it is
                // stored.
                case 3: message.count = (byte)reader.ReadInt32(); break;
                case 4: message.probability = reader.ReadInt32(); break;
                default: reader.SkipField(); break;
            }
        }
        return message;
    }

    /// <summary>
    /// Writes kind and color as in TileInfo, then maxInBoard and maxInStage in fields 3 and 4;
    /// zeros are left off.
    /// </summary>
    private static void Write(ProtoBufClientData.TileLimit message, ProtoWriter writer)
    {
        WriteInt(1, message.kind, writer);
        WriteInt(2, message.color, writer);
        WriteInt(3, message.maxInBoard, writer);
        WriteInt(4, message.maxInStage, writer);
    }

    /// <summary>
    /// Fields absent from the data keep the instance's own values, since zeros were never written.
    /// </summary>
    private static ProtoBufClientData.TileLimit Read(ProtoBufClientData.TileLimit message, ProtoReader reader)
    {
        if (message == null)
        {
            message = new ProtoBufClientData.TileLimit();
            ProtoReader.NoteObject(message, reader);
        }
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1: message.kind = reader.ReadInt32(); break;
                case 2: message.color = reader.ReadInt32(); break;
                case 3: message.maxInBoard = reader.ReadInt32(); break;
                case 4: message.maxInStage = reader.ReadInt32(); break;
                default: reader.SkipField(); break;
            }
        }
        return message;
    }

    /// <summary>
    /// id, row and column go through WriteInt. The type is written only when its underlying value
    /// is non-zero, so a type whose value is 0 never reaches the wire and the reader leaves the
    /// instance's own value in place.
    /// </summary>
    private static void Write(ProtoBufClientData.Portal message, ProtoWriter writer)
    {
        WriteInt(1, message.id, writer);
        WriteInt(2, message.row, writer);
        WriteInt(3, message.column, writer);
        if (message.type != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            // Each member has a fixed wire number; a value with no case is refused.
            switch (message.type)
            {
                case ProtoBufClientData.Portal.Type.InPortal:
                    ProtoWriter.WriteInt32(0, writer);
                    break;
                case ProtoBufClientData.Portal.Type.OutPortal:
                    ProtoWriter.WriteInt32(1, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, message.type);
                    break;
            }
        }
    }

    /// <summary>
    /// Mirrors the writer's mapping, wire 0 to InPortal and wire 1 to OutPortal, whatever the
    /// members' own underlying values are.
    /// </summary>
    private static ProtoBufClientData.Portal Read(ProtoBufClientData.Portal message, ProtoReader reader)
    {
        if (message == null)
        {
            message = new ProtoBufClientData.Portal();
            ProtoReader.NoteObject(message, reader);
        }
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1: message.id = reader.ReadInt32(); break;
                case 2: message.row = reader.ReadInt32(); break;
                case 3: message.column = reader.ReadInt32(); break;
                case 4:
                    int number = reader.ReadInt32();
                    switch (number)
                    {
                        case 0:
                            message.type = ProtoBufClientData.Portal.Type.InPortal;
                            break;
                        case 1:
                            message.type = ProtoBufClientData.Portal.Type.OutPortal;
                            break;
                        default:
                            // Any other number throws rather than storing an undefined member.
                            reader.ThrowEnumException(typeof(ProtoBufClientData.Portal.Type), number);
                            break;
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
