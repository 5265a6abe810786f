/*
 * A HUD click action that switches a chosen game object on, off or to the opposite of its current
 * activeSelf state, and reports whether a game object was set.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Toggle Game Object", "Toggles a game object active/inactive (only used by Unity UI).")]
    public class ToggleGameObjectHUDClickAction : BaseHUDClickAction
    {
        [EditorHelp("Game Object", "Select the game object that will be toggled.", "")]
        [EditorInfo(allowSceneObjects = true)]
        public GameObject gameObject;

        [EditorHelp("Toggle", "Select how the game object will be toggled:\n- Toggle: The current toggle state will be reversed (i.e. active to inactive, inactive to active).\n- On: The game object will be toggled active.\n- Off: The game object will be toggled inactive.", "")]
        public ToggleType type = ToggleType.Toggle;

        /// <summary>
        /// Returns true whenever a game object is assigned, even when the type matches none of the
        /// branches, and returns false only when the field is null.
        /// </summary>
        public override bool Click(IUIBase origin, DataCall call)
        {
            if (gameObject != null)
            {
                // turn active/inactive
                if (type == ToggleType.Toggle)
                {
                    // Reads activeSelf, not activeInHierarchy, so a child under an inactive parent
                    // still flips its own flag.
                    gameObject.SetActive(!gameObject.activeSelf);
                }
                else if (ToggleType.On == type)
                {
                    gameObject.SetActive(true);
                }
                else if (ToggleType.Off == type)
                {
                    gameObject.SetActive(false);
                }
                return true;
            }
            else return false;
        }
    }
}
