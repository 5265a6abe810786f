using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>If the camera is orthographic return 'Orthographic' otherwise 'Perspective'.</summary>
    [NodeInfo("Game Object/Camera", "Check/Game Object")]
    [EditorHelp("Is Camera Orthographic", "If the camera is orthographic, 'Orthographic' is executed, otherwise 'Perspective'.", "")]
    public class IsCameraOrthographicNode : BaseSchematicCheckNode
    {
        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public override void Execute(Schematic schematic)
        {
            // Having no camera counts as perspective, so the 'Perspective' output runs.
            if (Check(schematic.GetCamera()))
            {
                schematic.NodeFinished(next);
            }
            else
            { schematic.NodeFinished(nextFail); }
        }

        /// <summary>
        /// Returns false for a null camera, so a missing camera and a perspective camera look the
        /// same.
        /// </summary>
        bool Check(Camera camera)
        {
            if (camera != null)
            {
                return camera.orthographic;
            }

            return false;
        }

        /// <summary>Used in the editor to show the name of each possible next node's execution.</summary>
        /// <param name="index">Index of the next node.</param>
        /// <returns>The name of the next node with the given index.</returns>
        public override string GetNextName(int index)
        {
            // Index 0 is the 'next' output and index 1 is 'nextFail', matching the branches in
            // Execute.
            if (index == 0)
            {
                return "Orthographic";
            }
            else if (index == 1)
            {
                return "Perspective";
            }

            return base.GetNextName(index);
        }
    }
}
