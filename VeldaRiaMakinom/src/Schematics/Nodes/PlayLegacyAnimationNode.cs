/*
 * Node that plays a legacy animation on each selected game object in turn, optionally spacing the
 * objects by a delay and waiting for the longest clip afterwards. Execute hands the object list to
 * a Runtime, which walks it index by index through Continue. Continue re-enters either directly or
 * through schematic.StartContinue after the delay. The list is given back to
 * Maki.Pooling.GameObjectLists when done: in Execute for an empty list, or at the end of the
 * Runtime otherwise. Who calls NodeFinished depends on waitBetween: Execute when it is off, the
 * Runtime when it is on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [NodeInfo("Animation/Legacy Animation")]
    [EditorHelp("Play Legacy Animation", "Plays or stops a legacy animation on a game object.")]
    public class PlayLegacyAnimationNode : BaseSchematicNode
    {
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Wait Between", "Wait for all objects to start animating before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;
        [EditorHelp("Time Between (s)", "The time in seconds between animating two objects.\n" +
            "Only used if greater than 0 and more than one object will be animated.")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorSeparator]
        [EditorTitleLabel("Animation")]
        [EditorCondition("waitBetween", true)]
        [EditorDefaultValue(false)]
        [EditorEndCondition]
        [EditorHelp("Wait", "Wait until the animation has finished before the next node is executed.")]
        public bool wait = false;
        [EditorCondition("wait", true)]
        [EditorEndCondition]
        [EditorLimit(0f, 1f)]
        [EditorHelp("Normalized Time (0-1)", "Define for which amount of the animation's play time to wait.\n" +
            "The value is defined between 0 and 1, 0 being no wait time and 1 being full wait time.\n" +
            "E.g. 0.5 will wait for half of the animation's duration.")]
        public float waitNormalizedTime = 1f;
        public SchematicLegacyAnimation legacy = new SchematicLegacyAnimation();
        [EditorSeparator]
        [EditorCondition("legacy.playType", LegacyAnimationPlayMode.Stop)]
        [EditorElseCondition]
        [EditorEndCondition]
        public StoreAnimationDuration<SchematicObjectSelection> storeDuration = new StoreAnimationDuration<SchematicObjectSelection>();
        public override void Execute(Schematic schematic)
        {
            var objs = usedObject.GetObjects(schematic);
            // Runtime.Continue reads list[0] without checking the count, so it is only started for
            // a non-empty list.
            if (objs.Count > 0)
            {
                new Runtime(this, schematic, objs).Continue();
                // With waitBetween off, the schematic moves on now while the Runtime keeps
                // animating the remaining objects. The Runtime's end step then skips NodeFinished,
                // so the node is not finished a second time.
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(objs);
                schematic.NodeFinished(next);
            }
        }
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + legacy.ToString() + (wait ? " (wait)" : "");
        }
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }
        public class Runtime : SchematicRuntimeNode<PlayLegacyAnimationNode>
        {
            private List<GameObject> list;
            private int index = 0;
            /// <summary>
            /// Longest clip length seen so far across all objects, used both for the stored
            /// duration and for the final wait.
            /// </summary>
            private float time = 0f;
            private float timeBetween = 0f;
            public Runtime(PlayLegacyAnimationNode settings, Schematic schematic, List<GameObject> list)
                : base(settings, schematic)
            {
                this.list = list;
                // The delay is evaluated once here, so every gap between objects uses the same
                // value.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(this.schematic);
            }
            public override void Continue()
            {
                if (null != list[index])
                {
                    // The Animation may sit on the object or on a child. Objects without one are
                    // skipped but still advance the index.
                    var anim = ComponentHelper.GetInChildren<Animation>(list[index]);
                    if (null != anim)
                    {
                        if (settings.legacy.setLayer || settings.legacy.setSpeed)
                        {
                            settings.legacy.Init(schematic, anim);
                        }
                        var info = settings.legacy.Play(schematic, anim);
                        if (info.length > time)
                        {
                            time = info.length;
                        }
                    }
                }
                index++;
                if (index < list.Count)
                {
                    // With no delay, the next object is handled by direct recursion, so all
                    // objects start within this same call.
                    if (timeBetween > 0)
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
                    if (LegacyAnimationPlayMode.Stop != settings.legacy.playType)
                    {
                        settings.storeDuration.Store(schematic, time);
                    }
                    Maki.Pooling.GameObjectLists.Add(list);
                    list = null;
                    if (settings.waitBetween)
                    {
                        // Example: clips of 2 s and 3 s give time = 3; with waitNormalizedTime 0.5
                        // the schematic waits 1.5 s before next. If no clip length above zero was
                        // seen, it finishes at once.
                        if (settings.wait && time > 0)
                        {
                            schematic.StartTime(time * settings.waitNormalizedTime, settings.next);
                        }
                        else
                        {
                            schematic.NodeFinished(settings.next);
                        }
                    }
                }
            }
        }
    }
}
