using UnityEngine;


namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Abstract base class that handles displaying the input's state.
	/// </summary>
	public abstract class HUDInputDisplay : MonoBehaviour
	{
		#region Input State
		/// <summary>
		/// Available input states.
		/// </summary>
		public enum InputState
		{
			/// <summary>
			/// Non-pressed state.
			/// </summary>
			NonPressed = 0,

			/// <summary>
			/// Pressed state.
			/// </summary>
			Pressed,

			/// <summary>
			/// Cursor over state.
			/// </summary>
			CursorOver
		};
		#endregion


		#region Private Fields
		protected InputState	state = InputState.NonPressed;
		/// <summary>
		/// Real time at which a delayed release is shown, or -1 when none is pending.
		/// </summary>
		protected float			releaseTimeout = -1;
		#endregion


		#region Info Fields
		/// <summary>
		/// The time in seconds the pressed state will be visible after release.
		/// </summary>
		[Tooltip("The time in seconds the pressed state will be visible after release.")]
		public float		releaseAfter = 0;
		#endregion


		#region MonoBehaviour
		protected virtual void Update()
		{
			// Shows the delayed state once its timeout passes; the stored state may have changed
			// several times meanwhile, and only the latest is shown.
			if ( ( 0f < releaseTimeout ) && ( releaseTimeout < Time.realtimeSinceStartup ) )
			{
				releaseTimeout = -1f;

				StateChanged();
			}
		}
		#endregion


		#region Properties
		public virtual InputState State
		{
			get { return state; }
			set
			{
				if ( state != value )
				{
					InputState	previousState = state;

					state = value;

					// Leaving Pressed with a positive releaseAfter keeps the pressed look, e.g.
					// 0.2 s after release at real time 10 shows the new state at 10.2.
					if ( ( InputState.Pressed == previousState ) && ( 0f < releaseAfter ) )
					{
						releaseTimeout = Time.realtimeSinceStartup + releaseAfter;
					}
					else if ( ( 0 > releaseTimeout ) || ( InputState.Pressed == state ) )
					{
						StateChanged();
					}
				}
			}
		}
		#endregion


		#region Virtual Methods
		protected virtual void StateChanged()
		{
			// Clearing the timeout here stops Update from applying the same change again.
			releaseTimeout = -1f;

			if ( InputState.CursorOver == state )
				CursorOver();
			else if ( InputState.Pressed == state )
				Pressed();
			else
				NonPressed();
		}

		protected virtual void CursorOver()
		{
		}

		protected virtual void Pressed()
		{
		}

		protected virtual void NonPressed()
		{
		}
		#endregion
	}
}
