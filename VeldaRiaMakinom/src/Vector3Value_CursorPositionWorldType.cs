/*
 * Finds the cursor's position in world space. It either raycasts from the cursor into the scene,
 * or converts the screen position through the game camera. The raycast distance and layer mask are
 * FloatValues resolved for each call.
 */
using UnityEngine;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Cursor Position (World)", "The position of the cursor in world space (uses a raycast).", listName="Value/Cursor Position (World)")]
    public class Vector3Value_CursorPositionWorldType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new() 
    {
        [EditorHelp("Use Raycast", "Uses a raycast to find the cursor position on the ground/scene architecture.\nIf disabled, translates the cursor position from screen space into world space.")]
        public bool useRaycast = true;

        /// <summary>
        /// Defaults to 100 and is only shown in the editor while raycasting is enabled.
        /// </summary>
        [EditorHelp("Distance", "The distance the raycast will use.\nIf nothing is hit within this distance, no target will be found.", ""),
        EditorCondition("useRaycast", true)]
        public FloatValue<T> distance = new FloatValue<T>(100f);
        /// <summary>
        /// Stored as a float source and cast to an int mask when used.
        /// </summary>
        [EditorHelp("Layer Mask", "The layer mask used for the raycast.", ""), 
        EditorEndCondition]
        public FloatValue<T> layerMask = new FloatValue<T>(typeof(FloatValue_LayerMaskType<T>));

        /// <summary>
        /// The result depends on the float sources even when `useRaycast` is off and neither of
        /// them is read.
        /// </summary>
        public override bool NeedsCall { get { return (distance.NeedsCall || layerMask.NeedsCall); } }
        public override Vector3 GetValue(IDataCall call) 
        {
            // The raycast uses the game settings' raycast type. Without raycasting, a missing game
            // camera gives Vector3.zero, which callers cannot tell apart from a real origin
            // position.
            if(useRaycast) { return VectorHelper.ScreenToScenePosition(VectorHelper.GetMousePosition(Vector3.zero), distance.GetValue(call), Maki.GameSettings.raycastType, (int)layerMask.GetValue(call), null); }
            else if(Game.Camera != null) { return Game.Camera.ScreenToWorldPoint(VectorHelper.GetMousePosition(Vector3.zero)); }
            else { return Vector3.zero; }
        }
        public override string ToString() { return "Cursor Position (World)"; }
    }
}
