// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Input values set by the host or a test (nothing is read from a device): Set* methods change a value,
	/// the Get* methods read it. A press or release set between frames counts as "down"/"up" in the next frame
	/// only; one set during a frame counts in the frame after it.
	/// </summary>
	public static partial class Input
	{
		private class State
		{
			public bool pressed;
			public int changeFrame = -1;
		}

		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		private static readonly Dictionary<string, State> buttons = new Dictionary<string, State>();

		private static readonly Dictionary<string, State> keys = new Dictionary<string, State>();

		private static readonly Dictionary<int, State> mouseButtons = new Dictionary<int, State>();

		private static readonly List<Touch> touchList = new List<Touch>();

		private static Vector3 m_MousePosition;

		private static readonly Gyroscope m_Gyro = new Gyroscope();

		#region Host setters
		/// <summary>Sets the value GetAxis and GetAxisRaw return for the axis.</summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		/// <summary>Presses (true) or releases (false) a virtual button.</summary>
		public static void SetButton(string buttonName, bool pressed)
		{
			Change(buttons, buttonName, pressed);
		}

		/// <summary>Presses (true) or releases (false) a key, by Unity key name (e.g. "space", "a", "left shift").</summary>
		public static void SetKey(string keyName, bool pressed)
		{
			Change(keys, keyName, pressed);
		}

		/// <summary>Presses (true) or releases (false) a mouse button (0 left, 1 right, 2 middle).</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			Change(mouseButtons, button, pressed);
		}

		public static void SetMousePosition(Vector3 position)
		{
			m_MousePosition = position;
		}

		/// <summary>Replaces the current touches.</summary>
		public static void SetTouches(params Touch[] current)
		{
			touchList.Clear();
			if(current != null)
			{
				touchList.AddRange(current);
			}
		}

		/// <summary>Clears every input value.</summary>
		public static void ResetInputAxes()
		{
			axes.Clear();
			buttons.Clear();
			keys.Clear();
			mouseButtons.Clear();
			touchList.Clear();
			m_MousePosition = Vector3.zero;
			m_Gyro.enabled = false;
			m_Gyro.updateInterval = 0;
		}

		private static void Change<T>(Dictionary<T, State> table, T name, bool pressed)
		{
			State state;
			if(!table.TryGetValue(name, out state))
			{
				state = new State();
				table[name] = state;
			}
			if(state.pressed != pressed)
			{
				state.pressed = pressed;
				// the change is seen by the next frame that starts
				state.changeFrame = Time.frameCount + 1;
			}
		}
		#endregion

		#region Read
		private static bool IsHeld<T>(Dictionary<T, State> table, T name)
		{
			State state;
			return table.TryGetValue(name, out state) && state.pressed;
		}

		private static bool IsDown<T>(Dictionary<T, State> table, T name)
		{
			State state;
			return table.TryGetValue(name, out state) && state.pressed && state.changeFrame == Time.frameCount;
		}

		private static bool IsUp<T>(Dictionary<T, State> table, T name)
		{
			State state;
			return table.TryGetValue(name, out state) && !state.pressed && state.changeFrame == Time.frameCount;
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		public static bool GetButton(string buttonName) { return IsHeld(buttons, buttonName); }
		public static bool GetButtonDown(string buttonName) { return IsDown(buttons, buttonName); }
		public static bool GetButtonUp(string buttonName) { return IsUp(buttons, buttonName); }

		public static bool GetKey(string name) { return IsHeld(keys, name); }
		public static bool GetKeyDown(string name) { return IsDown(keys, name); }
		public static bool GetKeyUp(string name) { return IsUp(keys, name); }

		public static bool GetMouseButton(int button) { return IsHeld(mouseButtons, button); }
		public static bool GetMouseButtonDown(int button) { return IsDown(mouseButtons, button); }
		public static bool GetMouseButtonUp(int button) { return IsUp(mouseButtons, button); }

		/// <summary>Any key or mouse button is held.</summary>
		public static bool anyKey
		{
			get { return Any(keys, false) || Any(mouseButtons, false); }
		}

		/// <summary>A key or mouse button went down in this frame.</summary>
		public static bool anyKeyDown
		{
			get { return Any(keys, true) || Any(mouseButtons, true); }
		}

		private static bool Any<T>(Dictionary<T, State> table, bool down)
		{
			foreach(State state in table.Values)
			{
				if(state.pressed && (!down || state.changeFrame == Time.frameCount))
				{
					return true;
				}
			}
			return false;
		}

		public static Vector3 mousePosition
		{
			get { return m_MousePosition; }
		}

		public static int touchCount
		{
			get { return touchList.Count; }
		}

		public static Touch GetTouch(int index)
		{
			if(index < 0 || index >= touchList.Count)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return touchList[index];
		}

		public static Gyroscope gyro
		{
			get { return m_Gyro; }
		}
		#endregion
	}

	/// <summary>A touch on the screen.</summary>
	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	/// <summary>The gyroscope settings (no device: nothing is measured).</summary>
	public partial class Gyroscope
	{
		public bool enabled { get; set; }

		public float updateInterval { get; set; }
	}
}
