/*
 * Makes the selected game objects blink between visible and invisible a set number of times.
 * Execute starts a Runtime that visits the objects in order, fetching a RendererBlinker for each
 * and passing it the start state, count, both durations, scope and the schematic's delta time.
 * These values are evaluated once when the runtime is created and shared by all objects. With Wait
 * Between and Wait both on, the node finishes only after the summed blink duration has been handed
 * to StartTime once the last object started; with Wait off it finishes as soon as every object has
 * started.
 */
using VeldaRia.Makinom.Components;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Object Blink Visible", "Blinks a game object visible and invisible a defined amount of times.\n" +
        "This is done by setting every Renderer and Projector component of the game object (and all of it's children) active or inactive.", "")]
    [NodeInfo(new string[] { "Game Object/Game Object", "Game Object/Renderer" })]
    public class ObjectBlinkVisibleNode : BaseSchematicNode
    {
        // Variables
        [EditorHelp("Start Visible", "If enabled, the game object will start blinking visible.\n" +
            "If disabled, the game object will start blinking invisible.", "")]
        public bool startVisible = false;

        // Object Variables
        [EditorSeparator]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Scope", "Select the scope of renderers that will be used:\n" +
            "- Single: A single renderer attached to the game object.\n" +
            "- In Children: A single renderer attached to the game object or any child object.\n" +
            "- In Parent: A single renderer attached to the game object or any parent object.\n" +
            "- From Root: A single renderer attached to the game object's root or any child object (from the root).\n" +
            "- All: All renderers attached to the game object.\n" +
            "- All In Children: All renderers attached to the game object and child objects.\n" +
            "- All In Parent: All renderers attached to the game object and parent objects.\n" +
            "- All From Root: All renderers attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;

        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\n" +
            "Only used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        // Only shown while Wait Between is on; the runtime reads it only inside the Wait Between
        // branch, since with Wait Between off the node has already finished.
        [EditorHelp("Wait", "Wait for the game object to finish blinking before executing the next node.", "")]
        [EditorCondition("waitBetween", true)]
        [EditorEndCondition]
        [EditorDefaultValue(false)]
        public bool wait = false;

        // Blink Count
        [EditorHelp("Blink Count", "The number of times the object will blink.\n" +
            "One blink is changing from one state to another (i.e. visible to invisible or invisible to visible).", "")]
        [EditorSeparator]
        [EditorTitleLabel("Blink Count")]
        public FloatValue<SchematicObjectSelection> blinkCount = new FloatValue<SchematicObjectSelection>();

        // Visible Time
        [EditorHelp("Visible Time (s)", "The time in seconds the game object will be visible.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Visible Time")]
        public FloatValue<SchematicObjectSelection> visibleTime = new FloatValue<SchematicObjectSelection>();

        // Invisible Time
        [EditorHelp("Invisible Time (s)", "The time in seconds the game object will be invisible.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Invisible Time")]
        public FloatValue<SchematicObjectSelection> invisibleTime = new FloatValue<SchematicObjectSelection>();

        // Functions
        public override void Execute(Schematic schematic)
        {
            // The list comes from a pool; it is returned here when empty, or by the runtime after
            // its last object.
            List<GameObject> list = this.usedObject.GetObjects(schematic);
            if (list.Count > 0)
            {
                // The first object starts blinking before this returns, ahead of the Wait Between
                // check.
                new Runtime(this, schematic, list).Continue();

                if (!this.waitBetween)
                {
                    schematic.NodeFinished(this.next);
                }
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(this.next);
            }
        }

        public override string GetNodeDetails()
        {
            return this.usedObject.ToString() + ": Start" + (this.startVisible ? "Visible" : "Invisible") + ", " + this.blinkCount.ToString() + " times";
        }

        // Editor Functions
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        // Runtime
        public class Runtime : SchematicRuntimeNode<ObjectBlinkVisibleNode>
        {
            private List<GameObject> list = null;
            private int index = 0;

            /// <summary>
            /// Number of state changes for each object.
            /// </summary>
            private int count = 0;
            /// <summary>
            /// Seconds per visible and invisible state, shared by every object.
            /// </summary>
            private float visibleTime = 0;
            private float invisibleTime = 0;
            private float timeBetween = 0;

            public Runtime(ObjectBlinkVisibleNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;

                // The cast truncates toward zero, so 2.7 becomes 2; a count of 0 or less makes the
                // wait loop below add nothing.
                this.count = (int)this.settings.blinkCount.GetValue(schematic);
                this.visibleTime = this.settings.visibleTime.GetValue(schematic);
                this.invisibleTime = this.settings.invisibleTime.GetValue(schematic);
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Skipped null objects still advance the index.
                if (list[this.index] != null)
                {
                    // The blinker is handed all timing values and this call does not wait for it,
                    // so objects start one after another rather than after each one finishes.
                    RendererBlinker blinker = ComponentHelper.Get<RendererBlinker>(this.list[this.index]);
                    blinker.Blink(this.settings.startVisible, this.count, this.visibleTime, this.invisibleTime, this.settings.scope, this.schematic.GetDeltaTime);
                }

                // A positive Time Between passes this runtime to StartContinue; otherwise Continue
                // recurses into the next object immediately.
                this.index++;
                if (this.index < this.list.Count)
                {
                    if (this.timeBetween > 0)
                    {
                        this.schematic.StartContinue(this.timeBetween, this);
                    }
                    else
                    {
                        this.Continue();
                    }
                }
                else
                {
                    // The list goes back to the pool here; the durations needed below are kept in
                    // fields, not in the list.
                    Maki.Pooling.GameObjectLists.Add(this.list);
                    this.list = null;

                    if (this.settings.waitBetween)
                    {
                        // Wait is only consulted here, so it matters only when Wait Between is on.
                        if (this.settings.wait)
                        {
                            // Adds the duration of every state in order, starting from
                            // startVisible. Example: start invisible, count 3, visible 0.5 s and
                            // invisible 0.2 s give 0.2 + 0.5 + 0.2 = 0.9 s.
                            bool visible = settings.startVisible;
                            float time = 0;
                            for (int i = 0; i < this.count; i++)
                            {
                                time += (visible ? this.visibleTime : this.invisibleTime);
                                visible = !visible;
                            }
                            // The total matches one object's blinking, and the last object has
                            // only just started, so earlier objects were started before it.
                            this.schematic.StartTime(time, this.settings.next);
                        }
                        else
                        {
                            this.schematic.NodeFinished(this.settings.next);
                        }
                    }
                }
            }
        }
    }
}
