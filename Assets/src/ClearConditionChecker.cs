/*
 * Tracks a stage's remaining moves and its open goal counts, where each goal is an entry in
 * m_clearCondition.m_clearConditionDictionary keyed by ClearCondition.GetKey of a tile kind and a
 * color. Initialize must run first: it sets the move count and fills the checker's own
 * ClearCondition. Gameplay code then reports cleared tiles, wrappers, underlays, generated items
 * and created specials through the Add and Increase methods, which lower or raise the matching
 * entries, while MoveForward spends moves. IsCleared and IsGameOver read that shared dictionary
 * and the move count to decide the outcome. The NeedThis methods ask, without changing counts,
 * whether a tile still serves an open goal.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ProtoBufClientData;
using UnityEngine;

public class ClearConditionChecker
{
    /// <summary>
    /// Holds the move count in the anti-cheat library's obscured form; RemainMoves reads and writes
    /// through it.
    /// </summary>
    private ObscuredInt m_remainMoves;
    private int m_realRemainMoves; 
    public ClearCondition m_clearCondition;

    private int m_originalRemainMoves;

    public int RemainMoves
    {
        get
        {
            return (int)m_remainMoves;
        }
        set
        {
            m_remainMoves = value;
            m_realRemainMoves = value ^ 444444;
            m_originalRemainMoves = value;
        }
    }

    /// <summary>
    /// Precondition: clearCondition is not null, or the foreach throws. The entries are copied into
    /// the checker's own instance, so later decrements leave the caller's object alone. Passing the
    /// checker's own m_clearCondition would empty it at Clear() before the copy, which leaves no
    /// goals.
    /// </summary>
    public void Initialize(int initMoveCount, ClearCondition clearCondition)
    {
        RemainMoves = initMoveCount;

        // clearCondition이 서버로부터 받은 값이 아닌 클라이언트에서 임의로 생성한거라면 null일 것임.
        // 이땐 new해주고 서버로부터 받은것일 경우 기존거 clear시킨뒤 값 채워줌.
        if (m_clearCondition == null)
        {
            m_clearCondition = new ClearCondition();
        }
        // Emptying first means a reused instance keeps no goals from an earlier stage.
        m_clearCondition.Clear();

        foreach (var item in clearCondition.m_clearConditionDictionary)
        {
            m_clearCondition.m_clearConditionDictionary.Add(item.Key, item.Value);
        }
    }

    /// <summary>
    /// Rewrites the tile in place so its kind and color match the way goals are keyed. Every listed
    /// kind loses its color, and horizontal and vertical specials also become etc_missile. For
    /// example, a red special_vertical ends up keyed as (etc_missile, none). Callers see the change
    /// afterwards, because both AddMatchedTileResult and NeedThisTile pass their own tile.
    /// </summary>
    void InfoChanger(Tile tile)
    {
        if (tile.m_kind == TileKind.NormalLightObject)
        {
            tile.m_colorInfo = TileColorInfo.none;
        }

        if (tile.m_kind == TileKind.special_horizontal ||
            tile.m_kind == TileKind.special_vertical)
        {
            tile.m_colorInfo = TileColorInfo.none;
            tile.m_kind = TileKind.etc_missile;
        }

        if (tile.m_kind == TileKind.special_bomb)
        {
            tile.m_colorInfo = TileColorInfo.none;
        }

        if (tile.m_kind == TileKind.special_colorcube)
        {
            tile.m_colorInfo = TileColorInfo.none;
        }

        if (tile.m_kind == TileKind.Ice)
        {
            tile.m_colorInfo = TileColorInfo.none;
        }

        if (tile.m_kind == TileKind.DurableLightObject)
        {
            tile.m_colorInfo = TileColorInfo.none;
        }

        if (tile.m_kind == TileKind.MergeObject)
        {
            tile.m_colorInfo = TileColorInfo.none;
        }
    }

    /// <summary>
    /// Subtracts the specials just created from the bomb, missile and cube goals, clamping each at
    /// zero. Goals that are absent are skipped. For example, a bomb goal of 3 with bombCount 5
    /// becomes 0. The missile goal is keyed as etc_missile because InfoChanger folds both line
    /// specials into that kind.
    /// </summary>
    public void AddMatchedItemResult(int bombCount, int missileCount, int cubeCount)
    {
        var bombKey = ClearCondition.GetKey((int)TileKind.special_bomb, (int)TileColorInfo.none);
        var missileKey = ClearCondition.GetKey((int)TileKind.etc_missile, (int)TileColorInfo.none);
        var cubeKey = ClearCondition.GetKey((int)TileKind.special_colorcube, (int)TileColorInfo.none);

        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(bombKey))
        {
            if (m_clearCondition.m_clearConditionDictionary[bombKey] >= bombCount)
                m_clearCondition.m_clearConditionDictionary[bombKey] -= bombCount;
            else
                m_clearCondition.m_clearConditionDictionary[bombKey] = 0;
        }

        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(missileKey))
        {
            if (m_clearCondition.m_clearConditionDictionary[missileKey] >= missileCount)
                m_clearCondition.m_clearConditionDictionary[missileKey] -= missileCount;
            else
                m_clearCondition.m_clearConditionDictionary[missileKey] = 0;
        }

        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(cubeKey))
        {
            if (m_clearCondition.m_clearConditionDictionary[cubeKey] >= cubeCount)
                m_clearCondition.m_clearConditionDictionary[cubeKey] -= cubeCount;
            else
                m_clearCondition.m_clearConditionDictionary[cubeKey] = 0;
        }
    }

    /// <summary>
    /// For each tile in turn, it normalizes the tile, drops ignored tiles, applies the any-color
    /// goals, and then lowers the exact (kind, color) goal by one. A single tile can count more
    /// than once. For example, a red normal_colorchanger can lower (normal_colorchanger, random)
    /// and (normal, red) in UpdateAdditionalClearCondition, and then (normal_colorchanger, red)
    /// here. The method returns true if any goal moved.
    /// </summary>
    public bool AddMatchedTileResult(List<Tile> matchedTileList)
    {
        var enumerator = matchedTileList.GetEnumerator();
        var isHaveMatch = false;
        while (enumerator.MoveNext())
        {
            var tile = enumerator.Current;
            InfoChanger(tile);
            // The ignore check runs before any counting, so an ignored tile moves no goal at all,
            // including the any-color ones.
            if(CheckIgnoreTile(tile))
            {
                continue;
            }
            if (UpdateAdditionalClearCondition(tile))
            {
                isHaveMatch = true;
            }

            int key = ClearCondition.GetKey((int)tile.m_kind, (int)tile.m_colorInfo);
            if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
            {
                continue;
            }
            // Completed goals stay in the dictionary at 0 and are skipped, so this path never
            // drives a count below zero.
            if(m_clearCondition.m_clearConditionDictionary[key] <= 0)
            {
                continue;
            }

            --m_clearCondition.m_clearConditionDictionary[key];
            Logger.Log("목표일부달성 key : " + tile.m_kind.ToString() + ", " + tile.m_colorInfo.ToString() + ", " + m_clearCondition.m_clearConditionDictionary[key] + "번 남음", "#000000");
            isHaveMatch = true;
        }


        return isHaveMatch;
    }

    /// <summary>
    /// Uses the same exact-key decrement as AddMatchedTileResult, but without normalizing, the
    /// ignore check or any-color goals, and it reports no result.
    /// </summary>
    public void AddMatchedTileWrapperResult(List<TileWrapper> matchedTileList)
    {
        var enumerator = matchedTileList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var tile = enumerator.Current;

            int key = ClearCondition.GetKey((int)tile.m_kind, (int)tile.m_colorInfo);
            if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
            {
                continue;
            }
            if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
            {
                continue;
            }

            --m_clearCondition.m_clearConditionDictionary[key];
            Logger.Log("목표일부달성 key : " + tile.m_kind.ToString() + ", " + tile.m_colorInfo.ToString() + ", " + m_clearCondition.m_clearConditionDictionary[key] + "번 남음", "#000000");
        }
    }

    /// <summary>
    /// Counts colored tiles of certain kinds toward a goal for that kind in any color, keyed with
    /// TileColorInfo.random. A tile whose color is none never counts here. Each branch lowers a
    /// goal by at most one, and the method returns true if any branch did.
    /// </summary>
    private bool UpdateAdditionalClearCondition(Tile tile)
    {

        var isHaveMatch = false;
        if (tile.m_kind == TileKind.ColorLightObject
            || tile.m_kind == TileKind.MultilayeredHeavyObject
            || tile.m_kind == TileKind.SinglelayeredHeavyObject)
        {
            if (tile.m_colorInfo != TileColorInfo.none)
            {
                int Key = ClearCondition.GetKey((int)tile.m_kind, (int)TileColorInfo.random);//키는 target TileKind 가 갖고 있는 색깔이기 때문에 1로 넣어줌
                if (!m_clearCondition.m_clearConditionDictionary.ContainsKey(Key))
                {
                    return false;
                }
                if(m_clearCondition.m_clearConditionDictionary[Key] <= 0)
                {
                    return false;
                }
                --m_clearCondition.m_clearConditionDictionary[Key];
                isHaveMatch = true;
            }

        }
        if(tile.m_kind == TileKind.normal_colorchanger)
        {
            if(tile.m_colorInfo != TileColorInfo.none)
            {
                int Key = ClearCondition.GetKey((int)tile.m_kind, (int)TileColorInfo.random);
                if (m_clearCondition.m_clearConditionDictionary.ContainsKey(Key) && m_clearCondition.m_clearConditionDictionary[Key] > 0)
                {
                    --m_clearCondition.m_clearConditionDictionary[Key];
                    isHaveMatch = true;
                }
                // A color changer also counts as a normal block of its current color. For example,
                // a blue color changer lowers an open (normal, blue) goal.
                int normalBlockKey = ClearCondition.GetKey((int)TileKind.normal, (int)tile.m_colorInfo);
                if (m_clearCondition.m_clearConditionDictionary.ContainsKey(normalBlockKey) && m_clearCondition.m_clearConditionDictionary[normalBlockKey] > 0)
                {
                    --m_clearCondition.m_clearConditionDictionary[normalBlockKey];
                    isHaveMatch = true;
                }
            }
        }
        if (tile.m_kind == TileKind.normal_timebomb
            || tile.m_kind == TileKind.normal_locationChanger)
        {
            if (tile.m_colorInfo != TileColorInfo.none)
            {
                int Key = ClearCondition.GetKey((int)tile.m_kind, (int)TileColorInfo.random);
                if (m_clearCondition.m_clearConditionDictionary.ContainsKey(Key) && m_clearCondition.m_clearConditionDictionary[Key] > 0)
                {
                    --m_clearCondition.m_clearConditionDictionary[Key];
                    isHaveMatch = true;
                }
            }
        }
        if (tile.m_kind == TileKind.BigMultilayeredObject)
        {
            if (tile.m_colorInfo != TileColorInfo.none)
            {
                int Key = ClearCondition.GetKey((int)tile.m_kind, (int)TileColorInfo.random);
                if (m_clearCondition.m_clearConditionDictionary.ContainsKey(Key) && m_clearCondition.m_clearConditionDictionary[Key] > 0)
                {
                    --m_clearCondition.m_clearConditionDictionary[Key];
                    isHaveMatch = true;
                }
            }
        }
        if (tile.m_kind == TileKind.MagicBox)
        {
            if (tile.m_colorInfo != TileColorInfo.none)
            {
                int Key = ClearCondition.GetKey((int)tile.m_kind, (int)TileColorInfo.random);
                if (m_clearCondition.m_clearConditionDictionary.ContainsKey(Key) && m_clearCondition.m_clearConditionDictionary[Key] > 0)
                {
                    --m_clearCondition.m_clearConditionDictionary[Key];
                    isHaveMatch = true;
                }
            }
        }
        return isHaveMatch;
    }
    /// <summary>
    /// Read-only counterpart of the any-color check, used by NeedThisTile. Its kind list differs
    /// from UpdateAdditionalClearCondition: it leaves out BigMultilayeredObject and MagicBox.
    /// </summary>
    private bool CheckAdditionalClearCondition(Tile tile)
    {
        if (tile.m_kind == TileKind.ColorLightObject
            || tile.m_kind == TileKind.MultilayeredHeavyObject
            || tile.m_kind == TileKind.normal_colorchanger
            || tile.m_kind == TileKind.normal_timebomb
            || tile.m_kind == TileKind.normal_locationChanger
            || tile.m_kind == TileKind.SinglelayeredHeavyObject)
        {
            if (tile.m_colorInfo != TileColorInfo.none)
            {
                int Key = ClearCondition.GetKey((int)tile.m_kind, (int)TileColorInfo.random);//키는 target TileKind 가 갖고 있는 색깔이기 때문에 1로 넣어줌
                if (!m_clearCondition.m_clearConditionDictionary.ContainsKey(Key))
                {
                    return false;
                }
                if (m_clearCondition.m_clearConditionDictionary[Key] <= 0)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Spends one move. The count floors at zero, so extra calls after the last move leave it at 0.
    /// </summary>
    public void MoveForward()
    {
        if (RemainMoves <= 0)
            return;

        RemainMoves--;
    }

    /// <summary>
    /// The stage is cleared only when every entry is exactly 0. An empty goal set also counts as
    /// cleared.
    /// </summary>
    public bool IsCleared()
    {
        var enumerator = m_clearCondition.m_clearConditionDictionary.GetEnumerator();

        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value != 0)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Only exactly zero ends the game. A negative value set directly through RemainMoves does not.
    /// </summary>
    public bool IsGameOver()
    {
        if (RemainMoves == 0)
            return true;

        return false;
    }

    /// <summary>
    /// Counts a magic box in two steps. First UpdateAdditionalClearCondition may lower the
    /// any-color MagicBox goal. Then the goal for (MagicBox, this tile's color) is lowered by one.
    /// It returns true if either step counted.
    /// </summary>
    public bool AddMagicBoxCount(Tile magicBoxTile)
    {
        bool haveMatch = UpdateAdditionalClearCondition(magicBoxTile);

        int key = ClearCondition.GetKey((int)TileKind.MagicBox, (int)magicBoxTile.m_colorInfo);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return haveMatch;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return haveMatch;

        }
        --m_clearCondition.m_clearConditionDictionary[key];
        Logger.Log("목표일부달성 key : " + TileKind.MagicBox.ToString() + ", " + TileColorInfo.none.ToString() + ", " + m_clearCondition.m_clearConditionDictionary[key] + "번 남음", "#000000");

        return true;
    }

    /// <summary>
    /// A MergeObject with a negative m_count is skipped. A BigMultilayeredObject is always skipped,
    /// so in AddMatchedTileResult it moves no goal.
    /// </summary>
    public bool CheckIgnoreTile(Tile tile)
    {
        if(tile.m_kind == TileKind.MergeObject)
        {
            if (tile.m_count < 0)
                return true;
        }
        if(tile.m_kind == TileKind.BigMultilayeredObject)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Normalizes the tile, which mutates it, and answers true at once if an open any-color goal
    /// needs it. Otherwise it looks up the exact key. Color changers and time bombs fall back to
    /// (normal, color) only when the exact key is missing, not when it is 0. For example, if
    /// (normal_timebomb, red) is 0 and (normal, red) is 5, the answer is false. A matched count of
    /// 0 and ignored tiles also give false.
    /// </summary>
    public bool NeedThisTile(Tile tile)
    {
        InfoChanger(tile);
        if (CheckAdditionalClearCondition(tile) == true)
        {
            return true;
        }
        int count = 0;
        if(tile.m_kind == TileKind.normal_colorchanger
            || tile.m_kind == TileKind.normal_timebomb
          )
        {
            if (m_clearCondition.m_clearConditionDictionary.TryGetValue(ClearCondition.GetKey((int)tile.m_kind, (int)tile.m_colorInfo), out count))
            {
                
            }
            else if(m_clearCondition.m_clearConditionDictionary.TryGetValue(ClearCondition.GetKey((int)TileKind.normal, (int)tile.m_colorInfo), out count))
            {

            }
            else
            {
                return false;
            }
        }
        else if (m_clearCondition.m_clearConditionDictionary.TryGetValue(ClearCondition.GetKey((int)tile.m_kind, (int)tile.m_colorInfo), out count) == false)
        {
            return false;
        }
        if (count == 0)
        {
            return false;
        }
        if(CheckIgnoreTile(tile) == true)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Looks only at the goal for this kind with color none, so colored goals of the same kind are
    /// not seen.
    /// </summary>
    public bool NeedThisTileKind(TileKind tileKind)
    {
        int count = 0;
        if (m_clearCondition.m_clearConditionDictionary.TryGetValue(ClearCondition.GetKey((int)tileKind, (int)TileColorInfo.none), out count) == false)
        {
            return false;
        }

        if (count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Raises an open Ice goal by one, for example from 2 to 3. A goal that is absent or already at
    /// 0 is not brought back.
    /// </summary>
    public void IncreaseIceCount()
    {
        int key = ClearCondition.GetKey((int)TileKind.Ice, (int)TileColorInfo.none);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return;
        }

        ++m_clearCondition.m_clearConditionDictionary[key];
    }
    /// <summary>
    /// Same rule as IncreaseIceCount, applied to the colorless Honey goal.
    /// </summary>
    public void IncreaseHoneyCount()
    {
        int key = ClearCondition.GetKey((int)TileKind.Honey, (int)TileColorInfo.none);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return;
        }

        ++m_clearCondition.m_clearConditionDictionary[key];
    }
    /// <summary>
    /// Lowers the colorless goal for this wrapper kind by one. It returns false when that goal is
    /// absent or already done.
    /// </summary>
    public bool AddWrapperCount(TileKind wrapper)
    {
        int key = ClearCondition.GetKey((int)wrapper, (int)TileColorInfo.none);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return false;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return false;
        }

        --m_clearCondition.m_clearConditionDictionary[key];
        Logger.Log("목표일부추가달성 key : " + wrapper.ToString() + ", " + m_clearCondition.m_clearConditionDictionary[key] + "번 남음", "#000000");

        return true;
    }

    /// <summary>
    /// The count comes off an open goal and stops at zero, e.g. 2 left minus 5 gives 0.
    /// </summary>
    public void AddGeneratedCount(Tile generatorTile, int count)
    {
        // The key comes from the generator tile's own kind and color, so only a goal keyed exactly
        // that way is reduced.
        int key = ClearCondition.GetKey((int)generatorTile.m_kind, (int)generatorTile.m_colorInfo);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return;
        }
        m_clearCondition.m_clearConditionDictionary[key] = System.Math.Max(0, m_clearCondition.m_clearConditionDictionary[key] - count);
    }
    /// <summary>
    /// First, a colored pin may lower its any-color goal by exactly one, whatever count is. Then
    /// the exact goal drops by count, clamped at zero. For example, count 3 against an exact goal
    /// of 2 leaves 0.
    /// </summary>
    public void AddBowlingPinCount(Tile bowlingPinTile, int count)
    {
        int key = ClearCondition.GetKey((int)bowlingPinTile.m_kind, (int)bowlingPinTile.m_colorInfo);
        UpdateAdditionalClearCondition(bowlingPinTile);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return;
        }

        m_clearCondition.m_clearConditionDictionary[key] = System.Math.Max(0, m_clearCondition.m_clearConditionDictionary[key] - count);
    }
    /// <summary>
    /// Caller-chosen key with the same clamped subtraction; a missing or finished goal is left
    /// alone.
    /// </summary>
    public void AddMatchedTile(TileKind kind,TileColorInfo color, int count)
    {
        int key = ClearCondition.GetKey((int)kind, (int)color);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return;
        }

        m_clearCondition.m_clearConditionDictionary[key] = System.Math.Max(0, m_clearCondition.m_clearConditionDictionary[key] - count);
    }

    /// <summary>
    /// Lowers the colorless goal for this underlay kind by one, with the same rules as
    /// AddWrapperCount.
    /// </summary>
    public bool AddUnderlayCount(TileKind underlay)
    {
        int key = ClearCondition.GetKey((int)underlay, (int)TileColorInfo.none);
        if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
        {
            return false;
        }
        if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
        {
            return false;
        }

        --m_clearCondition.m_clearConditionDictionary[key];
        Logger.Log("목표일부추가달성 key : " + underlay.ToString() + ", " + m_clearCondition.m_clearConditionDictionary[key] + "번 남음", "#000000");

        return true;
    }

    /// <summary>
    /// The same exact-key, one-per-item decrement as the wrapper list version, applied to
    /// underlays.
    /// </summary>
    public void AddMatchedTileUnderlayResult(List<TileUnderlay> matchedTileList)
    {
        var enumerator = matchedTileList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var tile = enumerator.Current;

            int key = ClearCondition.GetKey((int)tile.m_kind, (int)tile.m_colorInfo);
            if (m_clearCondition.m_clearConditionDictionary.ContainsKey(key) == false)
            {
                continue;
            }
            if (m_clearCondition.m_clearConditionDictionary[key] <= 0)
            {
                continue;
            }

            --m_clearCondition.m_clearConditionDictionary[key];
            Logger.Log("목표일부달성 key : " + tile.m_kind.ToString() + ", " + tile.m_colorInfo.ToString() + ", " + m_clearCondition.m_clearConditionDictionary[key] + "번 남음", "#000000");
        }
    }

    /// <summary>
    /// Fills the outputs from the first four entries in the dictionary's enumeration order. Entries
    /// past the fourth are ignored, and any outputs without an entry stay 0.
    /// </summary>
    public void GetRemainClearConditionCount(out int clearCondition1, out int clearCondition2, out int clearCondition3, out int clearCondition4)
    {
        clearCondition1 = 0;
        clearCondition2 = 0;
        clearCondition3 = 0;
        clearCondition4 = 0;

        int index = 0;
        var enumerator = m_clearCondition.m_clearConditionDictionary.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var conditionPair = enumerator.Current;
            if (index == 0)
            {
                clearCondition1 = conditionPair.Value;
            }
            else if (index == 1)
            {
                clearCondition2 = conditionPair.Value;
            }
            else if (index == 2)
            {
                clearCondition3 = conditionPair.Value;
            }
            else if (index == 3)
            {
                clearCondition4 = conditionPair.Value;
            }
            index++;
        }
    }

    /// <summary>
    /// Re-encrypts the stored move count under a fresh key without changing its value.
    /// </summary>
    public void Randomize()
    {
        m_remainMoves.RandomizeCryptoKey();
    }
}
