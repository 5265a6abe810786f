using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// One input of an input key: a Unity input manager button/axis and/or keyboard keys, used for
	/// all or one input ID, with the handling that decides when it counts as pressed.
	/// </summary>
	public class InputIDKey : BaseData
	{
		[EditorHelp("All Input IDs", "This input is used for all input IDs.\nIf disabled, it's only used for a defined input ID.", "")]
		public bool allInputIDs = true;

		[EditorHelp("Input ID", "The input ID this input is used for.", "")]
		[EditorCondition("allInputIDs", false)]
		[EditorEndCondition]
		public int inputID = 0;

		[EditorHelp("Button/Axis Name", "The name of the button or axis in Unity's input manager ('Input.GetButton' and 'Input.GetAxis').\nLeave empty to not use it.", "")]
		[EditorSeparator]
		[EditorWidth(true)]
		public string buttonName = "";

		[EditorHelp("Key", "The name of the keyboard key ('Input.GetKey'), e.g. 'space' or 'a'.\nThe key gives an axis value of 1.\nLeave empty to not use it.", "")]
		[EditorWidth(true)]
		public string keyName = "";

		[EditorHelp("Negative Key", "The name of the keyboard key that gives an axis value of -1.\nLeave empty to not use it.", "")]
		[EditorWidth(true)]
		public string negativeKeyName = "";

		[EditorHelp("Handling", "Select when the input counts as pressed:\n- Down: When the button/key is pressed down.\n- Hold: While the button/key is held.\n- Up: When the button/key is released.\n- Any: Down, hold and up.", "")]
		[EditorSeparator]
		public InputHandling handling = InputHandling.Down;

		[EditorHelp("Hold Time (s)", "The time in seconds the button/key must be held before it counts as pressed.\nSet to 0 to count immediately.", "")]
		[EditorLimit(0.0f, false)]
		[EditorCondition("handling", InputHandling.Hold)]
		[EditorEndCondition]
		public float inputHoldTime = 0;

		/// <summary>
		/// The real time the button/key was pressed down at, -1 while it isn't held.
		/// </summary>
		protected float holdStart = -1;

		public InputIDKey()
		{
		}

		/// <summary>
		/// The real time ('Time.realtimeSinceStartup') the current hold reaches the hold time at.
		/// </summary>
		public float HoldTimeout
		{
			get { return holdStart + inputHoldTime; }
		}

		/// <summary>
		/// True while a hold with a hold time is running.
		/// </summary>
		public bool IsHolding
		{
			get { return InputHandling.Hold == handling && inputHoldTime > 0 && holdStart >= 0; }
		}

		/// <summary>
		/// True if the input is used for the input ID.
		/// </summary>
		public bool IsInputID(int id)
		{
			return allInputIDs || inputID == id;
		}

		/// <summary>
		/// Starts or ends the hold of the button/key, once per frame.
		/// </summary>
		public void Tick()
		{
			if(IsHeld())
			{
				if(holdStart < 0)
				{
					holdStart = Time.realtimeSinceStartup;
				}
			}
			else
			{
				holdStart = -1;
			}
		}

		/// <summary>
		/// Ends a running hold.
		/// </summary>
		public void Reset()
		{
			holdStart = -1;
		}

		/// <summary>
		/// True if the button/key counts as pressed for the handling.
		/// </summary>
		public bool GetButton()
		{
			if(InputHandling.Down == handling)
			{
				return IsDown();
			}
			else if(InputHandling.Hold == handling)
			{
				return IsHeld() && (inputHoldTime <= 0 ||
					(holdStart >= 0 && Time.realtimeSinceStartup >= HoldTimeout));
			}
			else if(InputHandling.Up == handling)
			{
				return IsUp();
			}
			return IsDown() || IsHeld() || IsUp();
		}

		/// <summary>
		/// The axis of the Unity input, or else 1 for the key, -1 for the negative key.
		/// </summary>
		public float GetAxis()
		{
			float value = buttonName != "" ? Input.GetAxis(buttonName) : 0;
			if(value == 0)
			{
				if(keyName != "" && Input.GetKey(keyName))
				{
					value += 1;
				}
				if(negativeKeyName != "" && Input.GetKey(negativeKeyName))
				{
					value -= 1;
				}
			}
			return value;
		}

		protected bool IsDown()
		{
			return (buttonName != "" && Input.GetButtonDown(buttonName)) ||
				(keyName != "" && Input.GetKeyDown(keyName));
		}

		protected bool IsHeld()
		{
			return (buttonName != "" && Input.GetButton(buttonName)) ||
				(keyName != "" && Input.GetKey(keyName));
		}

		protected bool IsUp()
		{
			return (buttonName != "" && Input.GetButtonUp(buttonName)) ||
				(keyName != "" && Input.GetKeyUp(keyName));
		}
	}
}
