// Part of the stand-in for the Unity engine: UnityEngine.UI (graphics, selectables, scroll rect, layout); values and events are real, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	#region Graphics
	/// <summary>Base of the UI graphics: colour, material and the raycast flag.</summary>
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		private RectTransform m_RectTransform;
		private CanvasRenderer m_CanvasRenderer;

		[SerializeField] protected Material m_Material;
		[SerializeField] private Color m_Color = new Color(1, 1, 1, 1);
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public RectTransform rectTransform
		{
			get
			{
				if(m_RectTransform == null)
				{
					m_RectTransform = GetComponent<RectTransform>();
				}
				return m_RectTransform;
			}
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				if(m_CanvasRenderer == null)
				{
					m_CanvasRenderer = GetComponent<CanvasRenderer>();
				}
				return m_CanvasRenderer;
			}
		}

		/// <summary>The nearest enabled canvas above (or on) this object.</summary>
		public Canvas canvas
		{
			get
			{
				foreach(Canvas c in GetComponentsInParent<Canvas>())
				{
					if(c.isActiveAndEnabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>Tints the canvas renderer; nothing animates, so the target colour is set at once.</summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			if(canvasRenderer == null || (!useRGB && !useAlpha))
			{
				return;
			}
			Color current = canvasRenderer.GetColor();
			Color result = new Color(
				useRGB ? targetColor.r : current.r,
				useRGB ? targetColor.g : current.g,
				useRGB ? targetColor.b : current.b,
				useAlpha ? targetColor.a : current.a);
			canvasRenderer.SetColor(result);
		}

		/// <summary>
		/// The duration and time-scale flag are ignored and the alpha is set at once, while Unity's
		/// Graphic fades it over the duration.
		/// </summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			if(canvasRenderer != null)
			{
				canvasRenderer.SetAlpha(alpha);
			}
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	/// <summary>
	/// Image has no SetNativeSize override here, so the call does nothing; Unity's Image sizes the
	/// rect to its sprite.
	/// </summary>
	public class Image : MaskableGraphic
	{
		private Sprite m_OverrideSprite;
		private float m_FillAmount = 1;

		public Sprite sprite;

		/// <summary>The sprite shown: the override sprite when set, else the sprite.</summary>
		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
			set { m_OverrideSprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);

		/// <summary>Sizes the rect to the shown part of the texture, in pixels.</summary>
		public override void SetNativeSize()
		{
			if(texture != null)
			{
				int w = Mathf.RoundToInt(texture.width * uvRect.width);
				int h = Mathf.RoundToInt(texture.height * uvRect.height);
				rectTransform.anchorMax = rectTransform.anchorMin;
				rectTransform.sizeDelta = new Vector2(w, h);
			}
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";

		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle = FontStyle.Normal;
		public float lineSpacing = 1;
		public TextAnchor alignment = TextAnchor.UpperLeft;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}
	#endregion

	#region Selectables
	/// <summary>The colours of a selectable's colour-tint transition.</summary>
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color selectedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock block = new ColorBlock();
				block.normalColor = new Color32(255, 255, 255, 255);
				block.highlightedColor = new Color32(245, 245, 245, 255);
				block.pressedColor = new Color32(200, 200, 200, 255);
				block.selectedColor = new Color32(245, 245, 245, 255);
				block.disabledColor = new Color32(200, 200, 200, 128);
				block.colorMultiplier = 1;
				block.fadeDuration = 0.1f;
				return block;
			}
		}
	}

	/// <summary>
	/// Base of the interactive UI elements: interactable flag, selection and pointer state, and
	/// the colour tint of the target graphic for the current state.
	/// </summary>
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

		protected enum SelectionState { Normal = 0, Highlighted = 1, Pressed = 2, Selected = 3, Disabled = 4 }

		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Transition m_Transition = Transition.ColorTint;
		[SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] private Graphic m_TargetGraphic;

		private bool isPointerInside;
		private bool isPointerDown;
		private bool hasSelection;

		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if(m_Interactable != value)
				{
					m_Interactable = value;
					if(!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
					{
						EventSystem.current.SetSelectedGameObject(null);
					}
					OnSetProperty();
				}
			}
		}

		public Transition transition
		{
			get { return m_Transition; }
			set { m_Transition = value; OnSetProperty(); }
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set { m_Colors = value; OnSetProperty(); }
		}

		public Graphic targetGraphic
		{
			get { return m_TargetGraphic; }
			set { m_TargetGraphic = value; OnSetProperty(); }
		}

		/// <summary>Interactable itself and allowed by every canvas group above it.</summary>
		public virtual bool IsInteractable()
		{
			if(!m_Interactable)
			{
				return false;
			}
			Transform t = transform;
			while(t != null)
			{
				foreach(CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if(group.enabled && !group.interactable)
					{
						return false;
					}
					if(group.enabled && group.ignoreParentGroups)
					{
						return true;
					}
				}
				t = t.parent;
			}
			return true;
		}

		protected SelectionState currentSelectionState
		{
			get
			{
				if(!IsInteractable())
				{
					return SelectionState.Disabled;
				}
				if(isPointerDown)
				{
					return SelectionState.Pressed;
				}
				if(hasSelection)
				{
					return SelectionState.Selected;
				}
				if(isPointerInside)
				{
					return SelectionState.Highlighted;
				}
				return SelectionState.Normal;
			}
		}

		private void OnSetProperty()
		{
			DoStateTransition(currentSelectionState, true);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
			{
				hasSelection = true;
			}
			isPointerDown = false;
			DoStateTransition(currentSelectionState, true);
		}

		protected override void OnDisable()
		{
			// Only the state flags are cleared and the target graphic keeps its last tint, whereas
			// Unity's Selectable resets a colour tint to white when it is disabled.
			isPointerInside = false;
			isPointerDown = false;
			hasSelection = false;
			base.OnDisable();
		}

		/// <summary>Colour tint of the target graphic for the state (the only transition the stand-in shows).</summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if(m_Transition != Transition.ColorTint || m_TargetGraphic == null || !isActiveAndEnabled)
			{
				return;
			}
			Color tint;
			switch(state)
			{
				case SelectionState.Highlighted: tint = m_Colors.highlightedColor; break;
				case SelectionState.Pressed: tint = m_Colors.pressedColor; break;
				case SelectionState.Selected: tint = m_Colors.selectedColor; break;
				case SelectionState.Disabled: tint = m_Colors.disabledColor; break;
				default: tint = m_Colors.normalColor; break;
			}
			m_TargetGraphic.CrossFadeColor(tint * m_Colors.colorMultiplier, instant ? 0 : m_Colors.fadeDuration, true, true);
		}

		/// <summary>Makes this the selected object of the current event system.</summary>
		public virtual void Select()
		{
			if(EventSystem.current == null || EventSystem.current.alreadySelecting)
			{
				return;
			}
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			hasSelection = true;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			hasSelection = false;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			if(IsInteractable() && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			}
			isPointerDown = true;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			isPointerDown = false;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			isPointerInside = true;
			DoStateTransition(currentSelectionState, false);
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			isPointerInside = false;
			DoStateTransition(currentSelectionState, false);
		}
	}

	/// <summary>
	/// Unlike Unity's Button, this one does not handle submit events, so only a left pointer click
	/// on it invokes onClick.
	/// </summary>
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		/// <summary>A left click on an active, interactable button calls its listeners.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
			{
				return;
			}
			m_OnClick.Invoke();
		}
	}

	/// <summary>
	/// No toggle group is kept and submit events are not handled, unlike Unity's Toggle; the
	/// graphic's alpha also changes at once instead of fading.
	/// </summary>
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;

		public Graphic graphic;
		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary>Setting a new value calls the onValueChanged listeners.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			Set(value, false);
		}

		private void Set(bool value, bool sendCallback)
		{
			if(m_IsOn == value)
			{
				return;
			}
			m_IsOn = value;
			if(graphic != null)
			{
				graphic.CrossFadeAlpha(m_IsOn ? 1 : 0, 0, true);
			}
			if(sendCallback)
			{
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
			{
				return;
			}
			isOn = !isOn;
		}
	}

	/// <summary>
	/// Unity's Slider moves its value when pressed or dragged and places its fill and handle rects;
	/// this one does neither, so the value changes only through its properties.
	/// </summary>
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_MinValue;
		[SerializeField] private float m_MaxValue = 1;
		[SerializeField] private bool m_WholeNumbers;
		[SerializeField] protected float m_Value;

		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; Set(m_Value, true); }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; Set(m_Value, true); }
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set { m_WholeNumbers = value; Set(m_Value, true); }
		}

		/// <summary>The value, kept between min and max (rounded with whole numbers); a change calls the listeners.</summary>
		public virtual float value
		{
			get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value, true); }
		}

		public float normalizedValue
		{
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}

		private float ClampValue(float input)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			return m_WholeNumbers ? Mathf.Round(v) : v;
		}

		protected virtual void Set(float input, bool sendCallback)
		{
			float newValue = ClampValue(input);
			if(m_Value == newValue)
			{
				return;
			}
			m_Value = newValue;
			if(sendCallback)
			{
				onValueChanged.Invoke(newValue);
			}
		}
	}

	/// <summary>
	/// Unlike Unity's Scrollbar, there is no handle to drag or lay out, so the value changes only
	/// through its setters.
	/// </summary>
	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] private float m_Value;
		[SerializeField] private float m_Size = 0.2f;
		[SerializeField] private int m_NumberOfSteps;

		public ScrollEvent onValueChanged = new ScrollEvent();

		/// <summary>The position from 0 to 1, snapped to the steps when there are more than one.</summary>
		public float value
		{
			get
			{
				float v = m_Value;
				if(m_NumberOfSteps > 1)
				{
					v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
				}
				return v;
			}
			set { Set(value, true); }
		}

		public float size
		{
			get { return m_Size; }
			set { m_Size = Mathf.Clamp01(value); }
		}

		public int numberOfSteps
		{
			get { return m_NumberOfSteps; }
			set { m_NumberOfSteps = Mathf.Clamp(value, 0, 11); Set(m_Value, true); }
		}

		private void Set(float input, bool sendCallback)
		{
			float before = value;
			m_Value = Mathf.Clamp01(input);
			if(before != value && sendCallback)
			{
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>
	/// The text is stored as given, with no typing, line-type, character-limit or validation rules
	/// as in Unity's InputField, and this class never invokes onEndEdit itself.
	/// </summary>
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = "";

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();

		/// <summary>The text; a change calls the onValueChanged listeners.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string input = value ?? "";
				if(m_Text != input)
				{
					m_Text = input;
					onValueChanged.Invoke(m_Text);
				}
			}
		}
	}
	#endregion

	#region Scroll rect
	/// <summary>
	/// A scroll view: the content moves inside the viewport. The normalized position is worked out
	/// from the content and viewport rects; dragging moves the content by the pointer; changes call
	/// onValueChanged in LateUpdate, as in Unity.
	/// </summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private RectTransform m_Viewport;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		[SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		private Vector2 m_PointerStartLocalCursor;
		private Vector2 m_ContentStartPosition;
		private bool m_Dragging;
		private Vector2 m_PrevPosition;
		private Bounds m_PrevContentBounds;
		private Bounds m_PrevViewBounds;
		private bool m_HasPrevData;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(GetNormalizedPosition(0), GetNormalizedPosition(1)); }
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		private Bounds ViewBounds()
		{
			RectTransform view = viewRect;
			if(view == null)
			{
				return new Bounds();
			}
			Rect r = view.rect;
			return new Bounds(new Vector3(r.center.x, r.center.y, 0), new Vector3(r.size.x, r.size.y, 0));
		}

		/// <summary>The content rect in the viewport's local space.</summary>
		private Bounds ContentBounds()
		{
			RectTransform view = viewRect;
			if(m_Content == null || view == null)
			{
				return new Bounds();
			}
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			Bounds b = new Bounds(view.InverseTransformPoint(corners[0]), Vector3.zero);
			for(int i = 1; i < 4; i++)
			{
				b.Encapsulate(view.InverseTransformPoint(corners[i]));
			}
			return b;
		}

		private float GetNormalizedPosition(int axis)
		{
			Bounds content = ContentBounds();
			Bounds view = ViewBounds();
			float contentMin = axis == 0 ? content.min.x : content.min.y;
			float viewMin = axis == 0 ? view.min.x : view.min.y;
			float hidden = (axis == 0 ? content.size.x - view.size.x : content.size.y - view.size.y);
			if(hidden <= 0)
			{
				return viewMin > contentMin ? 1 : 0;
			}
			return (viewMin - contentMin) / hidden;
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			if(m_Content == null)
			{
				return;
			}
			Bounds content = ContentBounds();
			Bounds view = ViewBounds();
			float contentMin = axis == 0 ? content.min.x : content.min.y;
			float viewMin = axis == 0 ? view.min.x : view.min.y;
			float hidden = (axis == 0 ? content.size.x - view.size.x : content.size.y - view.size.y);
			float newContentMin = viewMin - value * hidden;
			float delta = newContentMin - contentMin;
			if(Mathf.Abs(delta) > 0.01f)
			{
				Vector3 local = m_Content.localPosition;
				if(axis == 0) local.x += delta; else local.y += delta;
				m_Content.localPosition = local;
			}
		}

		/// <summary>
		/// Dragging moves the content freely: there is no elastic or clamped movement, no inertia
		/// and no scroll-wheel handling, all of which Unity's ScrollRect has, with elastic movement
		/// by default.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left || !IsActive() || viewRect == null || m_Content == null)
			{
				return;
			}
			m_PointerStartLocalCursor = Vector2.zero;
			// No camera is passed, so the point is mapped as for an overlay canvas; Unity passes
			// the event's press camera, which matters for camera-space canvases.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out m_PointerStartLocalCursor);
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if(!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
			{
				return;
			}
			Vector2 localCursor;
			if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out localCursor))
			{
				return;
			}
			Vector2 delta = localCursor - m_PointerStartLocalCursor;
			Vector2 position = m_ContentStartPosition + delta;
			Vector2 current = m_Content.anchoredPosition;
			if(!m_Horizontal) position.x = current.x;
			if(!m_Vertical) position.y = current.y;
			m_Content.anchoredPosition = position;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			m_Dragging = false;
		}

		protected virtual void LateUpdate()
		{
			if(m_Content == null)
			{
				return;
			}
			Bounds content = ContentBounds();
			Bounds view = ViewBounds();
			Vector2 position = m_Content.anchoredPosition;
			if(m_HasPrevData && (view != m_PrevViewBounds || content != m_PrevContentBounds || position != m_PrevPosition))
			{
				m_OnValueChanged.Invoke(normalizedPosition);
			}
			m_PrevViewBounds = view;
			m_PrevContentBounds = content;
			m_PrevPosition = position;
			m_HasPrevData = true;
		}
	}
	#endregion

	#region Layout
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	public interface ILayoutController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}

	public interface ILayoutGroup : ILayoutController { }

	public interface ILayoutSelfController : ILayoutController { }

	/// <summary>Base of the layout groups: padding, the children to lay out and the sizes they report.</summary>
	public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();

		[NonSerialized] private RectTransform m_Rect;
		protected DrivenRectTransformTracker m_Tracker;
		private Vector2 m_TotalMinSize = Vector2.zero;
		private Vector2 m_TotalPreferredSize = Vector2.zero;
		private Vector2 m_TotalFlexibleSize = Vector2.zero;
		[NonSerialized] private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

		public RectOffset padding
		{
			get { return m_Padding; }
			set { m_Padding = value; SetDirty(); }
		}

		protected RectTransform rectTransform
		{
			get
			{
				if(m_Rect == null)
				{
					m_Rect = GetComponent<RectTransform>();
				}
				return m_Rect;
			}
		}

		protected List<RectTransform> rectChildren
		{
			get { return m_RectChildren; }
		}

		/// <summary>Collects the active RectTransform children.</summary>
		public virtual void CalculateLayoutInputHorizontal()
		{
			// A child marked to ignore layout is still collected here, while Unity's LayoutGroup
			// leaves such children out.
			m_RectChildren.Clear();
			Transform t = rectTransform;
			for(int i = 0; i < t.childCount; i++)
			{
				RectTransform rect = t.GetChild(i) as RectTransform;
				if(rect != null && rect.gameObject.activeInHierarchy)
				{
					m_RectChildren.Add(rect);
				}
			}
			m_Tracker.Clear();
		}

		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		public virtual float minWidth { get { return GetTotalMinSize(0); } }
		public virtual float preferredWidth { get { return GetTotalPreferredSize(0); } }
		public virtual float flexibleWidth { get { return GetTotalFlexibleSize(0); } }
		public virtual float minHeight { get { return GetTotalMinSize(1); } }
		public virtual float preferredHeight { get { return GetTotalPreferredSize(1); } }
		public virtual float flexibleHeight { get { return GetTotalFlexibleSize(1); } }
		public virtual int layoutPriority { get { return 0; } }

		protected float GetTotalMinSize(int axis) { return axis == 0 ? m_TotalMinSize.x : m_TotalMinSize.y; }
		protected float GetTotalPreferredSize(int axis) { return axis == 0 ? m_TotalPreferredSize.x : m_TotalPreferredSize.y; }
		protected float GetTotalFlexibleSize(int axis) { return axis == 0 ? m_TotalFlexibleSize.x : m_TotalFlexibleSize.y; }

		/// <summary>Stores the sizes this group reports for an axis (0 = horizontal, 1 = vertical).</summary>
		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			if(axis == 0)
			{
				m_TotalMinSize.x = totalMin;
				m_TotalPreferredSize.x = totalPreferred;
				m_TotalFlexibleSize.x = totalFlexible;
			}
			else
			{
				m_TotalMinSize.y = totalMin;
				m_TotalPreferredSize.y = totalPreferred;
				m_TotalFlexibleSize.y = totalFlexible;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetDirty();
		}

		protected override void OnDisable()
		{
			m_Tracker.Clear();
			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
			base.OnDisable();
		}

		protected override void OnRectTransformDimensionsChange()
		{
			base.OnRectTransformDimensionsChange();
			SetDirty();
		}

		protected virtual void OnTransformChildrenChanged()
		{
			SetDirty();
		}

		protected void SetDirty()
		{
			if(!IsActive())
			{
				return;
			}
			// Unity defers this mark to a coroutine while a layout rebuild is running; here the
			// rect is marked at once, and RebuildPending picks it up in its next pass.
			LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
		}
	}

	/// <summary>
	/// Layout rebuilds: marked rects are rebuilt when the canvases update (Canvas.ForceUpdateCanvases
	/// and the frame loop's canvas update). A rebuild asks the layout elements of the rect
	/// and its children for their sizes, then lets the layout controllers set the layout, horizontal
	/// before vertical, as Unity does.
	/// </summary>
	public static class LayoutRebuilder
	{
		private static readonly List<RectTransform> pending = new List<RectTransform>();
		private static bool rebuilding;

		/// <summary>Marks the topmost layout-group parent of the rect (or the rect) for rebuilding.</summary>
		public static void MarkLayoutForRebuild(RectTransform rect)
		{
			if(rect == null || rect.gameObject == null)
			{
				return;
			}
			RectTransform layoutRoot = rect;
			Transform parent = rect.parent;
			// Unlike Unity, a disabled layout group above still extends this walk, and a rect with
			// no layout controller of its own is still marked instead of skipped.
			while(parent is RectTransform && parent.GetComponent<ILayoutGroup>() != null)
			{
				layoutRoot = (RectTransform)parent;
				parent = parent.parent;
			}
			if(!pending.Contains(layoutRoot))
			{
				pending.Add(layoutRoot);
			}
		}

		internal static void RebuildPending()
		{
			if(rebuilding)
			{
				return;
			}
			rebuilding = true;
			try
			{
				// rebuilding may mark again (sizes change); a few passes settle it
				for(int pass = 0; pass < 4 && pending.Count > 0; pass++)
				{
					RectTransform[] list = pending.ToArray();
					pending.Clear();
					foreach(RectTransform rect in list)
					{
						if(rect != null && rect.gameObject != null)
						{
							Rebuild(rect);
						}
					}
				}
				pending.Clear();
			}
			finally
			{
				rebuilding = false;
			}
		}

		internal static void ClearPending()
		{
			pending.Clear();
		}

		private static void Rebuild(RectTransform rect)
		{
			CalculateInput(rect, 0);
			SetLayout(rect, 0);
			CalculateInput(rect, 1);
			SetLayout(rect, 1);
		}

		/// <summary>Children first, so a group knows its children's sizes.</summary>
		private static void CalculateInput(RectTransform rect, int axis)
		{
			if(!rect.gameObject.activeInHierarchy)
			{
				return;
			}
			// Every child subtree is visited, while Unity descends only below a layout group when
			// it works out sizes.
			for(int i = 0; i < rect.childCount; i++)
			{
				RectTransform child = rect.GetChild(i) as RectTransform;
				if(child != null)
				{
					CalculateInput(child, axis);
				}
			}
			foreach(ILayoutElement element in rect.GetComponents<ILayoutElement>())
			{
				if(IsActiveBehaviour(element))
				{
					if(axis == 0) element.CalculateLayoutInputHorizontal();
					else element.CalculateLayoutInputVertical();
				}
			}
		}

		/// <summary>Self controllers first, then groups, then the children.</summary>
		private static void SetLayout(RectTransform rect, int axis)
		{
			if(!rect.gameObject.activeInHierarchy)
			{
				return;
			}
			ILayoutController[] controllers = rect.GetComponents<ILayoutController>();
			foreach(ILayoutController controller in controllers)
			{
				if(controller is ILayoutSelfController && IsActiveBehaviour(controller))
				{
					if(axis == 0) controller.SetLayoutHorizontal(); else controller.SetLayoutVertical();
				}
			}
			foreach(ILayoutController controller in controllers)
			{
				if(!(controller is ILayoutSelfController) && IsActiveBehaviour(controller))
				{
					if(axis == 0) controller.SetLayoutHorizontal(); else controller.SetLayoutVertical();
				}
			}
			// Every child subtree is visited, while Unity stops at a rect that has no active
			// layout controller.
			for(int i = 0; i < rect.childCount; i++)
			{
				RectTransform child = rect.GetChild(i) as RectTransform;
				if(child != null)
				{
					SetLayout(child, axis);
				}
			}
		}

		private static bool IsActiveBehaviour(object element)
		{
			Behaviour behaviour = element as Behaviour;
			return behaviour == null || behaviour.isActiveAndEnabled;
		}
	}

	/// <summary>The sizes that the layout elements of a rect report (the highest priority wins, then the largest).</summary>
	public static class LayoutUtility
	{
		public static float GetMinSize(RectTransform rect, int axis)
		{
			return axis == 0 ? GetLayoutProperty(rect, e => e.minWidth, 0) : GetLayoutProperty(rect, e => e.minHeight, 0);
		}

		public static float GetPreferredSize(RectTransform rect, int axis)
		{
			return axis == 0 ?
				Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0), GetLayoutProperty(rect, e => e.preferredWidth, 0)) :
				Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0), GetLayoutProperty(rect, e => e.preferredHeight, 0));
		}

		private static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
		{
			if(rect == null)
			{
				return 0;
			}
			float value = defaultValue;
			int priority = int.MinValue;
			foreach(ILayoutElement element in rect.GetComponents<ILayoutElement>())
			{
				Behaviour behaviour = element as Behaviour;
				if(behaviour != null && !behaviour.isActiveAndEnabled)
				{
					continue;
				}
				float prop = property(element);
				// negative values mean "not set"
				if(prop < 0)
				{
					continue;
				}
				if(element.layoutPriority > priority)
				{
					priority = element.layoutPriority;
					value = prop;
				}
				else if(element.layoutPriority == priority && prop > value)
				{
					value = prop;
				}
			}
			return value;
		}
	}
	#endregion

	#region Canvas helpers
	/// <summary>Scales the canvas: constant pixel size (its scale factor) or with the screen size.</summary>
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

		public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
		public float scaleFactor = 1;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		public float matchWidthOrHeight;

		protected override void OnEnable()
		{
			base.OnEnable();
			Handle();
		}

		protected virtual void Update()
		{
			Handle();
		}

		protected virtual void Handle()
		{
			Canvas canvas = GetComponent<Canvas>();
			if(canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace)
			{
				return;
			}
			float factor = scaleFactor;
			// ConstantPhysicalSize is not handled and keeps scaleFactor, while Unity derives that
			// mode's factor from the screen dpi.
			if(uiScaleMode == ScaleMode.ScaleWithScreenSize && referenceResolution.x > 0 && referenceResolution.y > 0)
			{
				float w = Screen.width / referenceResolution.x;
				float h = Screen.height / referenceResolution.y;
				switch(screenMatchMode)
				{
					case ScreenMatchMode.Expand: factor = Mathf.Min(w, h); break;
					case ScreenMatchMode.Shrink: factor = Mathf.Max(w, h); break;
					default:
						// blend in log space, as Unity does
						float logW = Mathf.Log(w, 2);
						float logH = Mathf.Log(h, 2);
						factor = Mathf.Pow(2, Mathf.Lerp(logW, logH, matchWidthOrHeight));
						break;
				}
			}
			if(canvas.scaleFactor != factor)
			{
				canvas.scaleFactor = factor;
			}
		}
	}

	/// <summary>Finds the graphics of its canvas under a screen point (a rect test per graphic).</summary>
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		public override int sortOrderPriority
		{
			get
			{
				Canvas canvas = GetComponent<Canvas>();
				return canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority;
			}
		}

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = GetComponent<Canvas>();
			if(canvas == null)
			{
				return;
			}
			canvas.UpdateRootRect();
			Camera camera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;

			Graphic[] graphics = GetComponentsInChildren<Graphic>();
			int depth = 0;
			List<RaycastResult> hits = new List<RaycastResult>();
			foreach(Graphic graphic in graphics)
			{
				// Depth is the graphic's place in the order GetComponentsInChildren returns, 1 for
				// the first. Unity uses the renderer's absolute depth and sorts hits front to
				// back, but these hits stay in that order.
				depth++;
				// graphics of a nested canvas belong to that canvas's raycaster
				if(!graphic.raycastTarget || !graphic.isActiveAndEnabled || graphic.canvas != canvas || !BlocksRaycasts(graphic.transform))
				{
					continue;
				}
				// Only the rect is tested. Unity also asks each graphic's raycast filters, such as
				// an image's alpha hit test, and skips culled graphics.
				if(UIGeometry.ContainsScreenPoint(graphic.rectTransform, eventData.position, camera))
				{
					RaycastResult result = new RaycastResult();
					result.gameObject = graphic.gameObject;
					result.module = this;
					result.depth = depth;
					result.sortingOrder = canvas.sortingOrder;
					result.index = resultAppendList.Count + hits.Count;
					hits.Add(result);
				}
			}
			resultAppendList.AddRange(hits);
		}

		/// <summary>False when a canvas group above turns raycasts off.</summary>
		private static bool BlocksRaycasts(Transform t)
		{
			while(t != null)
			{
				foreach(CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if(group.enabled && !group.blocksRaycasts)
					{
						return false;
					}
					if(group.enabled && group.ignoreParentGroups)
					{
						return true;
					}
				}
				t = t.parent;
			}
			return true;
		}
	}

	/// <summary>Screen tests of rect transforms shared by the UI parts of the stand-in.</summary>
	internal static class UIGeometry
	{
		/// <summary>True when the screen point lies inside the rect's four corners as seen on the screen.</summary>
		internal static bool ContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera camera)
		{
			if(rect == null)
			{
				return false;
			}
			Vector3[] corners = new Vector3[4];
			rect.GetWorldCorners(corners);
			Vector2[] screen = new Vector2[4];
			for(int i = 0; i < 4; i++)
			{
				Vector3 p = camera != null ? camera.WorldToScreenPoint(corners[i]) : corners[i];
				screen[i] = new Vector2(p.x, p.y);
			}
			// inside the quad when on the same side of every edge
			float sign = 0;
			for(int i = 0; i < 4; i++)
			{
				Vector2 a = screen[i];
				Vector2 b = screen[(i + 1) % 4];
				float cross = (b.x - a.x) * (screenPoint.y - a.y) - (b.y - a.y) * (screenPoint.x - a.x);
				if(cross != 0)
				{
					if(sign == 0)
					{
						sign = Mathf.Sign(cross);
					}
					else if(Mathf.Sign(cross) != sign)
					{
						return false;
					}
				}
			}
			return sign != 0;
		}
	}
	#endregion
}
