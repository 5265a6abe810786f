using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A 'saveable' float timer, using a game data variable for saving.
	/// </summary>
	public class Timer : ISaveData
	{
		/// <summary>
		/// Holds the live value; the timer only keeps its settings and end point.
		/// </summary>
		private VariableHandler handler;
		private TimerType type = TimerType.CountDown;
		private string variableKey = "";
		private bool autoEnd = false;
		private float endTime = 0.0f;

		public Timer()
		{
		}

		/// <summary>
		/// Create a new Timer and registers it at the current game.
		/// </summary>
		/// <param name="handler">The handler for the variable.</param>
		/// <param name="type">The type of the timer.</param>
		/// <param name="variableKey">The float variable key where the timer is saved across sessions.</param>
		/// <param name="endType">The type of the timer end (not automatically ending or fixed time till reaching 0 (countdown) or any other number (count-up) or relative time till reaching 0 (countdown) or till adding time (countup).</param>
		/// <param name="endTime">The time till end.</param>
		public Timer(VariableHandler handler, TimerType type, string variableKey, TimerEndType endType, float endTime)
		{
			this.handler = handler;
			this.type = type;
			this.variableKey = variableKey;

			// Any other end type leaves autoEnd false, so the timer runs until unregistered.
			if(TimerEndType.Fixed == endType)
			{
				this.endTime = endTime;
				autoEnd = true;
			}
			else if(TimerEndType.Relative == endType)
			{
				// Relative end is measured from the variable's current value: a value of 10 with
				// endTime 5 ends at 15 counting up, or at 5 counting down.
				this.endTime = TimerType.CountDown == type ?
					this.handler.GetFloat(this.variableKey) - endTime :
					this.handler.GetFloat(this.variableKey) + endTime;
				autoEnd = true;
			}
			// Only this constructor registers; a loaded timer must be registered by the caller.
			Register();
		}

		/// <summary>
		/// Loads a Timer from game data using a handler.
		/// </summary>
		/// <param name="data">The game data.</param>
		/// <param name="handler">The variable handler.</param>
		public Timer(DataObject data, VariableHandler handler)
		{
			// The handler is not saved, so it has to be supplied when loading.
			LoadGame(data);
			this.handler = handler;
		}

		/// <summary>
		/// Registers the Timer to the current game.
		/// </summary>
		public void Register()
		{
			Maki.Game.Timers.Add(this);
		}

		/// <summary>
		/// Unregisters the Timers from the current game.
		/// </summary>
		public void Unregister()
		{
			Maki.Game.Timers.Remove(this);
		}

		/// <param name="delta">The time delta.</param>
		public void Tick(float delta)
		{
			// Ending compares with <= or >=, so one large delta past endTime still ends it.
			// Stopping is left to the handler.
			if(type == TimerType.CountDown)
			{
				handler.TickFloat(variableKey, -delta);
				if(autoEnd && handler.GetFloat(variableKey) <= endTime)
				{
					handler.StopTimer(variableKey);
				}
			}
			else
			{
				handler.TickFloat(variableKey, delta);
				if (autoEnd && handler.GetFloat(variableKey) >= endTime)
				{
					handler.StopTimer(variableKey);
				}
			}
		}

		/// <summary>
		/// Save the game data.
		/// </summary>
		/// <returns>The game data.</returns>
		public DataObject SaveGame()
		{
			DataObject d = new DataObject();
			d.SetEnum(nameof(type), type);
			d.Set(nameof(variableKey), variableKey);
			d.Set(nameof(autoEnd), autoEnd);
			d.Set(nameof(endTime), endTime);
			return d;
		}

		/// <summary>
		/// Load the game data.
		/// </summary>
		/// <param name="data">The game data.</param>
		public void LoadGame(DataObject data)
		{
			// A null data object leaves the defaults: countdown, empty key, no auto end.
			if (data != null)
			{
				data.GetEnum(nameof(type), ref type);
				data.Get(nameof(variableKey), ref variableKey);
				data.Get(nameof(autoEnd), ref autoEnd);
				data.Get(nameof(endTime), ref endTime);
			}
		}
	}
}
