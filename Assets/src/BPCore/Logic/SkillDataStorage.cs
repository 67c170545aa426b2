using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! Character skills: skill id -> SkillData.
	public class SkillDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "SkillData";

		private Dictionary<int, SkillData> m_skillDataDict;

		public SkillDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData) {
				Load(path + m_kPlistFileName);
			} else {
				Load(m_kPlistFileName);
			}
		}

		// The character's skill, or null when it has none (skill id not in the table, e.g. 0).
		public SkillData GetSkillData(CharacterData characterData)
		{
			SkillData data;
			m_skillDataDict.TryGetValue(characterData.skill, out data);
			return data;
		}

		// A fresh in-stage skill of that id, or null when the table has none.
		public Skill GetSkill(int skillID)
		{
			SkillData data;
			return m_skillDataDict.TryGetValue(skillID, out data) ? new Skill(data) : null;
		}

		// Keys are decimal ids; a repeated id throws.
		public override void Load(PList plist)
		{
			m_skillDataDict = new Dictionary<int, SkillData>();
			foreach (KeyValuePair<string, object> keyValue in plist) {
				m_skillDataDict.Add(int.Parse(keyValue.Key), SkillData.LoadFromPlist((PList)keyValue.Value));
			}
		}
	}
}
