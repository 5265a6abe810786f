using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Waits for a mouse click or a touch, e.g. to raycast at the clicked screen position.
	/// While a control blocks mouse/touch input (ControlHandler.BlockingMouseTouch), only that
	/// control gets input.
	/// </summary>
	public class MouseTouchControl : BaseData
	{
		[EditorHelp("Input Type", "Select the mouse/touch input that will be used.\n- None: No mouse/touch input is used.\nOther types wait for a click of the mouse button or a touch.", "")]
		public MouseTouchType type = MouseTouchType.None;

		[EditorHelp("Mouse Button", "The mouse button that is clicked (0 = left, 1 = right, 2 = middle).", "")]
		[EditorCondition("type", MouseTouchType.None)]
		[EditorElseCondition]
		[EditorLimit(0, false)]
		public int mouseButton = 0;

		[EditorHelp("Touch Count", "The number of touches needed when a touch begins.", "")]
		[EditorLimit(1, false)]
		[EditorEndCondition]
		public int touchCount = 1;

		public MouseTouchControl()
		{
		}

		/// <summary>
		/// True if mouse/touch input is used.
		/// </summary>
		public virtual bool Active
		{
			get { return MouseTouchType.None != this.type; }
		}

		/// <summary>
		/// True if the mouse button was pressed down or a touch began this frame.
		/// </summary>
		/// <param name="position">The screen position of the click or touch.</param>
		public virtual bool Interacted(ref Vector3 position)
		{
			if(this.Active && Maki.Control.IsMouseTouchAllowed(this))
			{
				if(Input.GetMouseButtonDown(this.mouseButton))
				{
					position = Input.mousePosition;
					return true;
				}
				return Maki.Control.Touch.Began(this.touchCount, ref position);
			}
			return false;
		}
	}
}
