// Stands in for UnityEngine.UI.CanvasScaler, UnityEngine.Canvas and UnityEngine.UI.GridLayoutGroup:
// layout values kept as set.
namespace UnityEngine.UI
{
	public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(720, 1280);
	}

	public class GridLayoutGroup : UnityEngine.EventSystems.UIBehaviour
	{
		public int constraintCount { get; set; } = 2;
	}

	public static class LayoutRebuilder
	{
		/// <summary>No layout engine runs; positions stay as set.</summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }
}
