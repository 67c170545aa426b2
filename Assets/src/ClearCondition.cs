using System.Collections.Generic;

/// <summary>
/// Stage goals: how many of each tile kind and colour must go, keyed by GetKey(kind, color) and
/// kept in the order they were added (the goal slots on screen follow it).
/// </summary>
public class ClearCondition
{
    private const int kKindFactor = 1000;

    public Dictionary<int, int> m_clearConditionDictionary;

    public ClearCondition()
    {
        m_clearConditionDictionary = new Dictionary<int, int>();
    }

    /// <summary>
    /// Works on the given dictionary itself, so a stage's goals are edited where they are stored.
    /// </summary>
    public ClearCondition( Dictionary<int, int> clearConditionDictionary )
    {
        m_clearConditionDictionary = clearConditionDictionary;
    }

    public void Clear()
    {
        m_clearConditionDictionary.Clear();
    }

    public static int GetKey( int kind, int color )
    {
        return kind * kKindFactor + color;
    }

    public static TileKind GetKind( int key )
    {
        return (TileKind)( key / kKindFactor );
    }

    public static TileColorInfo GetColorInfo( int key )
    {
        return (TileColorInfo)( key % kKindFactor );
    }
}
