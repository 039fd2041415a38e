// Stand-in for UnityEngine.UI.Selectable, Button and Toggle: interactive UI elements holding their
// state; nothing is drawn, so colour transitions are not played. A pointer press selects an
// interactable element. Button.onClick runs on a pointer click or submit when active and
// interactable; a click or submit on a Toggle flips isOn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				var es = EventSystem.current;
				if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
			}
		}

		/// <summary>
		/// Only the element's own flag counts; Unity's IsInteractable also gives false when an
		/// enclosing CanvasGroup blocks interaction.
		/// </summary>
		public virtual bool IsInteractable() { return m_Interactable; }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			// Unity also skips the selection when the navigation mode is None; this stub has no
			// navigation setting.
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[SerializeField] bool m_IsOn;
		public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
		public void SetIsOnWithoutNotify(bool value) { m_IsOn = value; }

		void InternalToggle()
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			InternalToggle();
		}
		public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
	}
}
