using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// This node enables or disables a collision camera.
    /// </summary>
    [EditorHelp("Collision Camera", "Enable or disable the collision camera - can only be used when a 'Collision Camera' component is attached to the camera.", "")]
    [NodeInfo("Game Object/Camera")]
    public class CollisionCameraNode : BaseSchematicNode
    {
        /// <summary>
        /// If enabled, the camera collision will be enabled, if disabled, the camera collision will be disabled.
        /// </summary>
        [EditorHelp("Enable/Disable", "If enabled, the collision camera will be enabled.\n" +
            "If disabled, the collision camera will be disabled.\n" +
            "Please note that a 'Collision Camera' component has to be attached to the camera, " +
            "i.e. either manually or automatically using the collision camera settings.")]
        public bool enable = false;

        /// <summary>
        /// Executes this node.
        /// </summary>
        /// <param name="schematic">The Schematic that is executing this node.</param>
        public override void Execute(Schematic schematic)
        {
            // The camera comes from the schematic, not from a selected object. With no camera, or
            // no CollisionCamera component, nothing changes and the node still continues.
            Camera camera = schematic.GetCamera();
            if (camera != null)
            {
                // The search covers the camera's own object and its children, so a CollisionCamera
                // on a child object is found too.
                CollisionCamera collisionCamera = camera.GetComponentInChildren<CollisionCamera>();
                if (collisionCamera != null)
                {
                    collisionCamera.enabled = enable;
                }
            }
            schematic.NodeFinished(next);
        }

        /// <inheritdoc/>
        public override string GetNodeDetails()
        {
            return enable ? "Enable" : "Disable";
        }

        /// <inheritdoc/>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
