/*
 * Gives the game and the editor one typed view of a stage record: grid size, move and score
 * limits, star thresholds, per-cell presets for three layers (tiles, underlay, wrapper; each with
 * kind, colour and count), portals, spawn lists and clear goals. The constructor and Initialize
 * fill in what a loaded record may lack. Initialize reads Column and Row, so it must run after
 * they hold the grid size. Every preset it leaves behind has exactly Column * Row bytes.
 */
using System.Collections.Generic;

/// <summary>
/// A stage as the game and the editor use it. Every property reads and writes the wrapped
/// ProtoBufData, and ClearCondition works on its goal dictionary, so an edit is in what a save
/// writes.
/// </summary>
public class StageSpec
{
    private ProtoBufClientData.StageSpec m_protoBufData;
    /// <summary>
    /// Created once, in the constructor, and no property replaces it, so ClearCondition always
    /// returns this same instance.
    /// </summary>
    private ClearCondition m_clearCondition;

    public StageSpec( ProtoBufClientData.StageSpec protoBufData )
    {
        m_protoBufData = protoBufData;
        // A record read without goals has a null dictionary. Creating it here, before the
        // ClearCondition is built, means ClearCondition is never given null, and the new
        // dictionary is also stored back in the record.
        if ( m_protoBufData.clearConditions == null )
        {
            m_protoBufData.clearConditions = new Dictionary<int, int>();
        }
        m_clearCondition = new ClearCondition( m_protoBufData.clearConditions );
    }

    /// <summary>
    /// Makes the stage ready to play or edit: lists the file left out (empty ones are not written)
    /// come back empty, and missing presets become blank cells (kind 0), one per cell.
    /// </summary>
    public void Initialize()
    {
        // Only the spawnable list is replaced when null. Portals, magic-hat infos, spawn limits
        // and the per-column index can still be null after Initialize, which is why HasPortal
        // checks for null.
        if ( m_protoBufData.spawnableTileInfos == null )
        {
            m_protoBufData.spawnableTileInfos = new List<ProtoBufClientData.TileInfo>();
        }
        // A 9 x 9 grid gives 81 bytes per preset. A zero Column or Row makes every preset an empty
        // array, and a negative product makes the byte[] allocation throw.
        int cellCount = Column * Row;
        // Each of the nine presets is fitted on its own, so one layer of the wrong length does not
        // change the others.
        m_protoBufData.tileKindPreset = FitPreset( m_protoBufData.tileKindPreset, cellCount );
        m_protoBufData.tileColorPreset = FitPreset( m_protoBufData.tileColorPreset, cellCount );
        m_protoBufData.tileCountPreset = FitPreset( m_protoBufData.tileCountPreset, cellCount );
        m_protoBufData.underlayKindPreset = FitPreset( m_protoBufData.underlayKindPreset, cellCount );
        m_protoBufData.underlayColorPreset = FitPreset( m_protoBufData.underlayColorPreset, cellCount );
        m_protoBufData.underlayCountPreset = FitPreset( m_protoBufData.underlayCountPreset, cellCount );
        m_protoBufData.wrapperKindPreset = FitPreset( m_protoBufData.wrapperKindPreset, cellCount );
        m_protoBufData.wrapperColorPreset = FitPreset( m_protoBufData.wrapperColorPreset, cellCount );
        m_protoBufData.wrapperCountPreset = FitPreset( m_protoBufData.wrapperCountPreset, cellCount );
    }

    /// <summary>
    /// Returns the very same array when its length already matches, so references held elsewhere
    /// stay valid. Otherwise it returns a new array with the leading bytes copied: 64 bytes fitted
    /// to 81 keep all 64 plus 17 zeros, and 100 bytes fitted to 81 keep the first 81. Bytes keep
    /// their flat index, not their column and row, so after a change of grid shape a cell's value
    /// can land in a different place.
    /// </summary>
    private static byte[] FitPreset( byte[] preset, int cellCount )
    {
        if ( preset != null && preset.Length == cellCount )
        {
            return preset;
        }
        byte[] fitted = new byte[cellCount];
        if ( preset != null )
        {
            System.Array.Copy( preset, fitted, System.Math.Min( preset.Length, cellCount ) );
        }
        return fitted;
    }

    public ProtoBufClientData.StageSpec ProtoBufData
    {
        get { return m_protoBufData; }
    }

    public ClearCondition ClearCondition
    {
        get { return m_clearCondition; }
    }

    /// <summary>
    /// A second goal of the same kind and colour adds to the first.
    /// </summary>
    public void AddClearCondition( TileKind kind, TileColorInfo color, int count )
    {
        // The key comes from the goal's kind and colour, so goals differing in either are kept
        // apart.
        int key = ClearCondition.GetKey( (int)kind, (int)color );
        int current;
        // When the key is absent, TryGetValue leaves current at 0, so the first goal stores count
        // as is. Adding 10 and then 5 for the same kind and colour stores 15. A negative count
        // lowers the total, and nothing removes an entry that reaches zero.
        m_clearCondition.m_clearConditionDictionary.TryGetValue( key, out current );
        m_clearCondition.m_clearConditionDictionary[key] = current + count;
    }

