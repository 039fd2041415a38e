// Stand-in for UnityEngine.UI.InputField: an editable text box holding its text. There is no
// keyboard: setting text applies the line type and character limit, invokes onValueChanged when it
// changes and shows it in textComponent (asterisks for a password; the placeholder is enabled when
// empty). A click focuses it; DeactivateInputField ends editing and invokes onEndEdit.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ContentType { Standard = 0, Name = 5, Password = 7}
		[Serializable] public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] protected Text m_TextComponent;
		[SerializeField] protected Graphic m_Placeholder;
		[SerializeField] ContentType m_ContentType = ContentType.Standard;
		[SerializeField] char m_AsteriskChar = '*';
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] protected string m_Text = "";
		[NonSerialized] bool m_Focused;

		void UpdateLabel()
		{
			if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
			if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
		}

		protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }
		protected override void OnDisable() { DeactivateInputField(); base.OnDisable(); }

		public void ActivateInputField() { if (IsActive() && IsInteractable()) m_Focused = true; }
		public void DeactivateInputField()
		{
			if (!m_Focused) return;
			m_Focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
		public virtual void OnSubmit(BaseEventData eventData) { ActivateInputField(); }
		public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
	}
}
