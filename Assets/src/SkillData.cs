using BPCore.Data;
using BPCore.Logic;

//! A character skill as the data table describes it.
public class SkillData
{
	public int ID { get; set; }
	public string skillIcon { get; set; }
	public InvokeType invokeType { get; set; }
	// String-bag key of the skill's description.
	public string description { get; set; }

	public static SkillData LoadFromPlist(PList plist)
	{
		SkillData data = new SkillData();
		data.ID = (int)plist["ID"];
		data.skillIcon = (string)plist["skillIcon"];
		data.invokeType = (InvokeType)(int)plist["invokeType"];
		data.description = (string)plist["description"];
		return data;
	}
}
