/*
 * Switches the schematic's camera between orthographic and perspective projection, setting the
 * orthographic size only when switching to orthographic. Nothing changes when camera work is
 * disabled or no camera is set, and the next node runs in every case.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Sets the camera into orthographic or perspective mode.</summary>
    [NodeInfo("Game Object/Camera")]
    [EditorHelp("Orthographic Camera", "Sets the camera to be orthographic or perspective.", "")]
    public class OrthographicCameraNode : BaseSchematicNode
    {
        [EditorHelp("Orthographic", "If enabled, the camera will be set orthographic.\nIf disabled, the camera will be set perspective.", "")]
        public bool orthographic = false;
        [EditorHelp("Orthographic Size", "Camera's half-size when in orthographic mode.\n" +
            "The smaller the size, the nearer the camera will be to the player.", "")]
        [EditorCondition("orthographic", true)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> orthographicSize = new FloatValue<SchematicObjectSelection>(5.0f);

        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public override void Execute(Schematic schematic)
        {
            if (schematic.PerformCamera)
            {
                var camera = schematic.GetCamera();

                if (camera != null)
                {
                    // The projection flag is set before the size so the size is applied to a
                    // camera that is already orthographic.
                    camera.orthographic = this.orthographic;

                    if (this.orthographic)
                    {
                        // Switching to perspective leaves the camera's stored orthographic size
                        // unchanged.
                        camera.orthographicSize = this.orthographicSize.GetValue(schematic);
                    }
                }
            }

            schematic.NodeFinished(next);
        }

        /// <summary>Returns a string representing details of this node. Used in editor.</summary>
        public override string GetNodeDetails()
        {
            // Example: 'Orthographic, ' followed by the size value's text, or just 'Perspective'.
            return this.orthographic ? "Orthographic, " + this.orthographicSize.ToString() : "Perspective";
        }
    }
}
