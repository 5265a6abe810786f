/*
 * Sets or fades the scale factor of each IUIAnimation taken from selected data, one entry at a
 * time, optionally with a delay between entries. Execute collects the list and hands it to a
 * Runtime object. The Runtime's Continue method handles the entry at index, advances index, and
 * then either reschedules itself through schematic.StartContinue or calls itself directly. The
 * scale, delay and fade time are read once, when the Runtime is built. When waitBetween is true,
 * the Runtime finishes the node after the last entry; when it is false, Execute finishes the node
 * as soon as the first Continue call returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change UI Scale", "Changes or fades the scale factor of a UI box, HUD, flying text or anything implementing the 'IUIAnimation' interface stored in selected data.", "")]
    [NodeInfo("Animation/Fade", "UI")]
    public class ChangeUIScaleNode : BaseSchematicNode
    {
        [EditorHelp("Time (s)", "The time in seconds used to fade the value.", "")]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> time;
        [EditorEndCondition]
        [EditorAutoInit]
        public Interpolation interpolation;

        [EditorTitleLabel("Scale Factor")]
        public Vector3Value<SchematicObjectSelection> scale = new Vector3Value<SchematicObjectSelection>();
        [EditorHelp("Fade", "The scale is changed over time to the new value.\nIf disabled, the scale is set to the new value immediately.", "")]
        [EditorSeparator]
        public bool fade = false;
        [EditorHelp("Wait", "Wait until fading has finished before the next node is executed.", "")]
        [EditorCondition("fade", true)]
        public bool wait = false;
        [EditorSeparator]
        [EditorTitleLabel("UI (Selected Data)")]
        public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>("ui", SelectedDataOriginType.Local);
        [EditorHelp("Time Between (s)", "The time in seconds between changing two UIs.\nOnly used if greater than 0 and more than one UI will be used.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all UIs to start changing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// Per-run state for one execution. Because index walks the list, each Runtime serves a
        /// single pass.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<ChangeUIScaleNode>
        {
            List<IUIAnimation> list;
            int index = 0;
            float timeBetween = 0;
            /// <summary>
            /// Stays 0 when fade is off, so the final wait in Continue then passes 0.
            /// </summary>
            float fadeTime = 0;
            Vector3 scale = Vector3.zero;

            public Runtime(ChangeUIScaleNode settings, Schematic schematic, List<IUIAnimation> list) : base(settings, schematic)
            {
                this.list = list;
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
                scale = this.settings.scale.GetValue(schematic);
                if(this.settings.fade == true)
                {
                    fadeTime = this.settings.time.GetValue(this.schematic);
                }
            }

            public override void Continue()
            {
                bool changed = false;
                // Null entries are skipped. Because changed stays false for them, they add no
                // delay before the next entry.
                if(list[index] != null)
                {
                    if(settings.fade == true)
                    {
                        list[index].FadeScaleFactor(scale, settings.interpolation, fadeTime);
                    }
                    else
                    {
                        list[index].ScaleFactor = scale;
                    }

                    changed = true;
                }

                index++;
                if(index < list.Count)
                {
                    // The delay applies only after an entry that was actually changed. Example:
                    // three UIs with timeBetween 0.5 start at 0, 0.5 and 1.0 seconds. With
                    // timeBetween 0, all of them are handled in this same call chain.
                    if(changed == true && timeBetween > 0)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else
                {
                    // When waitBetween is false, Execute has already finished the node, so nothing
                    // happens here and wait has no effect.
                    if(settings.waitBetween == true)
                    {
                        if(settings.wait == true)
                        {
                            // Passes the fade time to StartTime together with next, measured from
                            // the moment the last entry started.
                            schematic.StartTime(fadeTime, settings.next);
                        }
                        else
                        {
                            schematic.NodeFinished(settings.next);
                        }
                    }
                }
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<IUIAnimation> list = selectedData.GetSelectedData<IUIAnimation>(schematic, SelectedDataHelper.Get<IUIAnimation>);
            if(list.Count > 0)
            {
                // Continue runs synchronously until the first scheduled delay, or through the
                // whole list when no delay is scheduled.
                new Runtime(this, schematic, list).Continue();

                if(waitBetween == false)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return selectedData.ToString() + ": " + scale.ToString() + (fade == true ? " " + time.ToString() + (wait == true ? "s (wait)" : "s") : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
