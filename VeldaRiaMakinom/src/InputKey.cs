using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An input key of the game, e.g. 'Accept' or 'Horizontal'. It combines its inputs (Unity
	/// buttons, axes and keys) with the input of HUD controls and schematics, per input ID, and can
	/// be blocked.
	/// </summary>
	public class InputKey : BaseIndexData
	{
		[EditorHelp("Name", "The name of this input key.", "")]
		[EditorFoldout("Input Key Settings", "Set the name and inputs of this input key.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorArray("Add Input", "Adds an input to this input key.", "", "Remove", "Removes this input.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Input", "The input is used for all or a defined input ID.", "" })]
		[EditorEndFoldout]
		public InputIDKey[] input = new InputIDKey[0];

		/// <summary>
		/// The input of HUD controls and schematics, per input ID.
		/// </summary>
		protected class InputIDState
		{
			public bool hudHeld = false;

			public int hudDownFrame = -1;

			public int hudUpFrame = -1;

			public float hudAxis = 0;

			public float schematicAxis = 0;

			/// <summary>
			/// The real time the schematic axis is reset at, -1 to keep it.
			/// </summary>
			public float schematicResetTime = -1;

			/// <summary>
			/// Pressed in a frame since the last fixed update.
			/// </summary>
			public bool fixedButton = false;
		}

		protected Dictionary<int, InputIDState> states = new Dictionary<int, InputIDState>();

		protected bool blocked = false;

		protected bool inFixedUpdate = false;

		private Notify resetHandler;

		public InputKey()
		{
		}

		public override string EditorName
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Fired when the input key is reset (e.g. after accepting in a UI box).
		/// </summary>
		public event Notify OnReset
		{
			add { resetHandler += value; }
			remove { resetHandler -= value; }
		}

		/// <summary>
		/// Gets or sets if the input key is blocked. A blocked key is never pressed and has no axis.
		/// </summary>
		public bool Blocked
		{
			get { return blocked; }
			set { blocked = value; }
		}


		/*
		============================================================================
		Static access
		============================================================================
		*/
		/// <summary>
		/// True if the input key is pressed for the input ID; false without an input key.
		/// </summary>
		public static bool GetButton(InputKeyAsset key, int inputID)
		{
			return key != null && key.Settings != null && key.Settings.GetButton(inputID);
		}

		/// <summary>
		/// The axis of the input key for the input ID; 0 without an input key.
		/// </summary>
		public static float GetAxis(InputKeyAsset key, int inputID)
		{
			return key != null && key.Settings != null ? key.Settings.GetAxis(inputID) : 0;
		}


		/*
		============================================================================
		Input
		============================================================================
		*/
		/// <summary>
		/// True if the input key is pressed for the input ID. In a fixed update, the presses of the
		/// frames since the last fixed update count.
		/// </summary>
		public bool GetButton(int inputID)
		{
			if(blocked)
			{
				return false;
			}
			InputIDState state = GetState(inputID);
			if(inFixedUpdate)
			{
				return state.fixedButton;
			}
			return CheckButton(inputID, state);
		}

		/// <summary>
		/// The axis of the input key for the input ID: a schematic's axis, else a HUD control's
		/// axis, else the first input with an axis.
		/// </summary>
		public float GetAxis(int inputID)
		{
			if(blocked)
			{
				return 0;
			}
			InputIDState state = GetState(inputID);
			if(state.schematicAxis != 0)
			{
				return state.schematicAxis;
			}
			if(state.hudAxis != 0)
			{
				return state.hudAxis;
			}
			for(int i = 0; i < input.Length; i++)
			{
				if(input[i].IsInputID(inputID))
				{
					float value = input[i].GetAxis();
					if(value != 0)
					{
						return value;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// The handling of the first input used for the input ID, 'Down' without one.
		/// </summary>
		public InputHandling GetHandling(int inputID)
		{
			for(int i = 0; i < input.Length; i++)
			{
				if(input[i].IsInputID(inputID))
				{
					return input[i].handling;
				}
			}
			return InputHandling.Down;
		}

		/// <summary>
		/// The input that is currently held for its hold time, or null.
		/// </summary>
		public InputIDKey GetHeldKey()
		{
			for(int i = 0; i < input.Length; i++)
			{
				if(input[i].IsHolding)
				{
					return input[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A HUD control presses the input key for the input ID.
		/// </summary>
		public void SetDownTime(int inputID)
		{
			InputIDState state = GetState(inputID);
			state.hudHeld = true;
			state.hudDownFrame = Time.frameCount;
		}

		/// <summary>
		/// A HUD control releases the input key for the input ID.
		/// </summary>
		public void ReleaseDownTime(int inputID)
		{
			InputIDState state = GetState(inputID);
			if(state.hudHeld)
			{
				state.hudHeld = false;
				state.hudUpFrame = Time.frameCount;
			}
		}

		/// <summary>
		/// Sets the axis a HUD control gives the input key for the input ID.
		/// </summary>
		public void SetAxisHUD(int inputID, float value)
		{
			GetState(inputID).hudAxis = value;
		}

		/// <summary>
		/// Sets the axis a schematic gives the input key for the input ID. The axis is set back to
		/// 0 after the reset time in seconds; a negative time keeps it.
		/// </summary>
		public void SetAxisSchematic(int inputID, float value, float resetTime)
		{
			InputIDState state = GetState(inputID);
			state.schematicAxis = value;
			state.schematicResetTime = resetTime >= 0 ? Time.realtimeSinceStartup + resetTime : -1;
		}

		/// <summary>
		/// Releases all HUD and schematic input and running holds, then fires OnReset.
		/// </summary>
		public void Reset()
		{
			foreach(KeyValuePair<int, InputIDState> pair in states)
			{
				pair.Value.hudHeld = false;
				pair.Value.hudAxis = 0;
				pair.Value.schematicAxis = 0;
				pair.Value.schematicResetTime = -1;
				pair.Value.fixedButton = false;
			}
			for(int i = 0; i < input.Length; i++)
			{
				input[i].Reset();
			}
			if(resetHandler != null)
			{
				resetHandler();
			}
		}

		/// <summary>
		/// Drops the input of all input IDs and unblocks the input key.
		/// </summary>
		public void Clear()
		{
			states.Clear();
			blocked = false;
			inFixedUpdate = false;
			for(int i = 0; i < input.Length; i++)
			{
				input[i].Reset();
			}
		}


		/*
		============================================================================
		Ticks
		============================================================================
		*/
		/// <summary>
		/// Updates the holds, resets timed schematic axes and collects the presses for the next
		/// fixed update.
		/// </summary>
		public void Tick()
		{
			for(int i = 0; i < input.Length; i++)
			{
				input[i].Tick();
			}
			float time = Time.realtimeSinceStartup;
			foreach(KeyValuePair<int, InputIDState> pair in states)
			{
				if(pair.Value.schematicResetTime >= 0 && time >= pair.Value.schematicResetTime)
				{
					pair.Value.schematicAxis = 0;
					pair.Value.schematicResetTime = -1;
				}
				if(!blocked && CheckButton(pair.Key, pair.Value))
				{
					pair.Value.fixedButton = true;
				}
			}
		}

		/// <summary>
		/// A fixed update starts: presses are read from the collected frames.
		/// </summary>
		public void FixedTick()
		{
			inFixedUpdate = true;
		}

		/// <summary>
		/// The fixed update ended: the collected presses are used up.
		/// </summary>
		public void LateFixedTick()
		{
			inFixedUpdate = false;
			foreach(KeyValuePair<int, InputIDState> pair in states)
			{
				pair.Value.fixedButton = false;
			}
		}

		protected InputIDState GetState(int inputID)
		{
			InputIDState state;
			if(!states.TryGetValue(inputID, out state))
			{
				state = new InputIDState();
				states.Add(inputID, state);
			}
			return state;
		}

		/// <summary>
		/// True if a HUD control or an input presses the key for the input ID in this frame.
		/// </summary>
		protected bool CheckButton(int inputID, InputIDState state)
		{
			InputHandling handling = GetHandling(inputID);
			bool hudDown = state.hudDownFrame == Time.frameCount;
			bool hudUp = state.hudUpFrame == Time.frameCount;
			if((InputHandling.Down == handling && hudDown) ||
				(InputHandling.Hold == handling && state.hudHeld) ||
				(InputHandling.Up == handling && hudUp) ||
				(InputHandling.Any == handling && (hudDown || state.hudHeld || hudUp)))
			{
				return true;
			}
			for(int i = 0; i < input.Length; i++)
			{
				if(input[i].IsInputID(inputID) && input[i].GetButton())
				{
					return true;
				}
			}
			return false;
		}
	}
}
