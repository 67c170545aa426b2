// Stands in for UnityEngine.UI.Selectable, Button, Toggle and ToggleGroup: they keep their
// state, and Button.onClick / Toggle.onValueChanged call their listeners; a toggle turned on
// turns the other toggles of its group off.
using System.Collections.Generic;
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
		ToggleGroup m_group;
		public ToggleGroup group
		{
			get { return m_group; }
			set
			{
				if (m_group != null) m_group.m_toggles.Remove(this);
				m_group = value;
				if (value != null) value.m_toggles.Add(this);
			}
		}
		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				if (m_isOn == value) return;
				m_isOn = value;
				if (value && m_group != null)
					foreach (var other in m_group.m_toggles.ToArray())
						if (other != this && other) other.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour
	{
		internal readonly List<Toggle> m_toggles = new List<Toggle>();
	}
}
