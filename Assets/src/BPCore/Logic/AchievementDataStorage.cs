/*
 * Holds achievement records in a dictionary from integer id to AchievementData. Only with local
 * data is path prefixed to the file name handed to the inherited Load(string), and Load(PList)
 * replaces the whole dictionary.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Achievements: achievement id -> AchievementData.
	public class AchievementDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "AchievementData";

		private Dictionary<int, AchievementData> m_achievementDataDict;

		public AchievementDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		public Dictionary<int, AchievementData> AchievementDataDict { get { return m_achievementDataDict; } }

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_achievementDataDict = new Dictionary<int, AchievementData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				// A non-numeric key makes int.Parse throw, and a value that is not a dict fails
				// the PList cast.
				m_achievementDataDict.Add(int.Parse(keyValue.Key), AchievementData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
