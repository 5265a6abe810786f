using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The touches of the current frame, read from Unity's input once per frame by the control
	/// handler (Tick), so every user sees the same touches.
	/// </summary>
	public class TouchControl
	{
		protected List<Touch> touches = new List<Touch>();

		public TouchControl()
		{
		}

		/// <summary>
		/// Reads the touches of this frame.
		/// </summary>
		public virtual void Tick()
		{
			this.touches.Clear();
			for(int i = 0; i < Input.touchCount; i++)
			{
				this.touches.Add(Input.GetTouch(i));
			}
		}

		/// <summary>
		/// True if a touch began this frame while the number of touches is the touch count.
		/// </summary>
		/// <param name="touchCount">The number of touches needed.</param>
		/// <param name="position">The screen position of the touch that began.</param>
		public virtual bool Began(int touchCount, ref Vector3 position)
		{
			if(this.touches.Count == touchCount)
			{
				for(int i = 0; i < this.touches.Count; i++)
				{
					if(TouchPhase.Began == this.touches[i].phase)
					{
						position = this.touches[i].position;
						return true;
					}
				}
			}
			return false;
		}
	}
}
