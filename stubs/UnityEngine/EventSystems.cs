// Stand-in for the Unity engine: UnityEngine.EventSystems (pointer events handed to IPointer*Handlers) and UnityEngine.Events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public abstract class AbstractEventData { protected bool m_Used; public virtual void Use() { m_Used = true; } public virtual bool used => m_Used; }
	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
		public EventSystem currentEventSystem { get; }
		public GameObject selectedObject { get; set; }
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	/// <summary>Works without being in the scene: `current` is the scene's EventSystem, else a shared one.</summary>
	public class EventSystem : UIBehaviour
	{
		static EventSystem fallback, live;
		public static EventSystem current
		{
			get
			{
				if (live != null && live.isActiveAndEnabled) return live;
				foreach (var o in Engine.FindLive(typeof(EventSystem), false)) return live = (EventSystem)o;
				if (fallback == null) fallback = GameObject.CreatePrefab("EventSystem").AddComponent<EventSystem>();
				return fallback;
			}
		}
		public int pixelDragThreshold { get; set; } = 10;
		/// <summary>True while a UI object is being clicked, or while a tap's touch is on a UI object.</summary>
		public bool IsPointerOverGameObject() => PointerObject() != null;
		/// <summary>
		/// The event's position is ignored: the result is at most the clicked or tapped object, not
		/// what Unity's raycasters would hit at that point.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			var g = PointerObject();
			if (g != null) raycastResults.Add(new RaycastResult { gameObject = g });
		}
		static GameObject PointerObject()
		{
			if (Engine.pointerTarget != null) return Engine.pointerTarget;
			var t = Engine.tapTarget;
			if (t != null && t.IsLive && t.GetComponentInParent<Canvas>() != null) return t;
			return null;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public abstract class UnityEventBase { }
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
}
