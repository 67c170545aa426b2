// Stands in for UnityEngine.UI.Selectable, Button, Toggle and ToggleGroup: they keep their
// state, and Button.onClick / Toggle.onValueChanged call their listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : UnityEngine.EventSystems.UIBehaviour
	{
		Image m_image;

		public bool interactable { get; set; } = true;

		/// <summary>The target graphic: the Image on this object.</summary>
		public Image image { get { return m_image != null ? m_image : GetComponent<Image>(); } set { m_image = value; } }

		public virtual void Select() { UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool m_isOn;
		public ToggleEvent onValueChanged { get; } = new ToggleEvent();
		public ToggleGroup group { get; set; }
		public bool isOn
		{
			get { return m_isOn; }
			set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour { }
}
