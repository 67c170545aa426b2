namespace ProtoBufClientData
{
    /// <summary>
    /// Caps for one spawnable tile: how many may be on the board at once and how many may spawn in
    /// the whole stage (0 is no cap).
    /// </summary>
    public class TileLimit
    {
        public int kind;
        public int color;
        public int maxInBoard;
        public int maxInStage;
    }
}
