using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The input module of Makinom's event system: turns the mouse (left, right and middle button)
	/// into pointer events on the UI objects under the cursor (enter, exit, down, up, click, begin
	/// drag, drag, end drag) and selects a pressed selectable object. Navigation, submit and
	/// cancel aren't sent, Makinom's UI controls handle them.
	/// </summary>
	[AddComponentMenu("")]
	public class MakinomInputModule : BaseInputModule
	{
		/// <summary>
		/// The state of one mouse button.
		/// </summary>
		protected class ButtonState
		{
			public PointerEventData data;

			public GameObject pressed;

			public GameObject clickTarget;

			public GameObject dragTarget;

			public Vector2 pressPosition;

			public int clickCount;

			public float clickTime = -1;
		}

		/// <summary>
		/// The longest time in seconds between two clicks counted as one multi-click.
		/// </summary>
		protected const float MultiClickTime = 0.3f;

		protected ButtonState[] buttons = null;

		protected GameObject hovered = null;

		protected Vector2 lastPosition = Vector2.zero;

		protected List<RaycastResult> raycastResults = new List<RaycastResult>();

		/// <summary>
		/// Sends the pointer events of this frame.
		/// </summary>
		public override void Process()
		{
			EventSystem system = this.eventSystem;
			if(system == null)
			{
				return;
			}
			if(this.buttons == null)
			{
				this.buttons = new ButtonState[3];
				PointerEventData.InputButton[] inputButtons = new PointerEventData.InputButton[] {
					PointerEventData.InputButton.Left, PointerEventData.InputButton.Right, PointerEventData.InputButton.Middle };
				for(int i = 0; i < this.buttons.Length; i++)
				{
					this.buttons[i] = new ButtonState();
					this.buttons[i].data = new PointerEventData(system);
					this.buttons[i].data.pointerId = -1 - i;
					this.buttons[i].data.button = inputButtons[i];
				}
				this.lastPosition = Input.mousePosition;
			}

			// the events of a frame start unused
			for(int i = 0; i < this.buttons.Length; i++)
			{
				this.buttons[i].data.Reset();
			}
			Vector2 position = Input.mousePosition;
			Vector2 delta = position - this.lastPosition;
			this.lastPosition = position;

			// the objects under the cursor, topmost first
			PointerEventData hoverData = this.buttons[0].data;
			hoverData.position = position;
			hoverData.delta = delta;
			system.RaycastAll(hoverData, this.raycastResults);
			RaycastResult hit = this.raycastResults.Count > 0 ? this.raycastResults[0] : new RaycastResult();
			GameObject current = this.raycastResults.Count > 0 ? hit.gameObject : null;
			this.raycastResults.Clear();
			hoverData.pointerCurrentRaycast = hit;

			this.ProcessHover(hoverData, current);
			for(int i = 0; i < this.buttons.Length; i++)
			{
				this.buttons[i].data.position = position;
				this.buttons[i].data.delta = delta;
				this.buttons[i].data.pointerCurrentRaycast = hit;
				this.ProcessButton(system, this.buttons[i], i, current);
			}
		}

		/// <summary>
		/// Sends exit and enter events when the object receiving pointer enters (the object under
		/// the cursor or its first parent with an enter handler) changes.
		/// </summary>
		protected virtual void ProcessHover(PointerEventData data, GameObject current)
		{
			GameObject enter = GetHandler<IPointerEnterHandler>(current);
			if(enter != this.hovered)
			{
				if(this.hovered != null)
				{
					foreach(IPointerExitHandler handler in this.hovered.GetComponents<IPointerExitHandler>())
					{
						handler.OnPointerExit(data);
					}
				}
				this.hovered = enter;
				if(enter != null)
				{
					foreach(IPointerEnterHandler handler in enter.GetComponents<IPointerEnterHandler>())
					{
						handler.OnPointerEnter(data);
					}
				}
			}
		}

		/// <summary>
		/// Sends the down, up, click and drag events of a mouse button.
		/// </summary>
		protected virtual void ProcessButton(EventSystem system, ButtonState state, int button, GameObject current)
		{
			PointerEventData data = state.data;
			if(Input.GetMouseButtonDown(button))
			{
				state.pressPosition = data.position;
				data.dragging = false;
				state.pressed = GetHandler<IPointerDownHandler>(current);
				state.clickTarget = GetHandler<IPointerClickHandler>(current);
				state.dragTarget = GetHandler<IDragHandler>(current);

				float time = Time.unscaledTime;
				if(state.clickTime >= 0 && time - state.clickTime < MultiClickTime)
				{
					state.clickCount++;
				}
				else
				{
					state.clickCount = 1;
				}
				state.clickTime = time;
				data.clickCount = state.clickCount;
				data.clickTime = time;

				GameObject select = GetHandler<ISelectHandler>(current);
				if(system.currentSelectedGameObject != select && !system.alreadySelecting)
				{
					system.SetSelectedGameObject(select, data);
				}
				if(state.pressed != null)
				{
					foreach(IPointerDownHandler handler in state.pressed.GetComponents<IPointerDownHandler>())
					{
						handler.OnPointerDown(data);
					}
				}
			}
			else if(Input.GetMouseButton(button))
			{
				if(state.dragTarget != null)
				{
					if(!data.dragging &&
						(data.position - state.pressPosition).sqrMagnitude >= system.pixelDragThreshold * system.pixelDragThreshold)
					{
						data.dragging = true;
						foreach(IBeginDragHandler handler in GetHandlers<IBeginDragHandler>(state.dragTarget))
						{
							handler.OnBeginDrag(data);
						}
					}
					if(data.dragging && data.delta != Vector2.zero)
					{
						foreach(IDragHandler handler in state.dragTarget.GetComponents<IDragHandler>())
						{
							handler.OnDrag(data);
						}
					}
				}
			}

			if(Input.GetMouseButtonUp(button))
			{
				if(state.pressed != null)
				{
					foreach(IPointerUpHandler handler in state.pressed.GetComponents<IPointerUpHandler>())
					{
						handler.OnPointerUp(data);
					}
				}
				// a click is released on the object it was pressed on
				if(state.clickTarget != null && state.clickTarget == GetHandler<IPointerClickHandler>(current))
				{
					foreach(IPointerClickHandler handler in state.clickTarget.GetComponents<IPointerClickHandler>())
					{
						handler.OnPointerClick(data);
					}
				}
				if(data.dragging && state.dragTarget != null)
				{
					foreach(IEndDragHandler handler in GetHandlers<IEndDragHandler>(state.dragTarget))
					{
						handler.OnEndDrag(data);
					}
				}
				data.dragging = false;
				state.pressed = null;
				state.clickTarget = null;
				state.dragTarget = null;
			}
		}

		/// <summary>
		/// The game object or its first parent with an active handler of the type, null without
		/// one.
		/// </summary>
		protected static GameObject GetHandler<T>(GameObject gameObject) where T : class
		{
			Transform check = gameObject != null ? gameObject.transform : null;
			while(check != null)
			{
				foreach(T handler in check.GetComponents<T>())
				{
					Behaviour behaviour = handler as Behaviour;
					if(behaviour == null || behaviour.isActiveAndEnabled)
					{
						return check.gameObject;
					}
				}
				check = check.parent;
			}
			return null;
		}

		/// <summary>
		/// The handlers of the type on a game object.
		/// </summary>
		protected static T[] GetHandlers<T>(GameObject gameObject)
		{
			return gameObject != null ? gameObject.GetComponents<T>() : new T[0];
		}
	}
}
