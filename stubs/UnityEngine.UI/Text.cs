// Stands in for UnityEngine.UI.Text: keeps the text shown.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}
}
