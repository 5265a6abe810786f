/*
 * Returns the schematic's camera to the position, rotation, field of view and orthographic size
 * stored on the schematic. It does this either instantly through the schematic's reset or by
 * fading with a camera mover component. When the next node runs depends only on fade and wait, not
 * on whether a camera was available.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Resets or fades the schematic camera back to its initial position, rotation and field of view.</summary>
    [NodeInfo("Game Object/Camera")]
    [EditorHelp("Initial Camera Position", "Resets or fades the camera to the position, rotation and field of view it had when 'Store Initial Camera Position' " +
        "was used in this schematic.\nThis node will unmount the camera from it's parent object.", "")]
    public class InitialCameraPositionNode : BaseSchematicNode
    {
        [EditorHelp("Fade Position", "The camera position is changed over time to the initial position.\n" +
            "If disabled, the camera is set to the initial position immediately.", "")]
        public bool fade = false;
        [EditorHelp("Time (s)", "The time in seconds used to fade the camera.", "")]
        [EditorCondition("fade", true)]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> timeValue;
        [EditorHelp("Wait", "Wait until the fading is done before the next node is executed.", "")]
        public bool wait = false;
        [EditorEndCondition]
        [EditorAutoInit]
        public Interpolation interpolation;

        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public override void Execute(Schematic schematic)
        {
            // A negative configured time is clamped to 0; without fade the time is 0.
            float time = fade ? Mathf.Max(0.0f, timeValue.GetValue(schematic)) : 0.0f;

            if (schematic.PerformCamera)
            {
                var cam = schematic.GetCamera();

                if (cam != null)
                {
                    if (fade)
                    {
                        // Re-parenting to the stored initial parent happens immediately; only
                        // position, rotation and lens values are faded.
                        cam.transform.SetParent(schematic.InitialCamParent);
                        var mover = cam.gameObject.gameObject.GetComponent<CameraMoverComponent>();

                        // A mover is added when the camera has none, so the fade also works on a
                        // camera that never faded before.
                        if (mover == null)
                        { mover = cam.gameObject.AddComponent<CameraMoverComponent>(); }

                        // The stored initial values become the fade targets, using the node's
                        // interpolation and the schematic's delta time and pause state.
                        mover.SetTargetData(schematic.InitialCamPosition, schematic.InitialCamRotation, schematic.InitialFieldOfView,
                            schematic.InitialOrthographicSize, cam, this.interpolation, time, schematic.GetDeltaTime, schematic.InPause);
                    }
                    else
                    { schematic.ResetCameraPosition(); }
                }
            }

            // Runs even when no camera was changed, so a fade with wait delays the next node by
            // the fade time either way.
            if (fade && wait)
            {
                schematic.StartTime(time, next);
            }
            else
            { schematic.NodeFinished(next); }
        }

        /// <summary>Returns a string representing details of this node. Used in editor.</summary>
        public override string GetNodeDetails()
        {
            // Reads 'Set', or 'Fade <time>s' with ' (wait)' inserted before the final 's' when
            // waiting.
            return fade ? "Fade " + timeValue.ToString() + (wait ? "s (wait)" : "s") : "Set";
        }
    }
}
