using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Handles dragging content (e.g. an input of a UI box) and dropping it: on the UI under the
	/// cursor, else on the object under the cursor in the scene (its drop interactions, then the
	/// drag origin), else on the world position under the cursor (the drag origin). While
	/// dragging, the drag's notification shows the content at the cursor.
	/// </summary>
	public class DragHandler
	{
		/// <summary>
		/// The current drag, null while not dragging.
		/// </summary>
		protected DragInfo drag;

		/// <summary>
		/// True if the drag was started by clicking (it ends with the next click), false if by
		/// dragging the pointer (it ends when the pointer drag ends).
		/// </summary>
		protected bool isClickDrag = false;

		/// <summary>
		/// The frame the drag started in, so the click that started a click drag doesn't end it.
		/// </summary>
		protected int startFrame = -1;

		/// <summary>
		/// The UI box of the drag notification, null if none is shown.
		/// </summary>
		protected IUIBox notificationBox;

		public DragHandler()
		{

		}

		/// <summary>
		/// True while content is dragged.
		/// </summary>
		public virtual bool IsDragging
		{
			get { return drag != null; }
		}

		/// <summary>
		/// Starts dragging; a drag already in progress is stopped without dropping.
		/// </summary>
		/// <param name="drag">The drag.</param>
		/// <param name="isClickDrag">True if started by clicking: the next click drops the content.</param>
		public virtual void StartDrag(DragInfo drag, bool isClickDrag)
		{
			StopDrag();
			if(drag != null)
			{
				this.drag = drag;
				this.isClickDrag = isClickDrag;
				startFrame = Time.frameCount;
				if(drag.Notification != null)
				{
					notificationBox = drag.Notification.Show(drag);
				}
				Dragged();
			}
		}

		/// <summary>
		/// Called while the content is dragged: places the drag notification at the cursor.
		/// </summary>
		public virtual void Dragged()
		{
			if(drag != null && notificationBox != null)
			{
				// The cursor's screen position in the default screen's coordinates, top-down.
				Vector2 position = Maki.UI.DefaultScreenMatrix.RevertMatrix.MultiplyPoint3x4(Input.mousePosition);
				position.y = Maki.UISystem.defaultScreen.y - position.y;
				notificationBox.SetScreenPosition(position);
			}
		}

		/// <summary>
		/// Ends the drag and drops the content.
		/// </summary>
		/// <returns>True if the drop was used.</returns>
		public virtual bool EndDrag()
		{
			DragInfo drag = this.drag;
			IUIBox notification = notificationBox;
			StopDrag();
			if(drag != null)
			{
				return Drop(drag, notification);
			}
			return false;
		}

		/// <summary>
		/// Stops dragging without dropping and closes the drag notification.
		/// </summary>
		public virtual void StopDrag()
		{
			drag = null;
			if(notificationBox != null)
			{
				if(UIBoxSetting.IsActive(notificationBox))
				{
					notificationBox.Close();
				}
				notificationBox = null;
			}
		}

		/// <summary>
		/// Called each frame: a click drag follows the cursor and ends with the next released click.
		/// </summary>
		public virtual void Tick()
		{
			if(drag != null && isClickDrag)
			{
				if(Time.frameCount > startFrame &&
					(Input.GetMouseButtonUp(0) ||
					(Input.touchCount == 1 && TouchPhase.Ended == Input.GetTouch(0).phase)))
				{
					EndDrag();
				}
				else
				{
					Dragged();
				}
			}
		}

		/// <summary>
		/// Drops the content on the UI under the cursor, else on the object or world position under
		/// the cursor.
		/// </summary>
		/// <returns>True if the drop was used.</returns>
		/// <param name="drag">The drag.</param>
		/// <param name="notification">The drag notification's UI box, which doesn't receive the drop.</param>
		protected virtual bool Drop(DragInfo drag, IUIBox notification)
		{
			IUIBase target = Maki.UI.CursorOverBox;
			if(target != null && target != notification)
			{
				return target.DropReceived(drag);
			}

			Camera camera = Maki.Game.Camera;
			if(camera != null)
			{
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				RaycastOutput output;
				if(RaycastHelper.Raycast(Maki.GameSettings.raycastType, ray.origin, ray.direction, out output, Maki.HUDs.hudDistance, Maki.HUDs.hudMask))
				{
					if(output.transform != null)
					{
						IDropInteraction[] interactions = output.transform.GetComponents<IDropInteraction>();
						for(int i = 0; i < interactions.Length; i++)
						{
							if(interactions[i] != null && interactions[i].DropInteract(drag))
							{
								return true;
							}
						}
						if(drag.Origin != null && drag.Origin.DroppedOnObject(output.transform.gameObject, drag))
						{
							return true;
						}
					}
					if(drag.Origin != null)
					{
						return drag.Origin.DroppedToWorld(output.point, drag);
					}
				}
			}
			return false;
		}
	}
}
