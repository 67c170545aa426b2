using System.Collections.Generic;

namespace BPProtocol
{
	/// <summary>
	/// Mission and achievement progress a result reports back (AchivementList keeps its spelling).
	/// </summary>
	public class UserUpdateInfo
	{
		public List<MissionInfo> MissionList { get; set; }
		public List<AchievementInfo> AchivementList { get; set; }
	}
}
