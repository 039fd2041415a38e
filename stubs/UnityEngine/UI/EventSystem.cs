// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem, the event data (BaseEventData,
// PointerEventData, AxisEventData), RaycastResult, the handler interfaces, ExecuteEvents,
// BaseRaycaster and the input modules. As in the engine, EventSystem.current is the first enabled
// EventSystem; each frame its Update runs the first enabled input module on its GameObject.
// StandaloneInputModule turns the host's touches (Input.touches; the mouse only when
// Input.mousePresent) into pointer events with the engine's rules: press goes to the nearest
// IPointerDownHandler up the hierarchy of the top raycast hit, click when released over the same
// IPointerClickHandler, drag past EventSystem.pixelDragThreshold, enter/exit. Handler exceptions
// go to Engine.OnScriptException and do not stop the dispatch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { Canvas.DriveRootOf(transform); }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1}

		GameObject m_PointerPress;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
			eligibleForClick = false;
			pointerId = -1;
			useDragThreshold = true;
		}

		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public bool useDragThreshold { get; set; }
		public InputButton button { get; set; }
		public Camera pressEventCamera { get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; } }
		public GameObject pointerPress
		{
			get { return m_PointerPress; }
			set { if (m_PointerPress == value) return; lastPress = m_PointerPress; m_PointerPress = value; }
		}
		public override string ToString() { return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>pointerEnter</b>: " + pointerEnter + "\n<b>pointerPress</b>: " + pointerPress; }
	}

	public struct RaycastResult
	{
		GameObject m_GameObject;
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;

		public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
		public bool isValid { get { return module != null && gameObject != null; } }
		public override string ToString() { return isValid ? "Name: " + gameObject + "\nmodule: " + module + "\ndistance: " + distance + "\ndepth: " + depth : ""; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

		static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			var list = new List<T>();
			if (go == null || !go.activeInHierarchy) return list;
			foreach (var c in go.GetComponents<Component>())
				if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
			return list;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var handlers = Handlers<T>(target);
			foreach (var h in handlers)
			{
				try { functor(h, eventData); }
				catch (Exception e) { Engine.OnScriptException(e); }
			}
			return handlers.Count > 0;
		}
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current
		{
			get { return systems.Count > 0 ? systems[0] : null; }
			set { int i = systems.IndexOf(value); if (i > 0) { systems.RemoveAt(i); systems.Insert(0, value); } }
		}
		[NonSerialized] GameObject m_CurrentSelected;
		[NonSerialized] BaseInputModule m_CurrentInputModule;
		[NonSerialized] bool m_SelectionGuard;
		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
			m_SelectionGuard = true;
			if (selected != m_CurrentSelected)
			{
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			m_SelectionGuard = false;
		}

		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(PointerInputModule.kMouseLeftId); }
		public bool IsPointerOverGameObject(int pointerId) { return m_CurrentInputModule != null && m_CurrentInputModule.IsPointerOverGameObject(pointerId); }

		protected override void OnEnable() { base.OnEnable(); systems.Add(this); }
		protected override void OnDisable()
		{
			if (m_CurrentInputModule != null) { m_CurrentInputModule.DeactivateModule(); m_CurrentInputModule = null; }
			systems.Remove(this);
			base.OnDisable();
		}

		protected virtual void Update()
		{
			if (current != this) return;
			var modules = GetComponents<BaseInputModule>();
			foreach (var m in modules) if (m.IsActive()) m.UpdateModule();
			var module = modules.FirstOrDefault(m => m.IsActive());
			if (module != m_CurrentInputModule)
			{
				if (m_CurrentInputModule != null) m_CurrentInputModule.DeactivateModule();
				m_CurrentInputModule = module;
				if (module != null) module.ActivateModule();
			}
			if (module != null) module.Process();
		}

		public override string ToString() { return "Selected:" + currentSelectedGameObject; }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
		public abstract Camera eventCamera { get; }
		public virtual int sortOrderPriority { get { return int.MinValue; } }

		protected override void OnEnable() { base.OnEnable(); if (!all.Contains(this)) all.Add(this); }
		protected override void OnDisable() { all.Remove(this); base.OnDisable(); }
		public override string ToString() { return "Name: " + gameObject + "\neventCamera: " + eventCamera; }
	}

	[RequireComponent(typeof(EventSystem))]
	public abstract class BaseInputModule : UIBehaviour
	{

		public abstract void Process();
		public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
		public virtual void UpdateModule() { }
		public virtual void ActivateModule() { }
		public virtual void DeactivateModule() { }
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;

		[NonSerialized] protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
		protected PointerEventData GetLastPointerEventData(int id) { m_PointerData.TryGetValue(id, out var data); return data; }

		public override bool IsPointerOverGameObject(int pointerId)
		{
			var last = GetLastPointerEventData(pointerId);
			return last != null && last.pointerEnter != null;
		}
	}

}
