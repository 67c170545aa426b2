// Stands in for UnityEngine.UI.ScrollRect: keeps its scroll position.
namespace UnityEngine.UI
{
	public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
	{
		Scrollbar m_verticalScrollbar;

		public float verticalNormalizedPosition { get; set; } = 1f;

		/// <summary>The scroll bar (on a placeholder, a blank child one).</summary>
		public Scrollbar verticalScrollbar
		{
			get
			{
				if (m_verticalScrollbar == null && gameObject.m_placeholder)
					m_verticalScrollbar = transform.Find("Scrollbar Vertical").GetComponent<Scrollbar>();
				return m_verticalScrollbar;
			}
			set { m_verticalScrollbar = value; }
		}
	}

	public class Scrollbar : Selectable
	{
		public float value { get; set; }
	}
}