    public bool HasPortal()
    {
        // False both when the record has no portal list at all and when the list is empty.
        return m_protoBufData.portals != null && m_protoBufData.portals.Count > 0;
    }

    public int Number
    {
        get { return m_protoBufData.number; }
        set { m_protoBufData.number = value; }
    }

    public int MoveLimit
    {
        get { return m_protoBufData.moveLimit; }
        set { m_protoBufData.moveLimit = value; }
    }

    public int ScoreLimit
    {
        get { return m_protoBufData.scoreLimit; }
        set { m_protoBufData.scoreLimit = value; }
    }

    public int Star1Score
    {
        get { return m_protoBufData.star1Score; }
        set { m_protoBufData.star1Score = value; }
    }

    public int Star2Score
    {
        get { return m_protoBufData.star2Score; }
        set { m_protoBufData.star2Score = value; }
    }

    public int Star3Score
    {
        get { return m_protoBufData.star3Score; }
        set { m_protoBufData.star3Score = value; }
    }

    public int StarMaxScore
    {
        get { return m_protoBufData.starMaxScore; }
        set { m_protoBufData.starMaxScore = value; }
    }

    /// <summary>
    /// Changing Column or Row does not resize the presets; call Initialize again to fit them to the
    /// new cell count.
    /// </summary>
    public int Column
    {
        get { return m_protoBufData.column; }
        set { m_protoBufData.column = value; }
    }

    public int Row
    {
        get { return m_protoBufData.row; }
        set { m_protoBufData.row = value; }
    }

    public int TileWidth
    {
        get { return m_protoBufData.tileWidth; }
        set { m_protoBufData.tileWidth = value; }
    }

    public int TileHeight
    {
        get { return m_protoBufData.tileHeight; }
        set { m_protoBufData.tileHeight = value; }
    }

    /// <summary>
    /// The setter stores the array as given, with no length check, like every preset setter here.
    /// Give it Column * Row bytes, or call Initialize afterwards.
    /// </summary>
    public byte[] TileKindPreset
    {
        get { return m_protoBufData.tileKindPreset; }
        set { m_protoBufData.tileKindPreset = value; }
    }

    public byte[] TileColorPreset
    {
        get { return m_protoBufData.tileColorPreset; }
        set { m_protoBufData.tileColorPreset = value; }
    }

    public byte[] TileCountPreset
    {
        get { return m_protoBufData.tileCountPreset; }
        set { m_protoBufData.tileCountPreset = value; }
    }

    // The floor layer (conveyor belts and their portals: count is the direction or portal id * 10
    // plus the connection side), read by TileBoard.
    public byte[] UnderlayKindPreset
    {
        get { return m_protoBufData.underlayKindPreset; }
        set { m_protoBufData.underlayKindPreset = value; }
    }

    public byte[] UnderlayColorPreset
    {
        get { return m_protoBufData.underlayColorPreset; }
        set { m_protoBufData.underlayColorPreset = value; }
    }

    public byte[] UnderlayCountPreset
    {
        get { return m_protoBufData.underlayCountPreset; }
        set { m_protoBufData.underlayCountPreset = value; }
    }

    // The wrapper layer over the tiles, edited on the editor's over layer.
    public byte[] WrapperKindPreset
    {
        get { return m_protoBufData.wrapperKindPreset; }
        set { m_protoBufData.wrapperKindPreset = value; }
    }

    public byte[] WrapperColorPreset
    {
        get { return m_protoBufData.wrapperColorPreset; }
        set { m_protoBufData.wrapperColorPreset = value; }
    }

    public byte[] WrapperCountPreset
    {
        get { return m_protoBufData.wrapperCountPreset; }
        set { m_protoBufData.wrapperCountPreset = value; }
    }

    /// <summary>
    /// Can be null: neither the constructor nor Initialize creates this list.
    /// </summary>
    public List<ProtoBufClientData.Portal> Portals
    {
        get { return m_protoBufData.portals; }
        set { m_protoBufData.portals = value; }
    }

    public List<ProtoBufClientData.TileInfo> SpawnableTileInfos
    {
        get { return m_protoBufData.spawnableTileInfos; }
        set { m_protoBufData.spawnableTileInfos = value; }
    }

    public List<ProtoBufClientData.TileInfo> MagicHatTileInfos
    {
        get { return m_protoBufData.magicHatTileInfos; }
        set { m_protoBufData.magicHatTileInfos = value; }
    }

    public List<ProtoBufClientData.TileLimit> SpawnTileLimits
    {
        get { return m_protoBufData.spawnTileLimits; }
        set { m_protoBufData.spawnTileLimits = value; }
    }

    /// <summary>
    /// Can be null: neither the constructor nor Initialize creates this dictionary.
    /// </summary>
    public Dictionary<int, List<int>> SpawnableTileInfoIndexByColumn
    {
        get { return m_protoBufData.spawnableTileInfoIndexByColumn; }
        set { m_protoBufData.spawnableTileInfoIndexByColumn = value; }
    }
}
