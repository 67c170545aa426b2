/*
 * Runs a Unity stage editor screen as a singleton component. Initialize finds the UI panels by
 * hierarchy path, then waits for EditorStageDataManager to load and shows one stage of one data
 * file at a time. ChangeStage is the hub: it saves the stage number and file name to PlayerPrefs,
 * fetches that StageSpec and pushes it into every panel. CheckStageDatas pulls the panel values
 * back into the spec before SaveCurrentStage writes the data. The brush tile (kind, color, count)
 * lives in m_currentTileInfo and is redrawn through setCurrentTile. Stage, file-name, portal and
 * conveyor-portal lists are prefab toggles kept in step with the data manager.
 */
using BPProtocol;
using ProtoBufClientData;
using PelbeLor.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update reads m_kindPanelGrid and m_kindPanel on any key press, and Initialize assigns them, so
/// input arriving before Initialize has run would hit null references.
/// </summary>
public class StageEditorManager : TMonoSingleton<StageEditorManager>
{
    public const int kMaxRowCol = 9;

    /// <summary>
    /// Number of count buttons found under the count panel's Layout, named "CountToggle (0)" to
    /// "CountToggle (26)". Any count at or above this value has no button to highlight.
    /// </summary>
    private const int m_kCountToggleMax = 27;
    /// <summary>
    /// Character id used when PlayerPrefs holds no saved character.
    /// </summary>
    private const int m_kDefaultCharacterID = 1006;
    private int m_currentCharacterId = 0;
    public int CurrnetCharacterId
    {
        get
        {
            return m_currentCharacterId;
        }
    }

    /// <summary>
    /// Stage count of the current file, used as the divisor for the stage-list scroll position in
    /// ChangeStage and toggleListUpdate. It is refreshed in loadfirst and ChangeSpecFile.
    /// </summary>
    private int m_currentStageMax = 0;

    private TMPro.TextMeshProUGUI m_textSkill = null;

    public const float kButtonScaleValue = 0.385f;

    private Transform m_canvasTrnas = null;
    private DefaultTileView m_currentTileView = null;
    public DefaultTileView CurrentTileView
    {
        get
        {
            return m_currentTileView;
        }
    }

    /// <summary>
    /// The brush tile that the editor places. It is reference-typed, so callers that pass it back
    /// into setCurrentTile edit this same object.
    /// </summary>
    private TileInfo m_currentTileInfo = null;
    public TileInfo CurrrentTileInfo
    {
        get
        {
            return m_currentTileInfo;
        }
    }

    private TMPro.TextMeshProUGUI m_countTitle = null;
    private TMPro.TMP_InputField m_characterInputFiled = null;
    private TMPro.TMP_InputField m_movesInputField = null;
    private TMPro.TMP_InputField m_countInputField = null;

    private RectTransform m_countToggleContent = null;

    private List<UnityEngine.UI.Button> m_countToggleList = null;
    private List<TMPro.TextMeshProUGUI> m_countToggleTextList = null;
    private EditorStageMainPanel m_stageMain = null;
    private EditorKindPanel m_kindPanel = null;
    private GridLayoutGroup m_kindPanelGrid = null;

    private EditorClearCondition m_clearCondition = null;
    private EditorNextBlockPanel m_nextBlockPanel = null;
    private EditorNextLimitPanel m_nextLimitPanel = null;
    private EditorMagicBoxPanel m_MagicHatPanel = null;
    private EditorLineBlockPopUp m_lineBlockPanel = null;

    public EditorStageMainPanel StageMain
    {
        get
        {
            return m_stageMain;
        }
    }

    public EditorClearCondition ClearCondition
    {
        get
        {
            return m_clearCondition;
        }
    }

    public EditorNextBlockPanel NextBlockPanel
    {
        get
        {
            return m_nextBlockPanel;
        }
    }

    public EditorNextLimitPanel NextLimitPanel
    {
        get
        {
            return m_nextLimitPanel;
        }
    }

    public EditorMagicBoxPanel MagicHatPanel
    {
        get
        {
            return m_MagicHatPanel;
        }
    }

    public EditorLineBlockPopUp LineBlockPanel
    {
        get
        {
            return m_lineBlockPanel;
        }
    }

    private TMPro.TMP_InputField[] m_scoreInputfields = null;
    /// <summary>
    /// Number of star-score input fields (InputField0..3), not the highest index.
    /// </summary>
    private const int m_kScoreMaxIndex = 4;
    private const string m_kCurrentEditorStageKey = "CurrentEditorStage";
    private const string m_kCurrentFileName = "CurrentFileName";
    private const string m_kCurrentCharacterKey = "CurrentCharacter";


    private int m_currentStageNum = 0;
    public int CurrentStageNum
    {
        get
        {
            return m_currentStageNum;
        }
    }

    private string m_currentFileName = string.Empty;
    public string CurrentFileName
    {
        get
        {
            return m_currentFileName;
        }
    }

    private StageSpec m_currentStageSpec = null;
    private ToggleGroup m_listToggleGroup = null;
    private ScrollRect m_stageScrollRect = null;
    private Transform m_stageListGridTrans = null;
    private Transform m_fileNameRectTrans = null;
    private InputFieldNavigation m_inputFieldNavi = null;
    public StageSpec CurrentStageSpec
    {
        get
        {
            return m_currentStageSpec;
        }
    }

    public InputFieldNavigation InputFieldNavi
    {
        get
        {
            return m_inputFieldNavi;
        }
    }

    private EditorPopUp m_popUp = null;
    public EditorPopUp PopUp
    {
        get
        {
            return m_popUp;
        }
    }

    private TMPro.TextMeshProUGUI m_currentStageLabel = null;
    private List<StageEditorStageToggle> m_stageToggleList = null;

    private UnityEngine.UI.Button m_pasteButton = null;

    private AudioSource m_errorSound = null;

    /// <summary>
    /// Last color chosen by the user. SetCurrentTileKind writes it back into the brush, because
    /// setCurrentTile resets the color to none for kinds that take no color. Without it, switching
    /// kinds would lose the chosen color.
    /// </summary>
    private TileColorInfo m_tempColor = TileColorInfo.none;

    /// <summary>
    /// While true, Update moves m_stageDragCursor to the mouse each frame. Callers set and clear it
    /// along with CurrentDragStageNum.
    /// </summary>
    public bool IsStageDrag = false;
    public int CurrentDragStageNum = 0;

    private GameObject m_stageDragCursor = null;
    public GameObject StageDragCursor
    {
        get
        {
            return m_stageDragCursor;
        }
    }

    public const int kBowlingPinSize = 2;
    public const int kTestBossSIze = 4;
    public const int kBowlingPinCount = 10;

    private TMPro.TMP_InputField m_inputStageNum = null;

