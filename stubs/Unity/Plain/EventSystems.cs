// Part of the stand-in for the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer data, handler interfaces).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components; the engine loop calls the message methods.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnRectTransformDimensionsChange() { }

		/// <summary>True when the component is enabled and its game object active in the hierarchy.</summary>
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	#region Event data
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual void Reset()
		{
			m_Used = false;
		}

		public virtual void Use()
		{
			m_Used = true;
		}

		public virtual bool used
		{
			get { return m_Used; }
		}
	}

	public class BaseEventData : AbstractEventData
	{
		protected readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
	}

	/// <summary>One object hit by a UI raycast.</summary>
	public struct RaycastResult
	{
		private GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
			set { m_GameObject = value; }
		}

		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingOrder;	}
	#endregion

	#region Handler interfaces
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	#endregion

	#region Input modules
	/// <summary>Base of the components that turn input into events: the event system on the same game object runs it in its Update.</summary>
	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem
		{
			get { return GetComponent<EventSystem>(); }
		}

		public abstract void Process();
	}
	#endregion

	#region Raycasters
	/// <summary>Base of the components that find UI objects under a screen point.</summary>
	public abstract class BaseRaycaster : UIBehaviour
	{
		internal static readonly List<BaseRaycaster> active = new List<BaseRaycaster>();

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

		public virtual int sortOrderPriority
		{
			get { return int.MinValue; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(!active.Contains(this))
			{
				active.Add(this);
			}
		}

		protected override void OnDisable()
		{
			active.Remove(this);
			base.OnDisable();
		}
	}
	#endregion

	/// <summary>
	/// Keeps the selected object and finds the UI objects under a screen point.
	/// The first enabled event system is the current one.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> systems = new List<EventSystem>();

		private GameObject m_CurrentSelected;
		private bool m_SelectionGuard;

		public bool sendNavigationEvents = true;
		public int pixelDragThreshold = 10;

		public static EventSystem current
		{
			get { return systems.Count > 0 ? systems[0] : null; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		public bool alreadySelecting
		{
			get { return m_SelectionGuard; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(!systems.Contains(this))
			{
				systems.Add(this);
			}
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
			base.OnDisable();
		}

		/// <summary>Runs the active input module on the same game object.</summary>
		protected virtual void Update()
		{
			BaseInputModule module = GetComponent<BaseInputModule>();
			if(module != null && module.IsActive())
			{
				module.Process();
			}
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		/// <summary>Deselects the old object and selects the new one, calling their select handlers.</summary>
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if(m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			m_SelectionGuard = true;
			try
			{
				if(selected != m_CurrentSelected)
				{
					GameObject old = m_CurrentSelected;
					if(old != null)
					{
						foreach(IDeselectHandler handler in old.GetComponents<IDeselectHandler>())
						{
							if(IsActiveHandler(handler))
							{
								handler.OnDeselect(pointer);
							}
						}
					}
					m_CurrentSelected = selected;
					if(selected != null)
					{
						foreach(ISelectHandler handler in selected.GetComponents<ISelectHandler>())
						{
							if(IsActiveHandler(handler))
							{
								handler.OnSelect(pointer);
							}
						}
					}
				}
			}
			finally
			{
				m_SelectionGuard = false;
			}
		}

		private static bool IsActiveHandler(object handler)
		{
			Behaviour behaviour = handler as Behaviour;
			return behaviour == null || behaviour.isActiveAndEnabled;
		}

		/// <summary>
		/// Asks every enabled raycaster for the objects under the pointer position and sorts them,
		/// topmost first.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach(BaseRaycaster module in BaseRaycaster.active.ToArray())
			{
				if(module != null && module.IsActive())
				{
					module.Raycast(eventData, raycastResults);
				}
			}
			raycastResults.Sort(RaycastComparer);
		}

		private static int RaycastComparer(RaycastResult lhs, RaycastResult rhs)
		{
			if(lhs.module != rhs.module)
			{
				if(lhs.module != null && rhs.module != null &&
					lhs.module.sortOrderPriority != rhs.module.sortOrderPriority)
				{
					return rhs.module.sortOrderPriority.CompareTo(lhs.module.sortOrderPriority);
				}
			}
			if(lhs.sortingOrder != rhs.sortingOrder)
			{
				return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
			}
			if(lhs.depth != rhs.depth)
			{
				return rhs.depth.CompareTo(lhs.depth);
			}
			if(lhs.distance != rhs.distance)
			{
				return lhs.distance.CompareTo(rhs.distance);
			}
			return lhs.index.CompareTo(rhs.index);
		}
	}
}
