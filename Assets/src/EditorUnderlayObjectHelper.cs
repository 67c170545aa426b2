/*
 * Maps a TileColorInfo value to an editor object's footprint as a row and column count. It returns
 * false with -1 for both when the value has no footprint.
 */
using UnityEngine;

public class EditorUnderlayObjectHelper
{
    /// <summary>
    /// The eight sizes follow the same order as the branches of GetObjectTileSize. For example,
    /// TwoXOne matches row 2 and column 1.
    /// </summary>
    public enum SizeID
    {
        OneXOne = 0,
        TwoXOne,
        OneXTwo,
        TwoXTwo,
        ThreeXTwo,
        TwoXThree,
        ThreeXThree,
        FourXFour,
    }

    /// <summary>
    /// Each of the eight listed values sets both outputs and returns true. Any other value falls
    /// through to -1, -1 and false, so callers must check the result before using the sizes.
    /// </summary>
    public static bool GetObjectTileSize(TileColorInfo tileColor, out int row, out int column)
    {
        if (tileColor == TileColorInfo.None)
        {
            row = 1;
            column = 1;
            return true;
        }

        if (tileColor == TileColorInfo.random)
        {
            row = 2;
            column = 1;
            return true;
        }

        if (tileColor == TileColorInfo.MyMelody)
        {
            row = 1;
            column = 2;
            return true;
        }

        if (tileColor == TileColorInfo.Keroppi)
        {
            row = 2;
            column = 2;
            return true;
        }

        if (tileColor == TileColorInfo.TuxedoSam)
        {
            row = 3;
            column = 2;
            return true;
        }

        if (tileColor == TileColorInfo.XO)
        {
            row = 2;
            column = 3;
            return true;
        }

        if (tileColor == TileColorInfo.Purin)
        {
            row = 3;
            column = 3;
            return true;
        }

        if (tileColor == TileColorInfo.Kitty)
        {
            row = 4;
            column = 4;
            return true;
        }

        row = -1;
        column = -1;
        return false;
    }
}