    private const int m_kToggleColorNum = 8;

    public const string kStageDataString = "StageData";

    /// <summary>
    /// Handles two per-frame jobs: the stage drag cursor follows the mouse, and W/S/A/D/F editor
    /// shortcuts. Only one shortcut is handled per frame, in the order W, S, D, A, F.
    /// </summary>
    private void Update()
    {
        if (IsStageDrag)
        {
            // ScreenToWorldPoint keeps the camera's z, so z is set to 0 to keep the cursor on the
            // UI plane.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            m_stageDragCursor.transform.position = mousePos;
        }

        if (Input.anyKeyDown)
        {
            int nextValue = 0;
            bool iscolor = false;
            // constraint is the kind grid's column count, and verticalCount is the number of rows.
            // For example, 36 kind toggles with 9 columns gives 4 rows.
            int constraint = m_kindPanelGrid.constraintCount;
            int verticalCount = m_kindPanel.TypeToggleList.Count / constraint;

            if (Input.GetKeyDown(KeyCode.W))
            {
                iscolor = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
                // Without Shift, W moves up one row of the kind grid (minus the column count).
                // With Shift, the color list is stepped by minus the row count instead.
                nextValue = iscolor ? -verticalCount : -constraint;
                OnKeyColorDown(nextValue, iscolor);
            }

            else if (Input.GetKeyDown(KeyCode.S))
            {
                iscolor = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
                nextValue = iscolor ? verticalCount : constraint;
                OnKeyColorDown(nextValue, iscolor);
            }

            else if (Input.GetKeyDown(KeyCode.D))
            {
                iscolor = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
                // D and A always move one step right or left, in whichever list Shift selects.
                nextValue = 1;
                OnKeyColorDown(nextValue, iscolor);
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                iscolor = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
                nextValue = -1;
                OnKeyColorDown(nextValue, iscolor);
            }
            else if (Input.GetKeyDown(KeyCode.F))
            {
                m_canvasTrnas.GetComponent<CanvasEvents>().OnClickFillButton();

            }
            return;
        }
    }
    /// <summary>
    /// The four lists are created before anything else because later steps, and the coroutine that
    /// LoadInitScene starts, add to them. Every Find path must exist in the scene, or GetComponent
    /// on a null Transform throws.
    /// </summary>
    public override void Initialize()
    {
        StageEditorPortalManager.Create();
        StageEditorConveyorPortalManager.Create();
        m_colorToggleList = new List<UnityEngine.UI.Toggle>();
        m_stageToggleList = new List<StageEditorStageToggle>();
        m_portalToggleList = new List<EditorPortalListItem>();
        m_conveyorPortalToggleList = new List<EditorConveyorPortalListItem>();

        m_errorSound = GameObject.Find("ErrorSound").GetComponent<AudioSource>();
        // The stored stage number is read again in loadfirst once the data has loaded, so this
        // early value only covers the time before that.
        m_currentStageNum = PlayerPrefs.GetInt(m_kCurrentEditorStageKey, 1);

        m_inputFieldNavi = GameObject.Find("StageEditorMain").GetComponent<InputFieldNavigation>();
        m_canvasTrnas = GameObject.Find("Canvas").transform;

        for (int i = 0; i < m_kToggleColorNum; ++i)
        {
            m_colorToggleList.Add(m_canvasTrnas.Find("ColorPanel/MainPanel/Toggle" + i).GetComponent<UnityEngine.UI.Toggle>());
        }

        m_pasteButton = m_canvasTrnas.Find("ButtonsBack/PasteButton").GetComponent<UnityEngine.UI.Button>();

        m_stageDragCursor = m_canvasTrnas.Find("DragImage").gameObject;
        m_stageDragCursor.SetActive(false);

        m_currentTileView = m_canvasTrnas.transform.Find("CurrentBlockPanel/Back/Tile").GetComponent<DefaultTileView>();
        m_stageMain = m_canvasTrnas.Find("StagePanel").GetComponent<EditorStageMainPanel>();
        m_kindPanel = m_canvasTrnas.Find("TypePanel").GetComponent<EditorKindPanel>();
        // The kind panel's first child holds the GridLayoutGroup whose constraintCount drives W/S
        // movement in Update.
        m_kindPanelGrid = m_kindPanel.transform.GetChild(0).GetComponent<GridLayoutGroup>();
        m_clearCondition = m_canvasTrnas.Find("ClearConditionPanel").GetComponent<EditorClearCondition>();

        m_nextBlockPanel = m_canvasTrnas.Find("NextBlockPanel").GetComponent<EditorNextBlockPanel>();

        m_nextLimitPanel = m_canvasTrnas.Find("NextLimitPanel").GetComponent<EditorNextLimitPanel>();

        m_countTitle = m_canvasTrnas.Find("StaticPanel/CountText").GetComponent<TMPro.TextMeshProUGUI>();
        m_countInputField = m_canvasTrnas.Find("CountPanel/MainPanel/InputField").GetComponent<TMPro.TMP_InputField>();
        m_countToggleList = new List<UnityEngine.UI.Button>();
        m_countToggleTextList = new List<TMPro.TextMeshProUGUI>();
        m_countToggleContent = m_canvasTrnas.Find(string.Format("CountPanel/MainPanel/Scroll View/Viewport/Content")).GetComponent<RectTransform>();

        // All 27 count buttons start white. White means not selected and gray means the current
        // count throughout this class.
        for (int i = 0; i < m_kCountToggleMax; ++i)
        {
            m_countToggleList.Add(m_canvasTrnas.Find(string.Format("CountPanel/MainPanel/Scroll View/Viewport/Content/Layout/CountToggle ({0})", i)).GetComponent<UnityEngine.UI.Button>());
            m_countToggleTextList.Add(m_countToggleList[i].transform.Find("Label").GetComponent<TMPro.TextMeshProUGUI>());
            m_countToggleList[i].image.color = Color.white;
        }

        m_movesInputField = m_canvasTrnas.Find("MovePanel/MainPanel/InputField").GetComponent<TMPro.TMP_InputField>();

        m_characterInputFiled = m_canvasTrnas.Find("CharacterPanel/MainPanel/InputField").GetComponent<TMPro.TMP_InputField>();

        m_stageScrollRect = m_canvasTrnas.Find("StageScrollView").GetComponent<ScrollRect>();
        m_listToggleGroup = m_stageScrollRect.GetComponent<ToggleGroup>();
        m_stageListGridTrans = m_stageScrollRect.transform.Find("Viewport/Content");


        m_fileNameRectTrans = m_canvasTrnas.Find("FileNameScrollView/Viewport/Content");

        Transform popUpCanvas = GameObject.Find("PopUpCanvas").transform;
        m_popUp = popUpCanvas.Find("EditorPopUp").GetComponent<EditorPopUp>();
        m_lineBlockPanel = popUpCanvas.Find("LineBlockPopUp").GetComponent<EditorLineBlockPopUp>();
        m_MagicHatPanel = popUpCanvas.Find("MagicBoxPopUp").GetComponent<EditorMagicBoxPanel>();
        m_textSkill = m_canvasTrnas.Find("CharacterPanel/TestSkill").GetComponent<TMPro.TextMeshProUGUI>();
        m_inputStageNum = m_canvasTrnas.Find("StaticPanel/StagelTextInput").GetComponent<TMPro.TMP_InputField>();

        // The child panels are initialised after all references are found and before
        // LoadInitScene. ChangeStage later calls their InitPanel, which relies on this setup.
        m_popUp.Initialzie();
        m_stageMain.Initialize();
        m_kindPanel.Initialize();
        m_clearCondition.Initialize();
        m_lineBlockPanel.Initialize();
        m_nextLimitPanel.Initialze();
        m_nextBlockPanel.Initialze();
        m_MagicHatPanel.Initialize();

        m_scoreInputfields = new TMPro.TMP_InputField[m_kScoreMaxIndex];
        for (int i = 0; i < m_kScoreMaxIndex; ++i)
        {
            m_scoreInputfields[i] = m_canvasTrnas.Find("ScorePanel/TextPanel/InputField" + i).GetComponent<TMPro.TMP_InputField>();
            // Placeholder star scores 1500, 3000, 4500 and 6000. ChangeStage overwrites them with
            // the spec values, or with 1000/2000/4000/6000 when there is no spec.
            m_scoreInputfields[i].text = ((i + 1) * 1500).ToString();
        }

        m_currentStageLabel = m_canvasTrnas.Find("StageLabelPanel/Label").GetComponent<TMPro.TextMeshProUGUI>();

        m_portalToggleGroup = m_canvasTrnas.Find("PortalListPanel/Viewport/Content").GetComponent<ToggleGroup>();
        m_textportal = m_canvasTrnas.Find("PortalWarnning").GetComponent<TMPro.TextMeshProUGUI>(); ;
        m_textportal.gameObject.SetActive(false);
        m_portalAddButton = m_canvasTrnas.Find("PortalListPanel/Add").GetComponent<UnityEngine.UI.Button>();
        m_portalDeleteButton = m_canvasTrnas.Find("PortalListPanel/Delete").GetComponent<UnityEngine.UI.Button>();

        m_conveyorPortalToggleGroup = m_canvasTrnas.Find("ConveyorPortalListPanel/Viewport/Content").GetComponent<ToggleGroup>();
        m_conveyorPortalAddButton = m_canvasTrnas.Find("ConveyorPortalListPanel/Add").GetComponent<UnityEngine.UI.Button>();
        m_conveyorPortalDeleteButton = m_canvasTrnas.Find("ConveyorPortalListPanel/Delete").GetComponent<UnityEngine.UI.Button>();

        // Must stay last: it starts loadfirst, which builds the stage toggles and calls
        // ChangeStage using the fields assigned above.
        LoadInitScene();
    }

