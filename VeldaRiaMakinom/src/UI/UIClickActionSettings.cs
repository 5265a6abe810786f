using System;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Defines click action settings for HUDs (e.g. when clicking the HUD).
	/// </summary>
	public class HUDClickAction : BaseData
	{
		/// <summary>
		/// Select the type of the click action:
		/// - Global Machine: A globel machine is started, the HUD's user is the machine object and the player as starting object.
		/// - Schematic: A schematic is started, the HUD's user is the machine object and the player as starting object.
		/// - Tagged Machine: A tagged machine (either on user or in scene) is started.
		/// - Toggle HUDs: Toggles other HUDs on/off.
		/// </summary>
		[EditorHelp("Click Type", "Select what happens if this HUD element is clicked:")]
		[EditorInfo(settingBaseType = typeof(BaseHUDClickAction), settingAutoSetup = "settings")]
		public string type = typeof(ToggleHUDClickAction).ToString();
		/// <summary>
		/// The click count needed to use the click action (e.g. 1 = one click / double click = 2 (consecutive clicks)).
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Click Count", "Define the number of clicks needed to use this click action.")]
		[EditorLimit(1)]
		public int clickCount = 1;
		/// <summary>
		/// Use the click action when the left mouse button was clicked.
		/// </summary>
		[EditorHelp("Left Click", "Clicking with the left mouse button will use this click action.")]
		public bool leftClick = true;
		/// <summary>
		/// Use the click action when the middle mouse button was clicked.
		/// </summary>
		[EditorHelp("Middle Click", "Clicking with the middle mouse button will use this click action.")]
		public bool middleClick = false;
		/// <summary>
		/// Use the click action when the right mouse button was clicked.
		/// </summary>
		[EditorHelp("Right Click", "Clicking with the right mouse button will use this click action.")]
		public bool rightClick = false;
		/// <summary>
		/// The amount of time the player must wait while holding before releasing the click to start the click action (0 = immediately).
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Released After (s)", "The time in seconds the player must wait before releasing the click/touch to start the click action.")]
		[EditorLimit(0)]
		public float releaseAfter = 0f;
		/// <summary>
		/// Consume the click so following click actions are not performed.
		/// </summary>
		[EditorHelp("Consume Click", "The click will be consumed by the click action.\nE.g. following click actions will not be performed.")]
		public bool consumeClick = true;
		/// <summary>
		/// The clip to play when this click action is used.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Click Clip", "Select the audio clip that will be played when clicking this HUD element.\nSelect none to not play an audio clip.")]
		public AssetSource<AudioClip> clickClip = new AssetSource<AudioClip>();
		/// <summary>
		/// The sound channel to use for clip playback.
		/// </summary>
		[EditorHelp("Sound Channel", "Define the sound channel that will used.\nThe default channel is 0.")]
		[EditorCondition("clickClip.HasAsset", true)]
		[EditorLimit(0)]
		public int channel = 0;
        /// <summary>
        /// The volume for the click clip (0 to 1).
        /// </summary>
        [EditorHelp("Volume", "The volume used to play the click clip (between 0 and 1).")]
        [EditorEndCondition]
        [EditorLimit(0f, 1f, isSlider = true)]
        public float clickVolume = 1f;

        /// <summary>
        /// Settings of the click action.
        /// </summary>
        [EditorSeparator]
        public BaseHUDClickAction settings = new ToggleHUDClickAction();

		/// <summary>
		/// Make sure that the settings are set up in Editor.
		/// </summary>
		/// <param name="fieldName">The field to setup.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			// Check settings.
			if ("settings" == fieldName)
			{
				// Check if the settings are of the specified type.
				if (!settings.IsType(type))
				{
					// Create the specified type.
					var sData = settings.GetData();
					// The stored type name may no longer resolve to a BaseHUDClickAction, so the
					// result is checked before use.
					var instance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseHUDClickAction));
					// Check if using the created type will not cause deserialization issues and restore data.
					if (instance is BaseHUDClickAction)
					{
						// Data from the old settings is carried over so matching fields keep their
						// values when the type changes.
						settings = (BaseHUDClickAction)instance;
						settings.SetData(sData);
					}
					// Otherwise use default settings for fallback.
					else
					{
						// When the type cannot be created, the toggle action is used with the old
						// data.
						settings = new ToggleHUDClickAction();
						settings.SetData(sData);
						// type is reset to match the fallback so the check above passes next time
						// and does not retry the bad type.
						type = settings.GetType().ToString();
					}
				}
			}
		}

		/// <summary>
		/// The UI User's gameobject will be used as machine object and the player as starting object.
		/// </summary>
		/// <param name="origin">The UI object that uses this HUD (e.g. an overlay ui box that is used as user to the HUD element).</param>
		/// <param name="call">The data call of the user.</param>
		/// <param name="clickCount">The current multiple click count (1 = single, 2 = double...).</param>
		/// <param name="mouseButton">Clicked mouse button.</param>
		/// <param name="releasedAfter">Time between first touch and before release.</param>
		/// <param name="clickConsumed">Set to true by called function if the click should be consumed (will prevent further click action callbacks to be processed).</param>
		/// <returns>Returns true if the click was used by this click action script.</returns>
		public bool Click(IUIBase origin, DataCall call, int clickCount, int mouseButton, float releasedAfter, ref bool clickConsumed)
		{
			// Check click count.
			if (releasedAfter >= releaseAfter && this.clickCount == clickCount && ((leftClick && 0 == mouseButton) || (middleClick && 2 == mouseButton) || (rightClick && 1 == mouseButton)))
			{
				// Check for click function.
				if (settings.Click(origin, call))
				{
					// Play the audio clip.
					Maki.Audio.GetSoundChannel(channel).PlayOneShot(clickClip, clickVolume);
					// Check if the click should be consumed.
					if (consumeClick)
					{
						// This only sets the flag and never clears it, so a consumption set
						// earlier stays in effect.
						clickConsumed = true;
					}
					// The click was in use.
					return true;
				}
			}
			// The click was not in use.
			return false;
		}
	}

	/// <summary>
	/// A set of settings to perform click actions for a HUD element.
	/// </summary>
	public class HUDClickSettings : BaseData
	{
		/// <summary>
		/// The click reaction on the HUD element.
		/// </summary>
		[EditorArray("Add Click Action", "Adds a click action to this HUD element.", "", "Remove", "Removes this click action", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Click Action", "Define what happens when clicking on the HUD element.", "" })]
		public HUDClickAction[] clickAction = new HUDClickAction[0];

		/// <summary>
		/// Click by specifiying parameters.
		/// </summary>
		/// <param name="origin">The UI object that uses this HUD (e.g. an overlay ui box that is used as user to the HUD element).</param>
		/// <param name="call">The data call of the user.</param>
		/// <param name="clickCount">The current multiple click count (1 = single, 2 = double...).</param>
		/// <param name="mouseButton">Clicked mouse button.</param>
		/// <param name="releasedAfter">Time between first touch and before release.</param>
		/// <param name="clickConsumed">Set to true by called function if the click should be consumed (will prevent further click action callbacks to be processed).</param>
		/// <returns>Returns the click result.</returns>
		public bool Click(IUIBase origin, DataCall call, int clickCount, int mouseButton, float releasedAfter, ref bool clickConsumed)
		{
			// Actions run in array order, and the first one that consumes the click stops the
			// rest.
			var clickUsed = false;
			for (var i = 0; i < clickAction.Length; i++)
			{
				// clickConsumed is shared by reference, so once an action sets it, this loop
				// returns on that action.
				if (clickAction[i].Click(origin, call, clickCount, mouseButton, releasedAfter, ref clickConsumed))
				{
					// Check if the click was consumed.
					if (clickConsumed)
					{
						// The click was used.
						return true;
					}
					// The click was just used, but not consumed.
					clickUsed = true;
				}
			}
			// Return the result of using the click.
			return clickUsed;
		}

	}
}
