// Stands in for UnityEngine.EventSystems.EventSystem and PointerEventData: the scene's event
// system (a placeholder one is made when the scene has none) keeps the selected object.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current
		{
			get
			{
				var es = Object.FindObjectOfType<EventSystem>();
				return es != null ? es : new GameObject("EventSystem", true, false).AddComponent<EventSystem>();
			}
		}

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
}
