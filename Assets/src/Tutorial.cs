using BPCore.Data;

/// <summary>
/// A tutorial of the main scene, shown at a stage, either before its stage popup opens (on the
/// map) or once it has opened: its id, stage, moment and the string bag key of its message.
/// </summary>
public class Tutorial
{
	public enum CheckType
	{
		kBeforeStagePopup,
		kAfterStagePopup,
	}

	public int ID { get; set; }
	public int stageNum { get; set; }
	public CheckType checkType { get; set; }
	public string message { get; set; }

	public static Tutorial LoadFromPlist(int id, PList plist)
	{
		Tutorial data = new Tutorial();
		data.ID = id;
		data.stageNum = (int)plist["stageNum"];
		data.checkType = (CheckType)(int)plist["checkType"];
		data.message = (string)plist["message"];
		return data;
	}
}
