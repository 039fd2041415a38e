// Stand-in for UnityEngine.UI.Selectable, ColorBlock, Button, Toggle and ToggleGroup: interactive
// UI elements holding their state; nothing is drawn, so colour transitions are not played.
// IsInteractable() also honours the CanvasGroups above. Button.onClick runs on a pointer click
// (from the input module) when active and interactable; Toggle.isOn invokes onValueChanged when
// the value changes and keeps its ToggleGroup consistent, with the engine's rules; the toggle's
// graphic (the check mark) gets canvasRenderer alpha 1 when on and 0 when off.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{

	[RequireComponent(typeof(RectTransform))]
	[DisallowMultipleComponent]
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] bool m_Interactable = true;
		[NonSerialized] bool isPointerInside, isPointerDown, hasSelection;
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

		// The CanvasGroups above, up to one that ignores its parents, must all be interactable.
		bool GroupsAllowInteraction()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (var g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable) return false;
					stop |= g.ignoreParentGroups;
				}
				if (stop) break;
			}
			return true;
		}

		public virtual bool IsInteractable() { return m_Interactable && GroupsAllowInteraction(); }

		protected override void OnDisable() { isPointerInside = isPointerDown = hasSelection = false; base.OnDisable(); }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
		}
		public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false; }
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
		public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
		public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }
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
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		public Graphic graphic;
		[SerializeField] ToggleGroup m_Group;
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

		protected override void OnEnable() { base.OnEnable(); SetToggleGroup(m_Group, false); PlayEffect(); }
		protected override void OnDisable() { SetToggleGroup(null, false); base.OnDisable(); }

		void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			if (m_Group != null) m_Group.UnregisterToggle(this);
			if (setMemberValue) m_Group = newGroup;
			if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
			if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
		}

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
			{
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this, sendCallback);
				}
			}
			PlayEffect();
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}

		void PlayEffect() { if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f); }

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

	[DisallowMultipleComponent]
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		[NonSerialized] List<Toggle> m_Toggles;

		List<Toggle> toggles { get { return m_Toggles ?? (m_Toggles = new List<Toggle>()); } }
		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

		protected override void Start() { EnsureValidState(); base.Start(); }
		protected override void OnEnable() { EnsureValidState(); base.OnEnable(); }

		void ValidateToggleIsInGroup(Toggle toggle)
		{
			if (toggle == null || !toggles.Contains(toggle))
				throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", new object[] { toggle, this }));
		}

		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			ValidateToggleIsInGroup(toggle);
			foreach (var t in toggles.ToArray())
			{
				if (t == toggle) continue;
				if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			}
		}

		public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }
		public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }

		public void EnsureValidState()
		{
			if (!m_AllowSwitchOff && !AnyTogglesOn() && toggles.Count != 0)
			{
				toggles[0].isOn = true;
				NotifyToggleOn(toggles[0]);
			}
			var active = ActiveToggles().ToArray();
			if (active.Length > 1)
			{
				var first = GetFirstActiveToggle();
				foreach (var t in active) if (t != first) t.isOn = false;
			}
		}

		public bool AnyTogglesOn() { return toggles.Find(x => x.isOn) != null; }
		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(x => x.isOn); }
		public Toggle GetFirstActiveToggle() { return ActiveToggles().FirstOrDefault(); }

	}
}
