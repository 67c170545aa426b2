namespace ProtoBufClientData
{
    /// <summary>
    /// A tile kind and colour with its count and, in spawn and magic-hat lists, its probability
    /// weight.
    /// </summary>
    public class TileInfo
    {
        public int kind;
        public int color;
        public byte count;
        public int probability;

        public TileInfo()
        {
        }

        public TileInfo( byte kind )
        {
            this.kind = kind;
        }

        public TileInfo( byte kind, byte color )
        {
            this.kind = kind;
            this.color = color;
        }

        public TileInfo( byte kind, byte color, byte count, int probability )
        {
            this.kind = kind;
            this.color = color;
            this.count = count;
            this.probability = probability;
        }
    }
}
