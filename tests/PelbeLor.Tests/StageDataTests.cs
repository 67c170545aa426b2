/*
 * Tests the stage editor's data store and the board rule classes. One test copies the stage .bytes
 * files to a temp folder, then loads, edits, saves and reloads them through
 * EditorStageDataManager, comparing serialized bytes before and after. The others build StageSpec
 * objects in memory and drive ClearConditionChecker, BPUtillity.CopyData and conveyor-belt linking
 * on a TileBoard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelbeLor.Library;
using UnityEngine;
using Xunit;
using PB = ProtoBufClientData;

public class StageDataTests
{
	static string RepoData()
	{
		// Walks up from the test binary folder to the first one holding PelbeLor.csproj; at the
		// file system root GetDirectoryName returns null, and Path.Combine then throws.
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "PelbeLor.csproj"))) dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "Assets");
	}

	// The editor reads and saves under Application.dataPath, so it works on a copy of the stage files.
	static EditorStageDataManager LoadStore(string dataPath)
	{
		// Points the engine's data and persistent paths at the given folder before the store is
		// created, so it reads and saves there.
		EngineHost.Reset(dataPath, Path.Combine(dataPath, "persistent"));
		var store = TMonoSingleton<EditorStageDataManager>.Create();
		// Fails the test if loading takes longer than one second.
		Assert.True(EngineHost.RunUntil(() => store.IsDataLoaded, 1f));
		return store;
	}

	static byte[] Bytes(IEnumerable<StageSpec> specs)
	{
		// Serializes the specs' protobuf data as one list, so two stores can be compared byte for
		// byte.
		var ms = new MemoryStream();
		new ProtoBufClientData_Compiler().Serialize(ms, specs.Select(s => s.ProtoBufData).ToList());
		return ms.ToArray();
	}

	[Fact]
	public void StageStoreEditsSavesAndReloads()
	{
		// A unique temp folder keeps parallel or repeated runs apart.
		string data = Path.Combine(Path.GetTempPath(), "stagedata-" + Guid.NewGuid().ToString("N"));
		string files = Path.Combine(data, "Resources/StageData/Editor");
		Directory.CreateDirectory(files);
		foreach (string f in Directory.GetFiles(Path.Combine(RepoData(), "Resources/StageData/Editor"), "*.bytes"))
			File.Copy(f, Path.Combine(files, Path.GetFileName(f)));

		var store = LoadStore(data);
		Assert.Equal(new[] { "BonusStageData", "StageData" }, store.StageSpecDict.Keys.OrderBy(k => k));
		StageSpec threeGoals = store.GetStageSpec(3, "StageData");
		Assert.Equal(3, threeGoals.ClearCondition.m_clearConditionDictionary.Count);
		// Ten stages in the StageData set.
		Assert.Equal(10, store.TotalStages);

		store.InsertStage(2);                 // blank 9x9 stage 3; the old 3 becomes 4
		Assert.Equal(9, store.GetStageSpec(3, "StageData").Row);
		store.MoveStageMapData(4, 1);         // the old 3 goes first
		Assert.Same(threeGoals, store.GetStageSpec(1, "StageData"));
		// Copying stage 1 and pasting it onto 5 must give a separate protobuf object with equal
		// goals.
		store.CopyStageData(1);
		store.PasteStage(5);
		StageSpec pasted = store.GetStageSpec(5, "StageData");
		Assert.NotSame(threeGoals.ProtoBufData, pasted.ProtoBufData);
		Assert.Equal(threeGoals.ClearCondition.m_clearConditionDictionary, pasted.ClearCondition.m_clearConditionDictionary);
		store.RemoveStage(4);                 // the blank one
		// Insert and remove cancel out, so the count is back to 10 and the numbers run 1 to 10
		// with no gaps.
		Assert.Equal(10, store.TotalStages);
		Assert.Equal(Enumerable.Range(1, 10), store.CurrentStageSpecList.Select(s => s.Number));
		int version = store.CurrentVersion;
		// A byte snapshot of each set taken before saving, to compare after the reload.
		var before = store.StageSpecDict.ToDictionary(p => p.Key, p => Bytes(p.Value));
		store.SaveData();

		store = LoadStore(data);
		// Saving raises the version by exactly one and writes it into every file.
		Assert.Equal(version + 1, store.CurrentVersion);
		foreach (string f in Directory.GetFiles(files))
			Assert.Equal(version + 1, ((PB.StageSpecInfo)new ProtoBufClientData_Compiler().Deserialize(new MemoryStream(File.ReadAllBytes(f)), null, typeof(PB.StageSpecInfo))).version);
		foreach (var p in before)
			Assert.Equal(p.Value, Bytes(store.StageSpecDict[p.Key]));
		Directory.Delete(data, true);
	}

	/// <summary>
	/// Builds a tile of the given kind and color with the other three constructor arguments at
	/// zero.
	/// </summary>
	static Tile T(TileKind kind, TileColorInfo color) { return new Tile(kind, color, 0, 0, 0); }

	[Fact]
	public void ClearConditionsCountDownToCleared()
	{
		var spec = new StageSpec(new PB.StageSpec());
		spec.AddClearCondition(TileKind.normal, TileColorInfo.MyMelody, 2);
		spec.AddClearCondition(TileKind.special_bomb, TileColorInfo.none, 1);
		spec.AddClearCondition(TileKind.ColorLightObject, TileColorInfo.random, 1);
		var checker = new ClearConditionChecker();
		// The checker starts with three moves.
		checker.Initialize(3, spec.ClearCondition);

		Assert.True(checker.NeedThisTile(T(TileKind.normal, TileColorInfo.MyMelody)));
		Assert.False(checker.NeedThisTile(T(TileKind.normal, TileColorInfo.Kitty)));
		// Three MyMelody tiles against a goal of 2 bring that goal to 0, not below it.
		Assert.True(checker.AddMatchedTileResult(new List<Tile> { T(TileKind.normal, TileColorInfo.MyMelody), T(TileKind.normal, TileColorInfo.MyMelody), T(TileKind.normal, TileColorInfo.MyMelody) }));
		checker.AddMatchedItemResult(2, 0, 0);
		// One move spent leaves 2, as checked after the clear.
		checker.MoveForward();
		Assert.False(checker.IsCleared());
		// The out values come in the order melody, bomb, light, none, so 0, 0, 1, 0 means only the
		// light-object goal is open.
		checker.GetRemainClearConditionCount(out int melody, out int bomb, out int light, out int none);
		Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { melody, bomb, light, none });
		Assert.False(checker.NeedThisTile(T(TileKind.normal, TileColorInfo.MyMelody)));
		// The random-color goal accepts a light object of any color, here Kitty.
		Assert.True(checker.NeedThisTile(T(TileKind.ColorLightObject, TileColorInfo.Kitty)));

		checker.AddMatchedTileResult(new List<Tile> { T(TileKind.ColorLightObject, TileColorInfo.Kitty) });
		Assert.True(checker.IsCleared());
		Assert.Equal(2, checker.RemainMoves);
		// The checker counts down separately, so the spec's own goal is still 2.
		Assert.Equal(2, spec.ClearCondition.m_clearConditionDictionary[ClearCondition.GetKey((int)TileKind.normal, (int)TileColorInfo.MyMelody)]);
	}

	[Fact]
	public void MetGoalStaysMetWhenIceGrowsBack()
	{
		var goals = new ClearCondition();
		goals.m_clearConditionDictionary.Add(ClearCondition.GetKey((int)TileKind.Ice, (int)TileColorInfo.none), 2);
		var checker = new ClearConditionChecker();
		checker.Initialize(5, goals);
		checker.IncreaseIceCount();           // open goal: 3
		// Four ice tiles meet the goal of 3.
		checker.AddMatchedTileResult(Enumerable.Range(0, 4).Select(i => T(TileKind.Ice, TileColorInfo.Kitty)).ToList());
		checker.IncreaseIceCount();           // met goal: stays 0
		Assert.True(checker.IsCleared());
	}

	[Fact]
	public void DeepCopySharesNothing()
	{
		var spec = new StageSpec(new PB.StageSpec { row = 1, column = 1, tileKindPreset = new byte[] { 1 } });
		spec.AddClearCondition(TileKind.normal, TileColorInfo.XO, 5);
		spec.SpawnableTileInfos = new List<PB.TileInfo> { new PB.TileInfo(1, 1, 0, 10) };
		// The copy must share no arrays, lists or dictionaries with the source.
		StageSpec copy = BPUtillity.CopyData(spec);
		copy.TileKindPreset[0] = 2;
		copy.SpawnableTileInfos[0].probability = 99;
		copy.AddClearCondition(TileKind.normal, TileColorInfo.XO, 1);
		Assert.Equal(new byte[] { 1 }, spec.TileKindPreset);
		Assert.Equal(10, spec.SpawnableTileInfos[0].probability);
		Assert.Equal(5, spec.ClearCondition.m_clearConditionDictionary.Values.Single());
		// Adding 1 to the copy's existing XO goal gives 5 + 1 = 6, while the source keeps 5.
		Assert.Equal(6, copy.ProtoBufData.clearConditions.Values.Single());
	}

	[Fact]
	public void BeltLinksThroughPortalPairToItsHead()
	{
		// Row 0: belt right, portal 0; row 2: portal 0, belt right, belt right.
		var spec = new StageSpec(new PB.StageSpec { row = 3, column = 3 });
		// Row-major 3x3: index 0 is b[0,0], 1 is b[0,1], 6 is b[2,0], 7 is b[2,1] and 8 is b[2,2].
		spec.UnderlayKindPreset = new byte[] { (byte)TileKind.ConveyorBelt, (byte)TileKind.ConveyorBeltPortal, 0, 0, 0, 0, (byte)TileKind.ConveyorBeltPortal, (byte)TileKind.ConveyorBelt, (byte)TileKind.ConveyorBelt };
		spec.UnderlayCountPreset = new byte[9];
		var board = new TileBoard(spec, new TileSpawnChecker(spec));
		var heads = new List<TileUnderlay>();
		// Each belt not yet recorded as a head follows its chain, and FindNextUnderlay adds the
		// chain's head to the list.
		foreach (TileUnderlay u in board.m_tileUnderlays)
			if (u != null && u.m_kind == TileKind.ConveyorBelt && !heads.Contains(u))
				u.FindNextUnderlay(board, heads);

		TileUnderlay[,] b = board.m_tileUnderlays;
		// The whole path forms one chain, so b[0,0] is the only head.
		Assert.Equal(new[] { b[0, 0] }, heads);
		var chain = new[] { b[0, 0], b[0, 1], b[2, 0], b[2, 1], b[2, 2] };
		for (int i = 0; i < chain.Length; i++)
		{
			// Each link points forward and back, and both ends of the chain point to null.
			Assert.Same(i + 1 < chain.Length ? chain[i + 1] : null, chain[i].m_nextUnderlay);
			Assert.Same(i > 0 ? chain[i - 1] : null, chain[i].m_prevUnderlay);
		}
	}
}
