using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The shared part of the components that change a game object over several frames (movers,
	/// rotators, scalers, shakes): the delta time source, the pause rule and the callbacks called
	/// when the change ends.
	/// </summary>
	[AddComponentMenu("")]
	public abstract class BaseMoverComponent : MonoBehaviour
	{
		/// <summary>
		/// Returns the delta time of a frame, e.g. the schematic's delta time.
		/// Without one, Unity's delta time is used.
		/// </summary>
		protected GetFloat deltaTime = null;

		/// <summary>
		/// The change also runs while the game is paused.
		/// </summary>
		protected bool inPause = false;

		/// <summary>
		/// Called once when the current change ends (or is replaced or stopped).
		/// </summary>
		protected Notify[] notifyFinished = null;

		/// <summary>
		/// Sets the delta time source, the pause rule and the finish callbacks of a new change.
		/// Callbacks of a change that is still running are called first, since that change ends.
		/// </summary>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">The change also runs while the game is paused.</param>
		/// <param name="notifyFinished">Called when the change ends.</param>
		protected virtual void InitChange(GetFloat deltaTime, bool inPause, Notify[] notifyFinished)
		{
			this.FireFinished();
			this.deltaTime = deltaTime;
			this.inPause = inPause;
			this.notifyFinished = notifyFinished;
		}

		/// <summary>
		/// The delta time of this frame, 0 while the game is paused and the change doesn't run in
		/// pause.
		/// </summary>
		protected virtual float GetDelta()
		{
			if(this.CanTick)
			{
				return this.deltaTime != null ? this.deltaTime() : Time.deltaTime;
			}
			return 0;
		}

		/// <summary>
		/// True while the change may run this frame (not paused, or running in pause).
		/// </summary>
		protected virtual bool CanTick
		{
			get { return this.inPause || !Maki.Initialized || !Maki.Game.Paused; }
		}

		/// <summary>
		/// Calls the finish callbacks once and forgets them.
		/// </summary>
		protected virtual void FireFinished()
		{
			if(this.notifyFinished != null)
			{
				Notify[] notify = this.notifyFinished;
				this.notifyFinished = null;
				for(int i = 0; i < notify.Length; i++)
				{
					if(notify[i] != null)
					{
						notify[i]();
					}
				}
			}
		}
	}
}
