namespace BPProtocol
{
	/// <summary>
	/// How a stage was played, as MissionManager reports it to the server with a stage clear.
	/// </summary>
	public class PlayLogInfo
	{
		public int InMove { get; set; }
		public int RemainMove { get; set; }
		public int SkillUseCount { get; set; }
	}
}
