/*
 * Component condition that limits the side on which the call's target lies relative to its user,
 * with one flag each for front, back, left and right.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("Orientation", "Check the orientation between the component's game object and starting game object.")]
    public class OrientationComponentCondition : BaseComponentCondition
    {
        public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride();
        [EditorHelp("Front", "The starting game object is in front of the component's game object.")]
        public bool useFront = true;
        [EditorHelp("Back", "The starting game object is in the back of the component's game object.")]
        public bool useBack = true;
        [EditorHelp("Left", "The starting game object is left of the component game's object.")]
        public bool useLeft = true;
        [EditorHelp("Right", "The starting game object is right of the component game's object.")]
        public bool useRight = true;

        public override string ToString()
        {
            return "Orientation";
        }

        public override bool Check(DataCall call)
        {
            // If either the user or the target object is missing, the condition passes.
            if(call.UserGameObject != null && call.TargetGameObject != null)
            {
                // The orientation is computed from the user and target transforms, using the
                // horizontal plane override.
                Orientation orientation = VectorHelper.GetOrientation(call.UserGameObject.transform, call.TargetGameObject.transform, horizontalPlane);
                // None always passes; otherwise the flag for that side decides. For example, a
                // Left result with useLeft false fails, while with useLeft true it passes.
                return (Orientation.None == orientation
                    || Orientation.Front == orientation && useFront
                    || Orientation.Back == orientation && useBack
                    || Orientation.Left == orientation && useLeft
                    || Orientation.Right == orientation && useRight);
            }
            return true;
        }
    }
}
