using System;
using System.IO;
using System.Linq;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor scenes as the Player runs them, on a copy of the game's data (the editor saves under
/// Application.dataPath), in a working folder of the test's own (exports go there).
/// </summary>
public class EditorTests : IDisposable
{
	readonly string m_root = Path.Combine(Path.GetTempPath(), "pelbelor-editor-" + Guid.NewGuid().ToString("N"));
	readonly string m_folder = Directory.GetCurrentDirectory();

	public EditorTests()
	{
		foreach (string dir in new[] { "Resources", "StreamingAssets" })
			foreach (string file in Directory.GetFiles(Path.Combine(TestHost.DataPath, dir), "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(m_root, "data", Path.GetRelativePath(TestHost.DataPath, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
		Directory.CreateDirectory(Path.Combine(m_root, "work/ScoreData/Import"));
		Directory.CreateDirectory(Path.Combine(m_root, "work/ScoreData/Export"));
		Directory.SetCurrentDirectory(Path.Combine(m_root, "work"));
		PlayerHost.Start(Path.Combine(m_root, "data"), Path.Combine(m_root, "save"), "StageEditor");
		Play("wait 1");
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(m_folder);
	}

	static string Play(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			PlayerHost.Run(line, output);
		return output.ToString();
	}

	string StageFile(string file)
	{
		return Path.Combine(m_root, "data/Resources/StageData/Editor", file + ".bytes");
	}

	StageSpec Saved(string file, int number)
	{
		using (FileStream stream = File.OpenRead(StageFile(file)))
		{
			var info = (ProtoBufClientData.StageSpecInfo)new ProtoBufClientData_Compiler().Deserialize(stream, null, typeof(ProtoBufClientData.StageSpecInfo));
			var spec = new StageSpec(info.Specs.Single(s => s.number == number));
			spec.Initialize();
			return spec;
		}
	}

	[Fact]
	public void EditingAStagePaintsThePanelsAndSaves()
	{
		string shown = Play(
			"tap StageEditorStageToggle[3].OnClickToggle true",
			"tap StageEditorTypeBlock[Ice].OnClickChange true",
			"tap TileButton[MainLayer/0].OnClickTile",
			"tap TileButton[ClearConditionPanel/MainPanel/3].OnClickTile",
			"type ClearConditionPanel/TextPanel/InputField3 5",
			"tap StageEditorTypeBlock[ConveyorBelt].OnClickChange true",
			"tap TileButton[MainLayer/1].OnClickTile",
			"tap StageEditorTypeBlock[UpperlayerWrap].OnClickChange true",
			"tap TileButton[MainLayer/2].OnClickTile",
			"tap StageEditorTypeBlock[normal].OnClickChange true",
			"tap StageEditorManager.SetCurrentTileColor Keroppi",
			"tap TileButton[m_nextBlockGrid/1].OnClickTile",
			"type m_textFieldGrid/1 50",
			"type InputMaxInStage/1 30",
			"tap EditorNextBlockPanel.OnChangeMagicHatToggle True",
			"tap TileButton[MagicBoxPopUp/MainPanel/0].OnClickTile",
			"type MagicBoxPopUp/TextPanel/InputField0 40",
			"tap EditorMagicBoxPanel.DisablePanel",
			"tap Toggle[LinePanel/2].set_isOn True",
			"tap EditorStageMainPanel.OnClickLine 2",
			"tap Toggle[LineBlockPopUp/MainPanel/0].set_isOn False",
			"tap EditorLineBlockPopUp.OnClose",
			"tap CanvasEvents[Canvas].OnClickAddPortal", "wait 0.1",
			"tap EditorPortalItem[PortalLayer/3].OnClickItem",
			"tap EditorPortalItem[PortalLayer/10].OnClickItem",
			"tap CanvasEvents[Canvas].OnClickAddConveyorPortal", "wait 0.1",
			"tap TileButton[MainLayer/14].OnClickTile",
			"tap TileButton[MainLayer/21].OnClickTile",
			"key Tab down", "screen", "key Tab up",
			"tap TMP_InputField[MovePanel/MainPanel/InputField].Select", "key Tab down", "key Tab up", "screen",
			"tap CanvasEvents[Canvas].OnClickSaveButton", "wait 0.5");

		Assert.Contains("m_countPopup/GridRect: Ice_none_0+\"1\" normal_random_0+\"48\" UpperlayerWrap_none_0+\"1\" ConveyorBelt_none_0+\"1\" ConveyorBeltPortal_none_0+\"2\"", shown);
		Assert.Contains("selected: Canvas/NextBlockPanel/m_textFieldGrid/InputField (0)", shown);
		StageSpec stage = Saved("StageData", 3);
		Assert.Equal(new[] { TileKind.Ice, TileKind.ConveyorBelt, TileKind.UpperlayerWrap, TileKind.ConveyorBeltPortal, TileKind.ConveyorBeltPortal },
			new[] { stage.TileKindPreset[0], stage.UnderlayKindPreset[1], stage.WrapperKindPreset[2], stage.UnderlayKindPreset[14], stage.UnderlayKindPreset[21] }.Select(k => (TileKind)k));
		Assert.Equal(5, stage.ClearCondition.m_clearConditionDictionary[ClearCondition.GetKey((int)TileKind.Ice, 0)]);
		Assert.Equal(new[] { 100, 50 }, stage.SpawnableTileInfos.Select(t => t.probability));
		Assert.Equal(30, stage.SpawnTileLimits.Single().maxInStage);
		Assert.Equal(40, stage.MagicHatTileInfos.Single().probability);
		Assert.Equal(new[] { 1 }, stage.SpawnableTileInfoIndexByColumn[2]);
		Assert.Equal(new[] { 3, 10 }, stage.Portals.Select(p => p.row * 7 + p.column));
		Assert.True(File.Exists("LevelImages/StageData/StageData0003.png"));

		shown = Play("tap CanvasEvents[Canvas].OnClicCopy",
			"tap CanvasEvents[Canvas].OnClickInsert",
			"tap CanvasEvents[Canvas].OnClickPaste",
			"tap StageEditorStageToggle[1].OnBeginDrag", "tap StageEditorStageToggle[4].OnDrop",
			"tap StageEditorStageToggle[8].OnClickToggle true", "tap CanvasEvents[Canvas].OnClickRemove",
			"tap CanvasEvents[Canvas].OnClickSaveButton",
			"tap CanvasEvents[Canvas].OnClickInsert", "screen");

		// The list shows the removed stage's entry again for the new eleventh stage.
		Assert.Contains("\"7\" (on)+\"8\" \"9\" \"10\" \"11\"", shown);
		Assert.DoesNotContain("\"12\"", shown);
		// Old 2, the edited 3, its copy, old 1 (moved down), old 4 to 6 and 8 to 10 (7 removed).
		Assert.Equal(new[] { 1500, 2000, 2000, 1000, 2000, 2000, 2500, 3000, 3000, 3500 }, Enumerable.Range(1, 10).Select(n => Saved("StageData", n).Star1Score));
		Assert.Equal((byte)TileKind.Ice, Saved("StageData", 3).TileKindPreset[0]);
	}

	[Fact]
	public void ExportWritesTheClearConditionsAndAPicturePerStage()
	{
		string shown = Play("tap CanvasEvents[Canvas].OnClickExportCVSFile",
			"tap EditorCaptureScreenMananger.set_IsAllLevelCaptureScreen True",
			"tap StageEditorManager.ChangeStage 1", "wait 3", "screen");

		string[] rows = File.ReadAllLines("StageClearConditionData.csv");
		Assert.Equal("StageType,StageNumber,Score1,Score2,Score3,Score4,Moves,Type1,Color1,Count1,Type2,Color2,Count2,Type3,Color3,Count3,Type4,Color4,Count4", rows[0]);
		Assert.Contains("StageData,3,2000,4000,6000,8000,25,normal,MyMelody,10,normal,Kitty,10,normal,Purin,8", rows);
		Assert.Equal(13, rows.Length);
		Assert.Contains("\"Export success!\"", shown);
		for (int stage = 1; stage <= 10; stage++)
		{
			byte[] png = File.ReadAllBytes(string.Format("LevelImages/StageData/StageData{0:0000}.png", stage));
			Assert.Equal(new byte[] { 0, 0, 2, 32, 0, 0, 2, 0 }, png.Skip(16).Take(8));   // 544 x 512
		}
		Assert.Contains("\"STAGE10\"", shown);
	}

	[Fact]
	public void TestPlayRunsTheEditedStageAndClosingReturnsToTheEditor()
	{
		Play("tap StageEditorStageToggle[2].OnClickToggle true",
			"type MovePanel/MainPanel/InputField 33",
			"tap CanvasEvents[Canvas].OnClickPlayButton", "wait 1");

		Assert.Equal("EditorGameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(2, TMonoSingleton<StageManager>.Instance.CurrentStageNum);
		Assert.Same(TMonoSingleton<EditorStageDataManager>.Instance.GetStageSpec(2, "StageData"), TMonoSingleton<StageManager>.Instance.GetStageSpec(2));
		Assert.Equal(33, TMonoSingleton<StageManager>.Instance.GetStageSpec(2).MoveLimit);

		// The game ends in its result popup; closing it goes back to the editor on the same stage.
		TMonoSingleton<UIManager>.Instance.GetUI(UIType.kPopUpResult).gameObject.SetActive(true);
		string shown = Play("tap UIResultPopUp.CloseReusltPopUp", "wait 1", "screen",
			"tap StageEditorManager.SetCurrentTileColor Keroppi", "tap StageEditorTypeBlock[Ice].OnClickChange true",
			"tap TileButton[MainLayer/0].OnClickTile", "screen");

		Assert.Equal("StageEditor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Contains("Canvas/StageLabelPanel/Label: \"STAGE2\"", shown);
		Assert.Contains("Canvas/MovePanel/MainPanel/InputField: [33]", shown);
		// The editor shows the brush again, so a pick works: the ice drops the colour picked before.
		Assert.Contains("Canvas/CountPanel/MainPanel/InputField: [0]", shown);
		Assert.Contains("MainLayer: Ice_none_0 ", shown);
	}

	[Fact]
	public void APaintedColourCubeTakesAColourAndClearsEveryTileOfIt()
	{
		Play("tap StageEditorStageToggle[1].OnClickToggle true",
			"tap StageEditorTypeBlock[special_colorcube].OnClickChange true",
			"tap TileButton[MainLayer/14].OnClickTile",
			"tap CanvasEvents[Canvas].OnClickPlayButton", "wait 1");

		TileBoard board = TMonoSingleton<GameManager>.Instance.m_tileBoard;
		Tile cube = board.GetTileAt(2, 2);
		Assert.Equal(TileKind.special_colorcube, cube.m_kind);
		Assert.InRange(cube.m_colorInfo, TileColorInfo.MyMelody, TileColorInfo.Kitty);
		Assert.Equal(board.m_tiles.Cast<Tile>().Where(t => t.m_colorInfo == cube.m_colorInfo), TMonoSingleton<GameManager>.Instance.GetMatchedTiles(2, 2));
	}

	[Fact]
	public void ScoreEditorImportsEditsExportsAndSaves()
	{
		File.WriteAllText("ScoreData/Import/StageData.csv", "100,200,300,400\r\n1,2\r\n500,600,700,800\r\n");
		string shown = Play("tap CanvasEvents[Canvas].OnClickScoreEditor", "wait 1",
			"tap ScoreEditorManager.OnClickImoprtCVSFile",
			"type LeftLayout/1/InputField1 3500", "tap StageScoreItem[2].OnEndEditScore",
			"type LeftLayout/0/InputField1 50", "tap StageScoreItem[1].OnEndEditScore",
			"tap ScoreEditorManager.OnClickSave", "screen",
			"type LeftLayout/0/InputField1 250", "tap StageScoreItem[1].OnEndEditScore",
			"tap ScoreEditorManager.OnClickSave", "screen",
			"tap ScoreEditorManager.OnClickExportCVSFile",
			"tap ScoreEditorManager.OnClickBack", "wait 1");

		Assert.Contains("m_popUp/MessageBack/Text: \"Check the score!\"", shown);
		Assert.Contains("m_popUp/MessageBack/Text: \"save success!\"", shown);
		Assert.Equal(new[] { "100,250,300,400", "1500,3500,4500,6000", "500,600,700,800", "2000,4000,6000,8000" },
			File.ReadAllLines("ScoreData/Export/StageData.csv").Take(4));
		Assert.Equal(3500, Saved("StageData", 2).Star2Score);
		Assert.Equal("StageEditor", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("MovePanel/MainPanel/InputField 0", "Check Moves!!")]
	[InlineData("ClearConditionPanel/TextPanel/InputField0 0", "Check clearCondition!!")]
	[InlineData("ScorePanel/TextPanel/InputField3 0", "Check score!!")]
	[InlineData("ScorePanel/TextPanel/InputField1 1000", "Check Star Score!!")]
	[InlineData("StagePanel/SizePanel/RowInputField 10", "Check Main")]
	[InlineData("CharacterPanel/MainPanel/InputField 5", "Check Character")]
	[InlineData("MovePanel/MainPanel/InputField", null)]
	public void SaveRefusesAWrongEntry(string entry, string message)
	{
		byte[] before = File.ReadAllBytes(StageFile("StageData"));
		string shown = Play("type " + entry, "tap CanvasEvents[Canvas].OnClickSaveButton", "wait 0.5", "screen");

		// An empty number field stops the save with the parse error (logged), showing nothing.
		Assert.Contains(message == null ? "scene: StageEditor" : "EditorPopUp/MessageBack/Text: \"" + message + "\"", shown);
		Assert.DoesNotContain("Save Success", shown);
		Assert.Equal(before, File.ReadAllBytes(StageFile("StageData")));
	}

	[Theory]
	[InlineData("ClearConditionPanel/TextPanel/InputField1", "Check clearCondition!!")]
	[InlineData("m_textFieldGrid/1 x", "Check next tiles!!")]
	[InlineData("InputMaxInBoard/1 300", "Check next limit!!")]
	[InlineData("MagicBoxPopUp/TextPanel/InputField1", "Check magic box!!")]
	public void SaveRefusesAPanelNumberThatIsNoNumberAndKeepsTheStage(string entry, string message)
	{
		Play("tap StageEditorStageToggle[3].OnClickToggle true",
			"tap StageEditorTypeBlock[normal].OnClickChange true", "tap StageEditorManager.SetCurrentTileColor Keroppi",
			"tap TileButton[m_nextBlockGrid/1].OnClickTile", "type m_textFieldGrid/1 50", "type InputMaxInStage/0 30",
			"tap EditorNextBlockPanel.OnChangeMagicHatToggle True",
			"tap TileButton[MagicBoxPopUp/MainPanel/0].OnClickTile", "tap TileButton[MagicBoxPopUp/MainPanel/1].OnClickTile",
			"tap CanvasEvents[Canvas].OnClickSaveButton", "wait 0.5");
		StageSpec stage = TMonoSingleton<EditorStageDataManager>.Instance.GetStageSpec(3, "StageData");

		string shown = Play("type " + entry, "tap CanvasEvents[Canvas].OnClickSaveButton", "wait 0.5", "screen");

		Assert.Contains("EditorPopUp/MessageBack/Text: \"" + message + "\"", shown);
		Assert.Equal(new[] { 100, 50 }, stage.SpawnableTileInfos.Select(t => t.probability));
		Assert.Equal(30, stage.SpawnTileLimits.Single().maxInStage);
		Assert.Equal(2, stage.MagicHatTileInfos.Count);
	}

	[Fact]
	public void AColumnFilterComesBackOnTheBlocksItKeptPastAnEmptySlot()
	{
		string shown = Play("tap StageEditorStageToggle[3].OnClickToggle true",
			"tap StageEditorTypeBlock[normal].OnClickChange true",
			"tap StageEditorManager.SetCurrentTileColor Keroppi", "tap TileButton[m_nextBlockGrid/2].OnClickTile",
			"tap StageEditorManager.SetCurrentTileColor Purin", "tap TileButton[m_nextBlockGrid/3].OnClickTile",
			"tap Toggle[LinePanel/2].set_isOn True", "tap EditorStageMainPanel.OnClickLine 2",
			"tap Toggle[LineBlockPopUp/MainPanel/2].set_isOn False", "tap EditorLineBlockPopUp.OnClose",
			"tap Toggle[LinePanel/2].set_isOn True", "tap EditorStageMainPanel.OnClickLine 2", "screen");

		Assert.Contains("LineBlockPopUp/MainPanel: (on)+normal_random_0 . normal_Keroppi_0 (on)+normal_Purin_0 .", shown);
	}

	[Fact]
	public void ScorePagesHoldThirtyStagesUpToTheLast()
	{
		for (int stage = 8; stage < 31; stage++)
			TMonoSingleton<EditorStageDataManager>.Instance.InsertStage(stage);

		string shown = Play("tap CanvasEvents[Canvas].OnClickScoreEditor", "wait 1",
			"tap ScoreEditorManager.OnClickPage 1", "tap ScoreEditorManager.OnClickPage 1", "screen");

		Assert.Contains("ScoreEditorManager/m_textMaxPage: \"2\"", shown);
		Assert.Contains("ScoreEditorManager/m_textCurrentPage: \"2\"", shown);
		Assert.Contains("StageScoreItem(Clone)/StageNum: \"31\"", shown);
		Assert.DoesNotContain("\"30\"", shown);
	}

	// Tab order, brush and capture.

	[Fact]
	public void ShiftTabOnAFieldOutsideTheTabOrderGoesToTheLastField()
	{
		string shown = Play("tap TMP_InputField[CharacterPanel/MainPanel/InputField].Select",
			"key LeftShift down", "key Tab down", "key Tab up", "key LeftShift up", "screen");

		Assert.Contains("selected: Canvas/StagePanel/SizePanel/ColInputField", shown);
	}

	[Fact]
	public void ABrushCountBeyondTheCountListIsShownAgainAfterAReload()
	{
		string shown = Play("tap StageEditorTypeBlock[normal_timebomb].OnClickChange True",
			"type CountPanel/MainPanel/InputField 30", "tap CanvasEvents[Canvas].OnEndEditCount 30",
			"tap CanvasEvents[Canvas].OnClickLoadScene", "wait 1", "screen");

		Assert.Contains("m_countdownText: \"30\"", shown);
		Assert.Contains("MainLayer: normal_random_0 ", shown);
	}

	[Fact]
	public void CapturingEveryStageLeavesNoTextureBehind()
	{
		int before = Resources.FindObjectsOfTypeAll<Texture>().Length;
		Play("tap EditorCaptureScreenMananger.set_IsAllLevelCaptureScreen True", "tap StageEditorManager.ChangeStage 1", "wait 3");

		Assert.True(File.Exists("LevelImages/StageData/StageData0010.png"));
		Assert.Equal(before, Resources.FindObjectsOfTypeAll<Texture>().Length);
	}
}
