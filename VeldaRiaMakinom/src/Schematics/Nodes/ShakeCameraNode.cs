/*
 * Starts a shake on the schematic's camera through a shake mover component on the camera object.
 * It shakes position or rotation along the enabled axes for a given time and speed. Disabled axes
 * get an intensity of 0, and their values are not read. When wait is set the next node is delayed
 * by the shake time; otherwise it runs immediately.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Shakes the camera.</summary>
    [NodeInfo("Game Object/Camera")]
    [EditorHelp("Shake Camera", "Shakes the camera.", "")]
    public class ShakeCameraNode : BaseSchematicNode
    {
        [EditorHelp("Time (s)", "The time in seconds the camera will shake.", "")]
        [EditorLimit(0.0f, false)]
        public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection>(0.5f);
        [EditorHelp("Wait", "Wait until the shaking is done before the next node is executed.", "")]
        public bool wait = false;

        [EditorSeparator]
        [EditorHelp("Shake Rotation", "Shake the rotation instead of the position.")]
        public bool shakeRotation = false;

        [EditorSeparator]
        [EditorHelp("Speed", "The speed at which the camera will shake.", "")]
        public FloatValue<SchematicObjectSelection> speedValue = new FloatValue<SchematicObjectSelection>(75.0f);

        [EditorSeparator]
        [EditorHelp("Shake X-Axis", "Shake the camera along the X-axis.", "")]
        public bool xShake = true;
        [EditorCondition("xShake", true)]
        [EditorEndCondition]
        [EditorHelp("Intensity X", "How hard the camera will shake on the X-axis.\nBest use a value between 0 and 1.", "")]
        public FloatValue<SchematicObjectSelection> xIntensityValue = new FloatValue<SchematicObjectSelection>(0.2f);

        [EditorSeparator]
        [EditorHelp("Shake Y-Axis", "Shake the camera along the Y-axis.", "")]
        public bool yShake = false;
        [EditorCondition("yShake", true)]
        [EditorEndCondition]
        [EditorHelp("Intensity Y", "How hard the camera will shake on the Y-axis.\nBest use a value between 0 and 1.", "")]
        public FloatValue<SchematicObjectSelection> yIntensityValue = new FloatValue<SchematicObjectSelection>(0.2f);

        [EditorSeparator]
        [EditorHelp("Shake Z-Axis", "Shake the camera along the Z-axis.", "")]
        public bool zShake = false;
        [EditorCondition("zShake", true)]
        [EditorEndCondition]
        [EditorHelp("Intensity Z", "How hard the camera will shake on the Z-axis.\nBest use a value between 0 and 1.", "")]
        public FloatValue<SchematicObjectSelection> zIntensityValue = new FloatValue<SchematicObjectSelection>(0.2f);

        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public override void Execute(Schematic schematic)
        {
            // Clamping means a negative value gives a zero-length shake and never a negative wait.
            float time = Mathf.Max(0.0f, timeValue.GetValue(schematic));

            if (schematic.PerformCamera)
            {
                var cam = schematic.GetCamera();

                if (cam != null)
                {
                    // The shake itself runs in a component on the camera object, not in this node.
                    var mover = cam.gameObject.Get<ShakeMoverComponent>();

                    // Intensity values are read only for enabled axes; the shake follows the
                    // schematic's delta time and pause state.
                    mover.StartShake(cam.transform, time, this.shakeRotation,
                        this.xShake ? this.xIntensityValue.GetValue(schematic) : 0.0f,
                        this.yShake ? this.yIntensityValue.GetValue(schematic) : 0.0f,
                        this.zShake ? this.zIntensityValue.GetValue(schematic) : 0.0f,
                        Mathf.Max(0.0f, this.speedValue.GetValue(schematic)), schematic.GetDeltaTime, schematic.InPause);
                }
            }

            // The wait applies even when no camera shook, so the timing of later nodes does not
            // depend on a camera being present.
            if (wait)
            {
                schematic.StartTime(time, next);
            }
            else
            { schematic.NodeFinished(next); }
        }

        /// <summary>Returns a string representing details of this node. Used in editor.</summary>
        public override string GetNodeDetails()
        {
            // Reads '<time>s, speed <speed>', with ' (wait)' after the time when waiting.
            return timeValue.ToString() + (wait ? "s (wait), speed " : "s, speed ") + speedValue.ToString();
        }
    }
}
