/// <summary>
/// A tutorial of the main scene, shown at a stage, either before its stage popup opens (on the
/// map) or once it has opened.
/// </summary>
public class Tutorial
{
	public enum CheckType
	{
		kBeforeStagePopup,
		kAfterStagePopup,
	}
}
