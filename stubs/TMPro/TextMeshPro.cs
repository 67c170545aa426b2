// Stands in for TextMeshPro's TMP_Text, TextMeshProUGUI, TextMeshPro and TMP_InputField:
// they keep the text shown or typed.
namespace TMPro
{
	public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }

	public class TMP_InputField : UnityEngine.UI.Selectable
	{
		public string text { get; set; } = "";

		public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) { Select(); }
	}
}
