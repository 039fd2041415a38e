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
		public enum ContentType { Standard = 0, Name = 5, Password = 7, Custom = 9 }
		public enum LineType { SingleLine = 0}
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] protected Text m_TextComponent;
		[SerializeField] protected Graphic m_Placeholder;
		[SerializeField] ContentType m_ContentType = ContentType.Standard;
		[SerializeField] LineType m_LineType = LineType.SingleLine;
		[SerializeField] int m_CharacterLimit;
		[SerializeField] bool m_ReadOnly;
		[SerializeField] char m_AsteriskChar = '*';
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] protected string m_Text = "";
		[NonSerialized] bool m_Focused;

		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public bool isFocused { get { return m_Focused; } }

		public string text { get { return m_Text; } set { SetText(value, true); } }

		void SetText(string value, bool sendCallback)
		{
			if (m_Text == value) return;
			value = (value ?? "").Replace("\0", string.Empty);
			if (m_LineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\t", "");
			if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
			if (m_Text == value) return;
			m_Text = value;
			if (sendCallback) m_OnValueChanged.Invoke(m_Text);
			UpdateLabel();
		}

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