    public override void Destroy()
    {
    }

    /// <summary>
    /// Adds one file-name toggle under the file list. The toggle starts switched on only when its
    /// name equals m_currentFileName, so loadfirst must settle the file name before it calls this.
    /// </summary>
    private void SetFileNameScroll(string fileName)
    {
        var newGO = Instantiate(FindObjectOfType<EditorPrefabBox>().FileNameToggle);
        newGO.transform.SetParent(m_fileNameRectTrans, false);
        newGO.transform.localScale = Vector3.one;

        EditorFileNameToggle item = newGO.GetComponent<EditorFileNameToggle>();
        item.GetComponent<UnityEngine.UI.Toggle>().isOn = (m_currentFileName.Equals(fileName));

        item.Initialize(fileName, m_fileNameRectTrans.GetComponent<ToggleGroup>());
    }

    /// <summary>
    /// Stores the color both in the brush and in m_tempColor so a later kind change keeps it, then
    /// redraws the brush.
    /// </summary>
    public void SetCurrentTileColor(TileColorInfo tInfo)
    {
        m_currentTileInfo.color = (int)tInfo;
        m_tempColor = tInfo;
        setCurrentTile(m_currentTileInfo);
    }

    /// <summary>
    /// The remembered color is put back before redrawing, and setCountValues then relabels the
    /// count buttons for the new kind.
    /// </summary>
    public void SetCurrentTileKind(TileKind tKind)
    {
        m_currentTileInfo.kind = (int)tKind;
        m_currentTileInfo.color = (int)m_tempColor;
        setCurrentTile(m_currentTileInfo);
        setCountValues(tKind);
    }

    /// <summary>
    /// setCurrentTile reloads the brush count from the count input field, so the text of that field
    /// decides the final count.
    /// </summary>
    public void SetCurrentTileCount(byte count)
    {
        m_currentTileInfo.count = count;
        setCurrentTile(m_currentTileInfo);
    }

    public void UpdateCurrentTile()
    {
        setCurrentTile(m_currentTileInfo);
    }


    /// <summary>
    /// Loads an existing tile into the brush and its selectors. Tiles whose kind has no toggle in
    /// the kind panel are ignored, and the brush stays as it was.
    /// </summary>
    public void SetCurrentTileEvent(TileInfo tInfo)
    {
        Toggle toggle = m_kindPanel.TypeToggleList.Find(x => (int)x.GetComponent<StageEditorTypeBlock>().TileKind == tInfo.kind);

        if (toggle == null)
        {
            return;
        }

        m_currentTileInfo = tInfo;
        m_countInputField.text = tInfo.count.ToString();
        // color indexes the colour toggle list directly and must be below 8. Counts from 27 to 255
        // have no matching toggle, so nothing is highlighted for them.
        if (tInfo.count < m_kCountToggleMax)
        {
            m_countToggleList[tInfo.count].image.color = Color.gray;
        }
        m_colorToggleList[tInfo.color].isOn = true;
        toggle.isOn = true;
    }

