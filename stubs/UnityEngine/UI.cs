// Stand-in for the Unity engine: UnityEngine.UI (Text, Image, Button, ScrollRect, layout groups) as state holders.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		bool m_interactable = true;
		[NonSerialized] internal bool pressed;
		public Graphic targetGraphic { get; set; }
		public bool interactable { get => m_interactable; set { if (value != m_interactable) Check(); m_interactable = value; } }
		public virtual bool IsInteractable() => m_interactable;
		public virtual void OnPointerDown(PointerEventData eventData) { if (IsActive() && IsInteractable()) pressed = true; }
		public virtual void OnPointerUp(PointerEventData eventData) { pressed = false; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		[NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		/// <summary>Invokes onClick when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
	}

	public class ScrollRect : UIBehaviour
	{
		public bool vertical { get; set; } = true;
		public bool horizontal { get; set; }
		public RectTransform content { get; set; }
		/// <summary>
		/// Here normalizedPosition is stored apart from the vertical and horizontal positions; in
		/// Unity it is those two values together.
		/// </summary>
		public Vector2 normalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; } = 1f;
		public float horizontalNormalizedPosition { get; set; }
	}

	public abstract class LayoutGroup : UIBehaviour { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize { get; set; } = new Vector2(100, 100); public Vector2 spacing { get; set; } }
	public class VerticalLayoutGroup : LayoutGroup { }
	public class HorizontalLayoutGroup : LayoutGroup { }
}
