using BPCore.Data;

namespace BPCore.Logic
{
	public class CharacterData
	{
		public int ID { get; set; }
		// String-bag key of the character's name.
		public string name { get; set; }
		public int grade { get; set; }
		// CharacterType / CharacterDataType value.
		public int type { get; set; }
		// Skill id; one not in the skill table means no skill.
		public int skill { get; set; }
		// Score bonus in percent.
		public int bonus { get; set; }

		public static CharacterData LoadFromPlist(PList plist)
		{
			CharacterData data = new CharacterData();
			data.ID = (int)plist["ID"];
			data.name = (string)plist["name"];
			data.grade = (int)plist["grade"];
			data.type = (int)plist["type"];
			data.skill = (int)plist["skill"];
			data.bonus = (int)plist["bonus"];
			return data;
		}

		// The skill's description text from the string bag.
		public static string GetCharacterDescription(SkillData skillData)
		{
			return LogicDataManager.Instance.StringBagStorage.GetString(skillData.description);
		}
	}
}
