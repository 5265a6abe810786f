using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Stores the schematic camera's initial position.</summary>
    [NodeInfo("Game Object/Camera")]
    [EditorHelp("Store Initial Camera Position", "Stores the camera's current position, rotation and field of view as initial camera position of the schematic.\n" +
        "You can use the 'Initial Camera Position' to reset or fade the camera to the stored position.", "")]
    public class StoreInitialCameraPositionNode : BaseSchematicNode
    {
        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public override void Execute(Schematic schematic)
        {
            // Not gated by PerformCamera, so the values are stored even when camera actions are
            // off. 'Initial Camera Position' later uses them to reset or fade back.
            schematic.StoreCameraPosition();
            schematic.NodeFinished(next);
        }
    }
}
