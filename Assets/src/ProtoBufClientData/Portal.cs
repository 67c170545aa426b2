namespace ProtoBufClientData
{
    /// <summary>
    /// One end of a teleport pair: tiles falling into the InPortal cell come out of the OutPortal
    /// cell with the same id.
    /// </summary>
    public class Portal
    {
        public enum Type
        {
            InPortal,
            OutPortal,
        }

        public int id;
        public int row;
        public int column;
        public Type type;
    }
}