    public TileKind GetCurrentSelectedTile()
    {
        return (TileKind)m_currentTileInfo.kind;
    }
    /// <summary>
    /// Redraws the brush preview and syncs the count buttons and count field. The count field text
    /// must parse as a byte (0 to 255), or byte.Parse throws. For example, a normal_timebomb with
    /// count 5 gets its overlay, base sprite and countdown text, count button 5 turns gray, and the
    /// field shows "5".
    /// </summary>
    public void setCurrentTile(TileInfo tInfo)
    {
        // Scrolls the count button list back to the top on every redraw.
        m_countToggleContent.localPosition = Vector3.zero;

        m_currentTileInfo = tInfo;
        m_currentTileInfo.count = byte.Parse(m_countInputField.text);

        for (int i = 0; i < m_kCountToggleMax; ++i)
        {
            m_countToggleList[i].image.color = Color.white;
        }

        // Only these kinds, and the multi-tile kinds, keep their color. Every other kind is stored
        // with TileColorInfo.none.
        if (m_currentTileInfo.kind == (int)TileKind.normal ||
            m_currentTileInfo.kind == (int)TileKind.normal_fake ||
            m_currentTileInfo.kind == (int)TileKind.normal_timebomb ||
            m_currentTileInfo.kind == (int)TileKind.FreeFall ||
            m_currentTileInfo.kind == (int)TileKind.normal_Spining ||
            m_currentTileInfo.kind == (int)TileKind.preBomb ||
            m_currentTileInfo.kind == (int)TileKind.ReinforcedBox ||
            m_currentTileInfo.kind == (int)TileKind.magicBox ||
            Tile.IsMultiTile((TileKind)m_currentTileInfo.kind) ||
            m_currentTileInfo.kind == (int)TileKind.UnderlayerObject ||
            m_currentTileInfo.kind == (int)TileKind.DoorObject ||
            m_currentTileInfo.kind == (int)TileKind.ItemFrame ||
            m_currentTileInfo.kind == (int)TileKind.PartyBalloon)
        {
            m_currentTileInfo.color = tInfo.color;
        }
        else
        {
            m_currentTileInfo.color = (int)TileColorInfo.none;
        }

        // A non-zero count draws an overlay only for the kinds listed below, and UnderlayerObject
        // draws the underlay sprite picked by color and count. For any other kind the count is
        // forced to 0 and the overlay cleared.
        if (tInfo.count != 0)
        {
            if (tInfo.kind == (int)TileKind.normal_timebomb ||
                tInfo.kind == (int)TileKind.FreeFall ||
                tInfo.kind == (int)TileKind.CuteBomb ||
                tInfo.kind == (int)TileKind.superTime ||
                tInfo.kind == (int)TileKind.changeBomb ||
                tInfo.kind == (int)TileKind.RandomChange ||
                tInfo.kind == (int)TileKind.BlackBox ||
                tInfo.kind == (int)TileKind.SprayBomb ||
                tInfo.kind == (int)TileKind.CountdownObject ||
                tInfo.kind == (int)TileKind.StackObject ||
                tInfo.kind == (int)TileKind.PartyBalloon)
            {
                m_currentTileView.SetOverlay(TileSpriteManager.Instance.GetOverlaySprite((TileKind)tInfo.kind, (TileColorInfo)tInfo.color, tInfo.count));
            }
            else if (tInfo.kind == (int)TileKind.UnderlayerObject)
            {
                m_currentTileView.SetOverlay(TileSpriteManager.Instance.GetUnderlayObjectSprite(tInfo.color, tInfo.count));
            }
            else
            {
                tInfo.count = 0;
                m_currentTileView.SetOverlay(null);
            }
        }
        else
        {
            m_currentTileView.SetOverlay(null);
        }

        // For BlackBox the base sprite is left as it was, and only the overlay above changes.
        if (tInfo.kind != (int)TileKind.BlackBox)
        {
            m_currentTileView.SetSprite(TileSpriteManager.Instance.GetBaseSprite((TileKind)tInfo.kind, (TileColorInfo)m_currentTileInfo.color, tInfo.count));

            if (tInfo.kind == (int)TileKind.normal_timebomb)
            {
                m_currentTileView.SetCountdownText(tInfo.count, TileColorInfo.none);
            }
        }
        // Copies back a count that may have been zeroed above. Only counts below 27 have a button
        // to turn gray.
        m_currentTileInfo.count = tInfo.count;
        if (m_currentTileInfo.count < m_kCountToggleMax)
        {
            m_countToggleList[m_currentTileInfo.count].image.color = Color.gray;
        }
        m_countInputField.text = m_currentTileInfo.count.ToString();

    }

    /// <summary>
    /// The kind and clear-condition panels are reset at once, and the data-dependent work waits in
    /// loadfirst.
    /// </summary>
    public void LoadInitScene()
    {
        m_kindPanel.initPanel();
        m_clearCondition.InitPanel();
        StartCoroutine(loadfirst());
    }

