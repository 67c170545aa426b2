using System.Collections.Generic;

namespace ProtoBufClientData
{
    /// <summary>
    /// A stage as stored in the stage files; the global StageSpec wraps it. The presets hold one byte
    /// per cell, row by row (index row * column + col): kind, colour and count of the tile and of the
    /// underlay (conveyor belts and other floor pieces) in that cell.
    /// </summary>
    public class StageSpec
    {
        public int number;
        public int moveLimit;
        public int scoreLimit;
        public int star1Score;
        public int star2Score;
        public int star3Score;
        public int starMaxScore;
        public int column;
        public int row;
        public int tileWidth;
        public int tileHeight;
        public byte[] tileKindPreset;
        public byte[] tileColorPreset;
        public byte[] tileCountPreset;
        public byte[] underlayKindPreset;
        public byte[] underlayColorPreset;
        public byte[] underlayCountPreset;
        // The wrapper layer over the tiles (wraps, tunnels).
        public byte[] wrapperKindPreset;
        public byte[] wrapperColorPreset;
        public byte[] wrapperCountPreset;
        // Goal count by ClearCondition.GetKey(kind, color), in the order the goals were added.
        public Dictionary<int, int> clearConditions;
        public List<TileInfo> spawnableTileInfos;
        public List<TileInfo> magicHatTileInfos;
        public List<TileLimit> spawnTileLimits;
        // Column -> indexes into spawnableTileInfos that may spawn in that column.
        public Dictionary<int, List<int>> spawnableTileInfoIndexByColumn;
        public List<Portal> portals;
    }
}
