/*
 * Sets or resets one of three time scales picked by origin: the Unity scale or the Makinom scale
 * through Maki.Game, or the running schematic's own scale. Each branch either calls the matching
 * reset method or stores the evaluated scale value.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Time Scale", "Changes the time scale.\n" +
                                     "The time scale influences the speed of everything in the game - you can use this to create slow motion effects.")]
    [NodeInfo("Function", "Base", "Game/Game", "Machine")]
    public class ChangeTimeScaleNode : BaseSchematicNode
    {
        /// <summary>
        /// When true, scaleValue is hidden in the editor and never read by Execute.
        /// </summary>
        [EditorHelp("Reset",
            "Reset the time scale to the previous value.")]
        public bool reset = false;
        [EditorCondition("reset", false)]
        [EditorHelp("Time Scale", "The time scale that will be used.\n" +
                                  "E.g.:\n" +
                                  "- 1 is normal time.\n" +
                                  "- 0.5 is slows down time by halve.\n" +
                                  "- 2 quickens time by double.")]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> scaleValue = new FloatValue<SchematicObjectSelection>(1f);
        
        [EditorHelp("Time Origin", "Select which time scale will be changed:\n" +
                                   "- Unity: The Unity time scale will be changed, affecting everything in the game.\n" +
                                   "- Makinom: The Makinom time scale will be changed, affecting only things related to Makinom (e.g. machines/schematics).\n" +
                                   "- Local: The running schematic's time scale will be changed, affecting only this schematic.")]
        public TimeOriginType origin = TimeOriginType.Unity;
        
        public override void Execute(Schematic schematic) {
            if (origin == TimeOriginType.Unity) {
                if (reset) {
                    Maki.Game.ResetUnityTimeScale();
                } else {
                    // Mathf.Max clamps negative input to 0, so a value of -0.5 is stored as 0
                    // while 0.5 or 2 pass through unchanged; the same clamp is used in the other
                    // two branches.
                    Maki.Game.UnityTimeScale = Mathf.Max(0f, scaleValue.GetValue(schematic));
                }
            } else if (TimeOriginType.Makinom == origin) {
                if (reset) {
                    Maki.Game.ResetTimeScale();
                } else {
                    Maki.Game.TimeScale = Mathf.Max(0f, scaleValue.GetValue(schematic));
                }
            } else if (TimeOriginType.Local == origin) {
                if (reset) {
                    schematic.ResetTimeScale();
                } else {
                    schematic.TimeScale = Mathf.Max(0f, scaleValue.GetValue(schematic));
                }
            }

            // Reached for every origin, reset or not, so this node never waits and always
            // continues at next.
            schematic.NodeFinished(next);
        }
        
        public override string GetNodeDetails() {
            // Shows 'Reset' plus the origin name for a reset, e.g. 'Reset Unity', otherwise the
            // origin name followed by the text of scaleValue.
            return reset ? "Reset " + origin.ToString() : origin.ToString() + " " + scaleValue.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.functionNodeColor;
    }
}
