using System.Collections.Generic;

namespace ProtoBufClientData
{
    /// <summary>
    /// One editor stage file: the stages in list order and the version every save writes.
    /// </summary>
    public class StageSpecInfo
    {
        public int version;
        public List<StageSpec> Specs;
    }
}
