using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Stops the camera changing the camera position and rotation.</summary>
    [NodeInfo("Game Object/Camera")]
    [EditorHelp("Stop Camera Position Fade", "Stops a currently fading camera position change.", "")]
    public class StopCameraPositionFadeNode : BaseSchematicNode
    {
        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        /// <summary>
        /// The next node always runs, whether or not there is a camera or an active fade to stop.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var cam = schematic.GetCamera();

            if (cam != null)
            {
                // Stops whatever CameraMoverComponent is fading on the schematic camera.
                var camParent = cam.gameObject.Get<CameraMoverComponent>();

                if (camParent != null)
                { camParent.Stop(); }
            }

            schematic.NodeFinished(next);
        }
    }
}