    /// <summary>
    /// Polls once per frame until the stage data is loaded, then restores the last stage and file
    /// from PlayerPrefs and builds the file and stage lists. If the saved file has no spec for that
    /// stage, it falls back to the default "StageData" file.
    /// </summary>
    private IEnumerator loadfirst()
    {
        while(!EditorStageDataManager.Instance.IsDataLoaded)
        {
            yield return null;
        }

        m_currentStageNum = PlayerPrefs.GetInt(m_kCurrentEditorStageKey, 1);
        m_currentFileName = PlayerPrefs.GetString(m_kCurrentFileName, kStageDataString);

        m_currentStageSpec = EditorStageDataManager.Instance.GetStageSpec(m_currentStageNum, m_currentFileName);
        if (m_currentStageSpec == null)
        {
            m_currentFileName = kStageDataString;
            m_currentStageSpec = EditorStageDataManager.Instance.GetStageSpec(m_currentStageNum, m_currentFileName);
        }

        m_currentStageMax = EditorStageDataManager.Instance.CurrentStageSpecList.Count;

        foreach (var spec in EditorStageDataManager.Instance.StageSpecDict)
        {
            SetFileNameScroll(spec.Key);
        }

        // Runs once per stage in TotalStages. addStageList creates a toggle only while there are
        // fewer toggles than specs in the current list.
        for (int i = 1; i <= EditorStageDataManager.Instance.TotalStages; ++i)
        {
            addStageList();
        }

        // The short wait comes before ChangeStage, which scrolls to and switches on a stage
        // toggle.
        yield return Yielders.WaitForSeconds(0.3f);
        // If even the default file had no spec for the saved stage, the editor opens on stage 1.
        if (m_currentStageSpec == null)
        {
            m_currentStageNum = 1;
        }
        ChangeStage(m_currentStageNum);
    }
    /// <summary>
    /// Adds or reveals one stage toggle. A new toggle is created only while the toggle list is
    /// shorter than the stage list. Otherwise a hidden toggle is reused at index Count-1, which
    /// RemoveStage hid earlier.
    /// </summary>
    private void addStageList()
    {
        if (m_stageToggleList.Count < EditorStageDataManager.Instance.CurrentStageSpecList.Count)
        {
            var newGO = GameObject.Instantiate(GameObject.FindObjectOfType<EditorPrefabBox>().StageToggle);
            newGO.transform.SetParent(m_stageListGridTrans, false);
            newGO.transform.localScale = Vector3.one;

            StageEditorStageToggle item = newGO.GetComponent<StageEditorStageToggle>();
            m_stageToggleList.Add(item);
            // After Add, Count is the new toggle's 1-based stage number. For example, the third
            // toggle created gets 3.
            item.Initialize(m_stageToggleList.Count, m_listToggleGroup, PlayType.Normal);
        }
        else
        {
            m_stageToggleList[EditorStageDataManager.Instance.CurrentStageSpecList.Count - 1].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Shows stage value of the current file, and value must be from 1 to the stage toggle count,
    /// since it indexes m_stageToggleList. Both the stage and the file name go to PlayerPrefs here,
    /// so the editor reopens at the same place.
    /// </summary>
    public void ChangeStage(int value)
    {
        m_currentStageNum = value;
        PlayerPrefs.SetInt(m_kCurrentEditorStageKey, m_currentStageNum);
        PlayerPrefs.SetString(m_kCurrentFileName, m_currentFileName);
        m_inputStageNum.text = m_currentStageNum.ToString();

        m_currentStageLabel.text = "STAGE" + m_currentStageNum.ToString();

        m_currentStageSpec = EditorStageDataManager.Instance.GetStageSpec(m_currentStageNum, m_currentFileName);
        // Without a spec for this stage, the fields fall back to 20 moves and the default star
        // scores below.
        m_movesInputField.text = (m_currentStageSpec == null) ? "20" : m_currentStageSpec.MoveLimit.ToString();

        // The character id comes from PlayerPrefs rather than from the stage spec, so it carries
        // over across stages.
        m_currentCharacterId = PlayerPrefs.GetInt(m_kCurrentCharacterKey, m_kDefaultCharacterID);

        BPCore.Logic.CharacterData charaterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(m_currentCharacterId);

        if (charaterData != null)
        {
            var skillData = LogicDataManager.Instance.SkillDataStorage.GetSkillData(charaterData);

            if (skillData != null)
            {
                m_textSkill.text = BPCore.Logic.CharacterData.GetCharacterDescription(skillData);
            }
            else
            {
                m_textSkill.text = "NoSkill";
            }
        }
        else
        {
            m_textSkill.text = "NoCharacter";
        }


        m_characterInputFiled.text = m_currentCharacterId.ToString();
        m_scoreInputfields[0].text = (m_currentStageSpec == null) ? "1000" : m_currentStageSpec.Star1Score.ToString();
        m_scoreInputfields[1].text = (m_currentStageSpec == null) ? "2000" : m_currentStageSpec.Star2Score.ToString();
        m_scoreInputfields[2].text = (m_currentStageSpec == null) ? "4000" : m_currentStageSpec.Star3Score.ToString();
        m_scoreInputfields[3].text = (m_currentStageSpec == null) ? "6000" : m_currentStageSpec.StarMaxScore.ToString();

        // The main grid is rebuilt only when a spec exists. With no spec, it keeps showing the
        // previous stage's tiles, while the other panels still get InitPanel with a null spec.
        if (m_currentStageSpec != null)
        {
            m_stageMain.ReSetStageMain();
            m_stageMain.InitTiles(m_currentStageSpec);

        }

        m_clearCondition.SetClearCondition(m_currentStageSpec);

        m_nextBlockPanel.InitPanel(m_currentStageSpec);
        NextLimitPanel.InitPanel(m_currentStageSpec);
        m_MagicHatPanel.InitPanel(m_currentStageSpec);
        m_lineBlockPanel.InitPanel(m_currentStageSpec);

        // Runs after the panels are filled, so the tab order is rebuilt over the current panel
        // fields.
        ResetInputFieldNavi();

        // Maps stage number to the scrollbar value, where 1 is the top. For example, stage 1 gives
        // 1, and stage 51 of 100 gives 1 - 50/100 = 0.5.
        float scrollValue = 1 - (value - 1) / (float)(m_currentStageMax);
        StartCoroutine(toggleListUpdate(m_stageToggleList[value - 1].StageToggle, scrollValue));
        m_nextBlockPanel.DisableMagicPanel();
        StageMain.DisableToggles();

        // In capture-all mode, SaveCaptureScreen calls ChangeStage on the next stage when it
        // finishes, so this chain walks through every stage in turn.
        if (EditorCaptureScreenMananger.Instance.IsAllLevelCaptureScreen)
        {
            StartCoroutine(SaveCaptureScreen(m_currentStageNum));
        }
    }

    /// <summary>
    /// Waits one frame, then jumps the scrollbar only if it is more than 15/m_currentStageMax away
    /// from the target. For example, with 300 stages the threshold is 0.05: from the top, stage 20
    /// (target about 0.937) jumps, but stage 10 (target 0.97) does not.
    /// </summary>
    private IEnumerator toggleListUpdate(UnityEngine.UI.Toggle onToggle, float scrollValue)
    {
        yield return null;
        float limitValue = 1 - 15f / m_currentStageMax;
        if (Mathf.Abs(m_stageScrollRect.verticalScrollbar.value - scrollValue) > 1 - limitValue)
        {
            m_stageScrollRect.verticalScrollbar.value = scrollValue;
        }
        onToggle.isOn = true;
    }

    /// <summary>
    /// Waits a frame, then waits until the capture manager is ready, then saves the level image.
    /// The image is keyed by m_currentStageNum and m_currentFileName at that moment.
    /// </summary>
    public IEnumerator SaveCaptureScreen(int Stage, bool isSaveData = false)
    {
        yield return null;
        while(!EditorCaptureScreenMananger.Instance.IsReadyForCapture)
        {
            yield return null;
        }

        yield return StartCoroutine(EditorCaptureScreenMananger.Instance.SaveScreenLevelImage(m_currentStageNum, m_currentFileName));


        if (isSaveData)
        {
            m_popUp.SetMassegePopUp("Save Success");
        }
        // Moves to the next stage until the last one of the current list is captured, then turns
        // capture-all mode off.
        if (EditorCaptureScreenMananger.Instance.IsAllLevelCaptureScreen)
        {
            int maxLevel = EditorStageDataManager.Instance.CurrentStageSpecList.Count;
            int nextStage = m_currentStageNum + 1;

            if (nextStage <= maxLevel)
            {
                ChangeStage(nextStage);
            }
            else
            {
                EditorCaptureScreenMananger.Instance.IsAllLevelCaptureScreen = false;
            }
        }
    }
    /// <summary>
    /// StartCoroutine runs SaveCaptureScreen only up to its first yield, so SaveData below runs
    /// before the screenshot is taken and before the "Save Success" popup appears.
    /// </summary>
    public void SaveCurrentStage()
    {
        if (CheckStageDatas() )
        {
            m_nextBlockPanel.DisableMagicPanel();
            StageMain.DisableToggles();

            StartCoroutine(SaveCaptureScreen(m_currentStageNum, true));
            EditorStageDataManager.Instance.SaveData();
        }

    }

    /// <summary>
    /// Copies the UI values into the current spec in order and stops at the first failed check.
    /// Values written before the failing check stay in the spec. The moves, score and character
    /// fields must parse as an int, or int.Parse throws.
    /// </summary>
    public bool CheckStageDatas()
    {
        // A spec must exist for the current stage and file. A null result here would fail at the
        // MoveLimit assignment.
        m_currentStageSpec = EditorStageDataManager.Instance.GetStageSpec(m_currentStageNum, m_currentFileName);

        int moveLimt = int.Parse(m_movesInputField.text);

        if (moveLimt == 0)
        {
            m_popUp.SetMassegePopUp("Check Moves!!");
            return false;
        }

        m_currentStageSpec.MoveLimit = moveLimt;


        if (m_clearCondition.SaveClearCondition(m_currentStageSpec) == false)
        {
            m_popUp.SetMassegePopUp("Check clearCondition!!");
            return false;
        }

        // Any star score of 0 is rejected before any score is written into the spec.
        for (int i = 0; i < m_kScoreMaxIndex; ++i)
        {
            if (int.Parse(m_scoreInputfields[i].text) == 0)
            {
                m_popUp.SetMassegePopUp("Check score!!");
                return false;
            }
        }

        m_currentStageSpec.Star1Score = int.Parse(m_scoreInputfields[0].text);
        m_currentStageSpec.Star2Score = int.Parse(m_scoreInputfields[1].text);
        m_currentStageSpec.Star3Score = int.Parse(m_scoreInputfields[2].text);
        m_currentStageSpec.StarMaxScore = int.Parse(m_scoreInputfields[3].text);

        // The star scores must rise strictly. For example, 1000/2000/4000/6000 passes, but
        // 1000/2000/2000/6000 fails at the second comparison.
        if (m_currentStageSpec.Star1Score >= m_currentStageSpec.Star2Score ||
           m_currentStageSpec.Star2Score >= m_currentStageSpec.Star3Score ||
           m_currentStageSpec.Star3Score >= m_currentStageSpec.StarMaxScore)
        {
            m_popUp.SetMassegePopUp("Check Star Score!!");
            return false;
        }

        if (m_nextBlockPanel.SaveNextTiles(m_currentStageSpec) == false)
        {
            m_popUp.SetMassegePopUp("Check next tiles!!");
            return false;
        }

        if (m_stageMain.SaveMainStage(m_currentStageSpec) == false)
        {
            m_popUp.SetMassegePopUp("Check Main");
            return false;
        }

        if (m_nextLimitPanel.SaveSpawnTileLimit(m_currentStageSpec) == false)
        {
            m_popUp.SetMassegePopUp("Check next limit!!");
            return false;
        }

        if (m_MagicHatPanel.SaveMagicHatTiles(m_currentStageSpec) == false)
        {
            m_popUp.SetMassegePopUp("Check magic box!!");
            return false;
        }

        // No check follows SaveLineSpawn, so it cannot stop the save.
        m_lineBlockPanel.SaveLineSpawn(m_currentStageSpec);

        // The character id must exist in CharacterDataDict. Only then is it saved to PlayerPrefs
        // and added as the current client character.
        m_currentCharacterId = int.Parse(m_characterInputFiled.text);

        BPCore.Logic.CharacterData charaterData;
        if (LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(m_currentCharacterId, out charaterData) == false)
        {
            m_popUp.SetMassegePopUp("Check Character");
            return false;
        }
        PlayerPrefs.SetInt(m_kCurrentCharacterKey, m_currentCharacterId);

        // The new character's second argument is the current UTC tick count as a string.
        ClientDataManager.Instance.SetCurrentCharacter(ClientDataManager.Instance.AddNewCharacter(m_currentCharacterId, System.DateTime.UtcNow.Ticks.ToString()));


        // Gives 99 of every IngameItemType value to the client data.
        foreach (IngameItemType item in Enum.GetValues(typeof(IngameItemType)))
        {
            ClientDataManager.Instance.AddUserItem(item, 99);
        }
        return true;
    }

    /// <summary>
    /// Rebuilds the tab order from scratch: clear-condition fields, moves, next-block, next-limit,
    /// the four scores, and then the main stage fields. Changing the order of these calls changes
    /// the tab order.
    /// </summary>
    public void ResetInputFieldNavi()
    {
        m_inputFieldNavi.ClearSelectTabList();

        m_clearCondition.SetInputfieldNavi();

        m_inputFieldNavi.AddSelectTablList(m_movesInputField.gameObject);

        m_nextBlockPanel.SetInputfieldNavi();

        m_nextLimitPanel.SetInputfieldNavi();

        for (int i = 0; i <= m_kScoreMaxIndex - 1; ++i)
        {
            m_inputFieldNavi.AddSelectTablList(m_scoreInputfields[i].gameObject);
        }

        m_stageMain.SetInputfieldNavi();
    }

    public void PlayErrorSound()
    {
        m_errorSound.Play();
    }

    /// <summary>
    /// The data manager inserts at the current stage. One toggle is added or revealed to match the
    /// new count, and the view moves to the following stage number.
    /// </summary>
    public void InsertStage()
    {
        EditorStageDataManager.Instance.InsertStage(m_currentStageNum);
        addStageList();
        ChangeStage(m_currentStageNum + 1);
    }

    /// <summary>
    /// After the removal, the list count equals the index of the old last toggle, which is hidden
    /// and later reused by addStageList. For example, with 10 stages, removing one hides toggle
    /// index 9 (stage 10), and the view moves back one stage, never below 1.
    /// </summary>
    public void RemoveStage()
    {
        EditorStageDataManager.Instance.RemoveStage(m_currentStageNum);

        m_stageToggleList[EditorStageDataManager.Instance.CurrentStageSpecList.Count].gameObject.SetActive(false);
        int next = m_currentStageNum - 1;
        if (next < 1)
        {
            next = 1;
        }
        ChangeStage(next);
    }

    /// <summary>
    /// The paste button stays disabled until a stage has been copied.
    /// </summary>
    public void CopyStage()
    {
        EditorStageDataManager.Instance.CopyStageData(m_currentStageNum);
        m_pasteButton.interactable = true;
    }

    /// <summary>
    /// The current stage is reloaded so the panels show the pasted data.
    /// </summary>
    public void PasteStage()
    {
        EditorStageDataManager.Instance.PasteStage(m_currentStageNum);
        ChangeStage(m_currentStageNum);
    }

    /// <summary>
    /// Ids already in the list are ignored, so each portal id has at most one list item. A new item
    /// is switched on at once.
    /// </summary>
    public void AddPortalList(int id)
    {
        if (!m_portalToggleList.Exists(x => x.PortalId == id))
        {
            var newGO = Instantiate(GameObject.FindObjectOfType<EditorPrefabBox>().EditorPortalListItem);
            newGO.transform.SetParent(m_portalToggleGroup.transform, false);
            newGO.transform.localScale = Vector3.one;

            EditorPortalListItem item = newGO.GetComponent<EditorPortalListItem>();
            item.Initialize(id, m_portalToggleGroup);
            m_portalToggleList.Add(item);
            item.GetComponent<UnityEngine.UI.Toggle>().isOn = true;

        }
    }

    /// <summary>
    /// Selects the first portal item and makes its id the current portal. Nothing happens when the
    /// list is empty.
    /// </summary>
    public void OnPortalItem()
    {
        if (m_portalToggleList.Count > 0)
        {
            m_portalToggleList[0].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            StageEditorPortalManager.Instance.CurrentPortalId = m_portalToggleList[0].PortalId;
        }

    }
    private List<EditorPortalListItem> m_portalToggleList = null;
    private ToggleGroup m_portalToggleGroup = null;

    private TMPro.TextMeshProUGUI m_textportal;
    private UnityEngine.UI.Button m_portalAddButton;
    private UnityEngine.UI.Button m_portalDeleteButton;

    /// <summary>
    /// Removes the item whose id matches the current portal id from the list, the scene, the portal
    /// manager and the main grid. The first remaining item is then switched on.
    /// </summary>
    public void OnClickDeletePortalItem()
    {
        var item = m_portalToggleList.Find(x => x.PortalId == StageEditorPortalManager.Instance.CurrentPortalId);


        if (item != null)
        {
            m_portalToggleList.Remove(item);
            Destroy(item.gameObject);
            StageEditorPortalManager.Instance.DeletePortal(StageEditorPortalManager.Instance.CurrentPortalId);
            StageMain.DisablePortalItem(StageEditorPortalManager.Instance.CurrentPortalId);
        }
        if (m_portalToggleList.Count > 0)
        {
            m_portalToggleList[0].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        }

    }

    public List<UnityEngine.UI.Toggle> m_colorToggleList = null;

    /// <summary>
    /// Moves the selection in either the color list (wrap width 3) or the kind list (wrap width 9)
    /// by addValue. FindIndex gives -1 when no toggle is on, and addValue is added to that. Example
    /// with 30 kind toggles: 25+9=34 is over 30, giving 34%9=7. 21+9=30 equals the count, giving
    /// 30%30=0. 3-9=-6 gives -6+27=21. 0-1=-1 wraps to the last toggle, 29.
    /// </summary>
    public void OnKeyColorDown(int addValue, bool isColor)
    {
        int currentIndex;
        List<UnityEngine.UI.Toggle> toggleList;
        int constraint;

        if (isColor)
        {
            toggleList = m_colorToggleList;
            constraint = 3;
        }
        else
        {
            toggleList = m_kindPanel.TypeToggleList;
            constraint = 9;
        }

        currentIndex = toggleList.FindIndex(x => x.isOn == true);

        currentIndex += addValue;

        int nextIndex = 0;

        // Only values strictly above Count reach this branch, and they wrap to a column of the
        // first row. A value equal to Count falls to the modulo below and becomes 0.
        if (currentIndex > toggleList.Count)
        {
            nextIndex = currentIndex % constraint;
        }
        else if (currentIndex < 0)
        {
            if (currentIndex == -1)
            {
                nextIndex = toggleList.Count - 1;
            }
            else
            {
                // A negative step goes down three rows from where it would land. If that goes past
                // the end, it comes back up one row.
                nextIndex = currentIndex + constraint * 3;
            }

            if (nextIndex >= toggleList.Count)
            {
                nextIndex -= constraint;
            }
        }
        else
        {
            nextIndex = currentIndex % toggleList.Count;
        }


        toggleList[nextIndex].isOn = true;
    }

    /// <summary>
    /// Destroys every portal list item and empties the list. It does not touch the portal manager's
    /// data.
    /// </summary>
    public void ClearPortalList()
    {
        foreach (var item in m_portalToggleList)
        {
            Destroy(item.gameObject);
        }
        m_portalToggleList.Clear();
    }

    /// <summary>
    /// While the warning is shown, the portal add and delete buttons are disabled. Passing isActive
    /// false hides the text and enables them again.
    /// </summary>
    public void SetPortalWarnning(string text, bool isActive = true)
    {
        m_textportal.text = text;
        m_textportal.gameObject.SetActive(isActive);
        m_portalAddButton.interactable = !isActive;
        m_portalDeleteButton.interactable = !isActive;
    }


    /// <summary>
    /// Reads the id from the character input field. Ids of 1 or less are rejected with a popup. A
    /// known id updates the skill text, while an unknown id leaves the text unchanged. The id is
    /// saved to PlayerPrefs only by CheckStageDatas.
    /// </summary>
    public void SetCurrnetCharacter(int characterNum)
    {
        m_currentCharacterId = int.Parse(m_characterInputFiled.text);

        if (m_currentCharacterId <= 1)
        {
            m_popUp.SetMassegePopUp("Check Character");
            return;
        }
        BPCore.Logic.CharacterData charaterData;
        if (LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(m_currentCharacterId, out charaterData))
        {
            var skillData = LogicDataManager.Instance.SkillDataStorage.GetSkillData(charaterData);

            if (skillData != null)
            {
                m_textSkill.text = BPCore.Logic.CharacterData.GetCharacterDescription(skillData);
            }
            else
            {
                m_textSkill.text = "NoSkill";
            }
        }
    }


    /// <summary>
    /// First hides all 27 count buttons, turns them white and labels them with their index. Then
    /// only the buttons that fit the kind are shown, and the panel title is set.
    /// </summary>
    private void setCountValues(TileKind tKind)
    {
        for (int i = 0; i < m_kCountToggleMax; ++i)
        {
            m_countToggleList[i].image.color = Color.white;
            m_countToggleList[i].gameObject.SetActive(false);
            m_countToggleTextList[i].text = i.ToString();
        }

        string title = string.Empty;

        // Conveyor belts and item makers use count 0 to 11 as a direction, so the first 12 buttons
        // are relabelled with direction names.
        if (tKind == TileKind.ConveyorBelt || tKind == TileKind.ItemMaker)
        {
            for (int i = 0; i < 12; ++i)
            {
                m_countToggleList[i].gameObject.SetActive(true);
            }
            m_countToggleTextList[0].text = "Right";
            m_countToggleTextList[1].text = "Left";
            m_countToggleTextList[2].text = "Up";
            m_countToggleTextList[3].text = "Down";
            m_countToggleTextList[4].text = "UR";
            m_countToggleTextList[5].text = "UL";
            m_countToggleTextList[6].text = "DR";
            m_countToggleTextList[7].text = "DL";
            m_countToggleTextList[8].text = "RU";
            m_countToggleTextList[9].text = "LU";
            m_countToggleTextList[10].text = "RD";
            m_countToggleTextList[11].text = "LD";
            title = "Direction";
        }
        else if (tKind == TileKind.ConveyorBeltPortal)
        {
            title = "Connection";
            // Conveyor belt portals show only the four straight directions, 0 to 3.
            for (int i = 0; i < 4; ++i)
            {
                m_countToggleList[i].gameObject.SetActive(true);
            }
            m_countToggleTextList[0].text = "Right";
            m_countToggleTextList[1].text = "Left";
            m_countToggleTextList[2].text = "Up";
            m_countToggleTextList[3].text = "Down";
        }
        else if (tKind == TileKind.UnderlayerObject)
        {
            title = "안씀";
        }
        else if (tKind == TileKind.MultilayeredHeavyObject ||
                 tKind == TileKind.UpperlayerWrap ||
                 tKind == TileKind.BigMultilayeredObject ||
                 tKind == TileKind.MultilayeredLightObject ||
                 tKind == TileKind.DurableLightObject ||
                 tKind == TileKind.MergeObject)
        {
            int maxCount = 2;

            if (tKind == TileKind.MultilayeredHeavyObject)
            {
                maxCount = 5;
            }
            else if (tKind == TileKind.BigMultilayeredObject)
            {
                maxCount = 8;
            }

            // Shows buttons 0 to maxCount inclusive. Heavy objects get 0 to 5, big objects get 1
            // to 8 (0 stays hidden), and the other kinds get 0 to 2.
            for (int i = 0; i <= maxCount; ++i)
            {
                if (tKind == TileKind.BigMultilayeredObject && i == 0)
                {
                    m_countToggleList[i].gameObject.SetActive(false);
                }
                else
                {
                    m_countToggleList[i].gameObject.SetActive(true);
                }

            }
            title = "Life";
        }
        else
        {
            // Time bombs show all 27 buttons. Every other kind falls through with no count buttons
            // shown and the title "Count".
            if (tKind == TileKind.normal_timebomb)
            {
                for (int i = 0; i < m_kCountToggleMax; ++i)
                {
                    m_countToggleList[i].gameObject.SetActive(true);
                }
            }
            title = "Count";
        }

        m_countTitle.text = title;
    }

    private List<EditorConveyorPortalListItem> m_conveyorPortalToggleList = null;
    private ToggleGroup m_conveyorPortalToggleGroup = null;
    private UnityEngine.UI.Button m_conveyorPortalAddButton;
    private UnityEngine.UI.Button m_conveyorPortalDeleteButton;

    /// <summary>
    /// Removes the item whose id matches the conveyor manager's current portal and deletes that
    /// portal, then switches on the first remaining item.
    /// </summary>
    public void OnClickDeleteConveyorPortalItem()
    {
        var item = m_conveyorPortalToggleList.Find(x => x.PortalId == StageEditorConveyorPortalManager.Instance.CurrentPortalId);

        if (item != null)
        {
            m_conveyorPortalToggleList.Remove(item);
            Destroy(item.gameObject);
            StageEditorConveyorPortalManager.Instance.DeletePortal(StageEditorConveyorPortalManager.Instance.CurrentPortalId);
        }
        if (m_conveyorPortalToggleList.Count > 0)
        {
            m_conveyorPortalToggleList[0].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        }

    }

    /// <summary>
    /// As with AddPortalList, ids already listed are ignored and a new item is switched on at once.
    /// </summary>
    public void AddConveyorPortalListItem(int id)
    {
        if (!m_conveyorPortalToggleList.Exists(x => x.PortalId == id))
        {
            var newGO = Instantiate(GameObject.FindObjectOfType<EditorPrefabBox>().EditorConveyorPortalListItem);
            newGO.transform.SetParent(m_conveyorPortalToggleGroup.transform, false);
            newGO.transform.localScale = Vector3.one;

            EditorConveyorPortalListItem item = newGO.GetComponent<EditorConveyorPortalListItem>();
            item.Initialize(id, m_conveyorPortalToggleGroup);
            m_conveyorPortalToggleList.Add(item);
            item.GetComponent<UnityEngine.UI.Toggle>().isOn = true;

        }
    }

    /// <summary>
    /// Resets the main grid's underlay colors, then destroys every child under the conveyor portal
    /// group, not only the listed items, and empties the list.
    /// </summary>
    public void ClearConveyorPortalItem()
    {

        StageMain.ResetUnderlayViewColor();

        foreach (Transform tran in m_conveyorPortalToggleGroup.transform)
        {
            Destroy(tran.gameObject);
        }

        m_conveyorPortalToggleList.Clear();

    }

    /// <summary>
    /// Returns true when the data manager has a spec for that stage in that file.
    /// </summary>
    public bool isEnableStage(string fileName, int stageNum)
    {
        var spec = EditorStageDataManager.Instance.GetStageSpec(stageNum, fileName);

        return !(spec == null);
    }

    /// <summary>
    /// Switches to another data file and opens its stage 1. The returned spec is not kept here, and
    /// CurrentStageSpecList is read only after this call.
    /// </summary>
    internal void ChangeSpecFile(string fileName)
    {
        m_currentFileName = fileName;
        EditorStageDataManager.Instance.GetStageSpec(1, fileName);

        m_currentStageMax = EditorStageDataManager.Instance.CurrentStageSpecList.Count;


        // With fewer toggles than stages, all existing toggles are shown and addStageList creates
        // exactly the missing ones. Otherwise the first Count toggles are shown and the rest
        // hidden. For example, 40 toggles and 25 stages leaves indices 25 to 39 hidden.
        if (m_stageToggleList.Count < EditorStageDataManager.Instance.CurrentStageSpecList.Count)
        {
            for (int i = 0; i < m_stageToggleList.Count; ++i)
            {
                m_stageToggleList[i].gameObject.SetActive(true);
            }

            for (int i = m_stageToggleList.Count; i < EditorStageDataManager.Instance.CurrentStageSpecList.Count; ++i)
            {
                addStageList();
            }
        }
        else
        {
            for (int i = 0; i < m_stageToggleList.Count; ++i)
            {
                m_stageToggleList[i].gameObject.SetActive(i < EditorStageDataManager.Instance.CurrentStageSpecList.Count);
            }
        }
        ChangeStage(1);
    }
}
