// Stands in for UnityEngine.UI.InputField: keeps the text typed.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}
}
