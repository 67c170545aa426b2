/*
 * Loads, edits and saves stage data for the editor. Initialize starts LoadData, which reads every
 * .bytes file in the editor data folder as a protobuf StageSpecInfo and keeps three things per
 * file name: the raw info, its raw spec list and wrapped StageSpec objects. GetStageSpec selects a
 * file by setting CurrentStageSpecList and CurrentStageSpecProtoBufDatas. The insert, move, paste
 * and remove methods act on that current list and renumber stages from 1 afterwards. SaveData
 * writes every file back with one shared, incremented version.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

using PelbeLor.Library;
using ProtoBufClientData;

using UnityEngine;

public class EditorStageDataManager : TMonoSingleton<EditorStageDataManager>
{
    public const int kMaxClearConditionNum = 4;

    
    /// <summary>
    /// Set by GetStageSpec to the lists of the file last asked for. The edit methods work on these,
    /// so GetStageSpec must run before them.
    /// </summary>
    public List<ProtoBufClientData.StageSpec> CurrentStageSpecProtoBufDatas;
    public List<StageSpec> CurrentStageSpecList;

    public Dictionary<string, List<StageSpec>> StageSpecDict
    {
        get { return m_stageSpecDict; }
    }

    public bool IsDataLoaded
    {
        get { return m_isDataLoaded; }
    }

    public int TotalStages
    {
        get { return CurrentStageSpecList.Count; }
    }

    // StageSpecInfo
    public int CurrentVersion;

    private bool m_isReceiveData = false;
    private bool m_isDataLoaded = false;
    public bool IsFirstLoad;

    private Dictionary<string, ProtoBufClientData.StageSpecInfo> m_stageSpecInfoDict = new Dictionary<string, global::ProtoBufClientData.StageSpecInfo>();
    private Dictionary<string, List<ProtoBufClientData.StageSpec>> m_stageSpecBufDataDict = new Dictionary<string, List<global::ProtoBufClientData.StageSpec>>();
    private Dictionary<string, List<StageSpec>> m_stageSpecDict = new Dictionary<string, List<global::StageSpec>>();

    private StageSpec m_copyStageSpec = null;

    private const string m_kExtension = ".bytes";

    public override void Initialize()
    {
        StartCoroutine( LoadData() );
    }

    public void SetCurrentStageMode( bool isStage = true )
    {
    }

    public void SaveData()
    {
        ProtoBufClientData.StageSpecInfo stageSpecInfoTemp = new global::ProtoBufClientData.StageSpecInfo();

        // One version covers all files: each save adds 1 and stamps it on every file, e.g. 100001
        // becomes 100002 in each.
        int beforVersion = CurrentVersion;
        CurrentVersion++;
        foreach ( KeyValuePair<string, List<StageSpec>> item in m_stageSpecDict )
        {
            List<StageSpec> specDataList = item.Value;
            string fileName = item.Key;
            byte[] data = null;

            // The StageSpecInfo object is reused, and Specs is replaced for each file so files do
            // not share entries.
            stageSpecInfoTemp.Specs = new List<global::ProtoBufClientData.StageSpec>();
            foreach ( StageSpec specData in specDataList )
            {
                // Specs are taken from the wrapped objects in list order, so moves and renumbering
                // in the wrapped list are what get saved.
                stageSpecInfoTemp.Specs.Add( specData.ProtoBufData );
            }

            stageSpecInfoTemp.version = CurrentVersion;

            using ( MemoryStream ms = new MemoryStream() )
            {
                var model = new ProtoBufClientData_Compiler();
                model.Serialize( ms, stageSpecInfoTemp );
                data = ms.ToArray();
            }

            // Overwrites the file of the same name in the folder LoadData reads from.
            File.WriteAllBytes( getDataPath() + fileName + m_kExtension, data );
        }
    }

    private string getDataPath()
    {
        return Application.dataPath + "/Resources/StageData/Editor/";
    }

    private string getBackupDataPath()
    {
        return Application.dataPath + "/BackupStageData/";
    }

    /// <summary>
    /// Runs as a coroutine but reads every file before its single yield, so IsDataLoaded turns true
    /// one frame later.
    /// </summary>
    IEnumerator LoadData()
    {
        DirectoryInfo dInfo = new DirectoryInfo( getDataPath() );
        string fileName = string.Empty;
        foreach ( FileInfo fInfo in dInfo.GetFiles() )
        {
            // The comparison is exact and case-sensitive, so only files ending in lowercase .bytes
            // load.
            if ( fInfo.Extension.Equals( m_kExtension ) )
            {
                fileName = Path.GetFileNameWithoutExtension( fInfo.Name );

                byte[] stageSpecInfoBytesData = File.ReadAllBytes( getDataPath() + fileName + m_kExtension );

                ProtoBufClientData.StageSpecInfo stageSpecInfo = null;
                List<ProtoBufClientData.StageSpec> specList = new List<ProtoBufClientData.StageSpec>();
                List<StageSpec> specDataList = new List<StageSpec>();

                using ( MemoryStream mems = new MemoryStream( stageSpecInfoBytesData ) )
                {
                    var sModel = new ProtoBufClientData_Compiler();
                    stageSpecInfo = sModel.Deserialize( mems, null, typeof( ProtoBufClientData.StageSpecInfo ) ) as StageSpecInfo;
                    specList = stageSpecInfo.Specs;
                    // A version of 0 or below becomes 100001. CurrentVersion ends as the version
                    // of the last file read, in GetFiles order.
                    if ( stageSpecInfo.version == 0 || stageSpecInfo.version < 0 )
                    {
                        stageSpecInfo.version = 100001;
                    }
                    CurrentVersion = stageSpecInfo.version;
                }

                foreach ( global::ProtoBufClientData.StageSpec stageSpecData in specList )
                {
                    // Null entries are skipped for the wrapped list but stay in specList, which is
                    // stored as the raw list.
                    if ( stageSpecData == null )
                    {
                        continue;
                    }
                    StageSpec data = new StageSpec( stageSpecData );

                    data.Initialize();
                    specDataList.Add( data );
                }

                m_stageSpecInfoDict.Add( fileName, stageSpecInfo );
                m_stageSpecBufDataDict.Add( fileName, specList );
                m_stageSpecDict.Add( fileName, specDataList );
            }     
        }

        yield return null;

        m_isDataLoaded = true;
    }

    public StageSpec GetStageSpec( int stageNum, string fileName )
    {
        // For an unknown file name, TryGetValue sets both current lists to null and this method
        // returns null.
        m_stageSpecDict.TryGetValue( fileName, out CurrentStageSpecList );
        m_stageSpecBufDataDict.TryGetValue( fileName, out CurrentStageSpecProtoBufDatas );
        if ( CurrentStageSpecList != null )
        {
            // Stages are found by Number, not by position; SortStage keeps numbers at 1 to n after
            // edits.
            return CurrentStageSpecList.Find( ( StageSpec spec ) => { return spec.Number == stageNum; } );
        }
        return null;
    }

    /// <summary>
    /// Default new stage: a 9x9 board of random-color normal tiles with count 0, 20 moves, star
    /// scores 10000/20000/30000/35000, one clear condition of 10 normal tiles and one random-color
    /// normal spawnable tile.
    /// </summary>
    private StageSpec CreateStageSpec()
    {
        StageSpec spec = new StageSpec( new ProtoBufClientData.StageSpec() );
        spec.Column = 9;
        spec.Row = 9;
        spec.MoveLimit = 20;
        spec.ScoreLimit = 2000;
        spec.TileWidth = 100;
        spec.TileHeight = 100;
        spec.Star1Score = 10000;
        spec.Star2Score = 20000;
        spec.Star3Score = 30000;
        spec.StarMaxScore = 35000;
        spec.AddClearCondition( TileKind.normal, TileColorInfo.MyMelody, 10 );
        spec.SpawnableTileInfos = new List<global::ProtoBufClientData.TileInfo>();
        spec.SpawnableTileInfos.Add( new TileInfo((byte)TileKind.normal, (byte)TileColorInfo.random, 0, 0) );

        spec.TileKindPreset = new byte[spec.Column * spec.Row];
        spec.TileColorPreset = new byte[spec.Column * spec.Row];
        spec.TileCountPreset = new byte[spec.Column * spec.Row];
        for ( int i = 0; i < spec.Column * spec.Row; i++ )
        {
            spec.TileKindPreset[i] = (byte)TileKind.normal;
            spec.TileColorPreset[i] = (byte)TileColorInfo.random;
            spec.TileCountPreset[i] = (byte)0;
        }
        return spec;
    }

    public void InsertStage( int currentStageNum )
    {
        StageSpec stage = CreateStageSpec();
        int selectItemIndex = CurrentStageSpecList.FindIndex( x => x.Number == currentStageNum );

            // The new stage goes right after the current one and SortStage renumbers, so inserting
            // after stage 3 makes the new stage 4 and shifts the old 4 to 5.
            CurrentStageSpecList.Insert( CurrentStageSpecList.FindIndex( x => x.Number == currentStageNum ) + 1, stage );
            CurrentStageSpecProtoBufDatas.Insert( CurrentStageSpecList.FindIndex( x => x.Number == currentStageNum ) + 1, stage.ProtoBufData );

            SortStage();
    }

    public void CopyStageData(int currentStageNum)
    {
        m_copyStageSpec = BPUtillity.CopyData<StageSpec>( CurrentStageSpecList.Find( x => x.Number == currentStageNum ) );
    }

    public void PasteStage( int currentStageNum )
    {
        if(m_copyStageSpec != null)
        {
            // The stored spec takes the target's number and replaces the target's entry. It is
            // then stored again through CopyStageData from the pasted entry.
            m_copyStageSpec.Number = currentStageNum;
            CurrentStageSpecList[CurrentStageSpecList.FindIndex(x => x.Number == currentStageNum)] = m_copyStageSpec;
            CopyStageData( currentStageNum );
        }
        
    }

    /// <summary>
    /// Moving down inserts after the target and moving up inserts before it, so the moved stage
    /// takes the target's number after renumbering. A stage moved onto its own number stays.
    /// </summary>
    public void MoveStageMapData( int clickItemStageNum, int desStageNum )
    {
        // Numbers are 1-based, and a destination above the count is ignored.
        if ( desStageNum <= CurrentStageSpecList.Count && clickItemStageNum != desStageNum )
        {
            StageSpec spec = CurrentStageSpecList.Find( x => x.Number == clickItemStageNum );
            if ( spec != null )
            {
                CurrentStageSpecList.Remove( spec );
                if(clickItemStageNum > desStageNum )
                {
                    CurrentStageSpecList.Insert( CurrentStageSpecList.FindIndex( x => x.Number == desStageNum ), spec );
                }
                else
                {
                    // Example with stages 1 to 6, moving 2 to 5: removing 2 puts stage 5 at index
                    // 3, the stage is inserted at index 4, and renumbering gives it number 5.
                    CurrentStageSpecList.Insert( CurrentStageSpecList.FindIndex( x => x.Number == desStageNum ) + 1, spec );
                }
                SortStage();
            }
        }
    }
        
    public void RemoveStage( int StageNum )
    {
        StageSpec specItem = CurrentStageSpecList.Find( x => x.Number == StageNum );
       
        // Removed from both current lists; the raw entry is matched by the wrapped spec's
        // ProtoBufData.
        CurrentStageSpecProtoBufDatas.Remove(specItem.ProtoBufData );
        CurrentStageSpecList.Remove( specItem );

        SortStage();
    }

    private void SortStage()
    {
        // Renumbers from 1 in list order after every structural change.
        int stageNum = 1;
        foreach ( StageSpec item in CurrentStageSpecList )
        {
            item.Number = stageNum;
            stageNum++;
        }
    }

    public bool CheckScoreDatas()
    {
        foreach (KeyValuePair<string, List<StageSpec>> item in m_stageSpecDict )
        {
            foreach( StageSpec row in item.Value)
            {
                // Every stage of every loaded file needs strictly rising scores, Star1 < Star2 <
                // Star3 < StarMax, so 10000, 20000, 20000, 35000 fails. The first failure returns
                // false.
                if(row.Star1Score >= row.Star2Score || row.Star2Score >= row.Star3Score || row.Star3Score >= row.StarMaxScore )
                {
                    return false;
                }
            }
        }
        
        return true;
    }

    public List<StageSpec> GetStageSpecList( string FileName )
    {
        // Returns null for an unknown file name without changing the current lists.
        List<StageSpec> specDataList = null;
        m_stageSpecDict.TryGetValue( FileName, out specDataList );
        return specDataList;
    }

    public override void Destroy()
    {
    }

}
