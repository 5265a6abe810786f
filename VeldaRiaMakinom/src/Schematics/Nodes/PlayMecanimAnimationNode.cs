/*
 * Drives Mecanim Animator components on a list of selected objects: for each object it sets the
 * configured parameters and can play or cross-fade a state, with an optional delay between
 * objects. Execute hands a non-empty object list to a Runtime instance, whose Continue handles one
 * object per call and is called again through the schematic until the list is done. The Runtime
 * tracks the longest remaining animation duration, stores it and returns the list to the pool.
 * When waitBetween is set, it then finishes the node at once or after waiting a fraction of that
 * duration; when it is off, Execute finishes the node right after the first object and the Runtime
 * keeps going on its own.
 */
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes parameters of a mecanim animator on a game object.
    /// </summary>
    [EditorHelp("Play Mecanim Animation", "Changes parameters of a mecanim animator on a game object.", "")]
    [NodeInfo("Animation/Mecanim")]
    public class PlayMecanimAnimationNode : BaseSchematicNode
    {
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Evaluated once when the Runtime is created; zero or negative values make Continue
        /// process all remaining objects in the same call.
        /// </summary>
        [EditorHelp("Time Between (s)",
            "The time in seconds between animating two objects.\n" +
            "Only used if greater than 0 and more than one object will be animated.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Decides who calls NodeFinished: the Runtime after the last object when true, Execute
        /// right after the first object when false.
        /// </summary>
        [EditorHelp("Wait Between",
            "Wait for all objects to start animating before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        
        /// <summary>
        /// Only honoured when waitBetween is true, since Continue checks both; the editor hides it
        /// otherwise.
        /// </summary>
        [EditorHelp("Wait",
            "Wait until the animation has finished before the next node is executed.", "")]
        [EditorCondition("waitBetween", true)]
        [EditorDefaultValue(false)]
        [EditorEndCondition]
        public bool wait = false;
        
        /// <summary>
        /// Multiplies the tracked duration, e.g. a 2 second duration with 0.5 waits 1 second before
        /// the next node.
        /// </summary>
        [EditorHelp("Normalized Time (0-1)",
            "Define for which amount of the animation's play time to wait.\n" +
            "The value is defined between 0 and 1, 0 being no wait time and 1 being full wait time.\n" +
            "E.g. 0.5 will wait for half of the animation's duration.", "")]
        [EditorCondition("wait", true)]
        [EditorEndCondition]
        [EditorLimit(0f, 1f)]
        public float waitNormalizedTime = 1f;
        
        /// <summary>
        /// Decides how Continue gets each object's duration; any type other than Fixed or
        /// AnimationClip gives 0.
        /// </summary>
        [EditorHelp("Duration Type",
            "Select how the animation's duration will be determind:\n" +
            "- Fixed: By a defined duration time.\n" +
            "- Animation Clip: By a defined animation clip's name. This will search for the clip in the animator's controller and use the clip's length (if found).", "")]
        [EditorSeparator]
        [EditorLabel("Mecanim doesn't report any animation durations.\n" +
            "Make sure to define a duration or the name of the animation clip for this animation to be able to use 'Wait' options when using it.")]
        public MecanimDurationType durationType = MecanimDurationType.Fixed;
        
        [EditorHelp("Duration (s)",
            "The duration of the state's animation clip.", "")]
        [EditorIndent]
        [EditorLimit(0f, false)]
        [EditorCondition("durationType", MecanimDurationType.Fixed)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> duration = new FloatValue<SchematicObjectSelection>();
        
        /// <summary>
        /// When true, the clip lookup uses the state name field; otherwise it uses the separately
        /// evaluated clip name.
        /// </summary>
        [EditorHelp("Use State Name",
            "Use the defined 'State Name' as animation clip name.\nIf disabled, you can define the name of the animation clip that will be used.", "")]
        [EditorIndent]
        [EditorCondition("durationType", MecanimDurationType.AnimationClip)]
        public bool durationUseState = true;
        
        [EditorHelp("Animation Clip Name",
            "Set the name of the animation clip that will be searched for.", "")]
        [EditorWidth(true)]
        [EditorIndent]
        [EditorCondition("durationUseState", false)]
        [EditorEndCondition(2)]
        public StringValue<SchematicObjectSelection> durationClipName = new StringValue<SchematicObjectSelection>();

        [EditorHelp("Play Mode", 
            "Select the play mode that will be used:\n" +
            "- None: No play mode, you can use parameters to start or stop animations.\n" +
            "- Play: Use Animator.Play function to play the animation directly.\n" +
            "- Cross Fade: Uses Animator.CrossFade to fade from the current animation to a a defined animation.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Animation Settings")]
        public MecanimPlayMode playMode = MecanimPlayMode.None;
        
        /// <summary>
        /// Used for Play and CrossFade, and for the clip lookup when durationUseState is set.
        /// </summary>
        [EditorHelp("State Name",
            "The name of the animation state (without layer name).", "")]
        [EditorWidth(true)]
        [EditorCondition("playMode", MecanimPlayMode.None)]
        [EditorElseCondition]
        public string name = "";
        
        /// <summary>
        /// Passed to Animator.Play and CrossFade as the layer index.
        /// </summary>
        [EditorHelp("Layer Index",
            "The index of the AnimatorController layer the animation state is on.", "")]
        public int layer = 0;
        
        /// <summary>
        /// Read once in the Runtime constructor, only in Cross Fade mode, and floored at 0 there.
        /// </summary>
        [EditorHelp("Transition Duration (s)",
            "The time in seconds used to transition from the current state to the next state.", "")]
        [EditorCondition("playMode", MecanimPlayMode.CrossFade)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> transitionDurationValue =
            new FloatValue<SchematicObjectSelection>(0.1f);

        [EditorHelp("Set Normalized Time",
            "Set the normalized time of the animation state when playing it.", "")]
        [EditorSeparator]
        public bool setNormalizedTime = false;
        
        /// <summary>
        /// Read once and clamped to 0..1 in the Runtime constructor, and only when a play mode is
        /// set.
        /// </summary>
        [EditorHelp("Normalized Time",
            "The normalized time the animation state will be set to when playing (0-1).\n" +
            "E.g. 1 will be the end of the animation, 0.5 in the middle of the animation.", "")]
        [EditorCondition("setNormalizedTime", true)]
        [EditorEndCondition(2)]
        public FloatValue<SchematicObjectSelection> normalizedTimeValue = new FloatValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Receives the final tracked duration after the last object has been processed, regardless
        /// of waitBetween.
        /// </summary>
        [EditorSeparator]
        public StoreAnimationDuration<SchematicObjectSelection> storeDuration = new StoreAnimationDuration<SchematicObjectSelection>();

        /// <summary>
        /// Every entry is applied to each Animator, in array order, before any Play or CrossFade
        /// call.
        /// </summary>
        [EditorArray("Add Parameter", "Adds a parameter that will be set.", "", "Remove",
                     "Removes this parameter.", "", isCopy = true, isMove = true, foldout = true,
                     foldoutText = new[] { "Set Parameter", "The parameter will be set to the defined value.", "" })]
        public SchematicMecanimParameter[] parameter = new SchematicMecanimParameter[0];

        /// <summary>
        /// Execute this schematic node.
        /// </summary>
        /// <param name="schematic"></param>
        public override void Execute(Schematic schematic)
        {
            // The list comes from a pool, and whoever finishes with it returns it.
            List<GameObject> objects = usedObject.GetObjects(schematic);
            if (objects.Count > 0)
            {
                // The Runtime takes ownership of the list and processes the first object right
                // away; with no delay between objects it may finish the node before this call
                // returns.
                new Runtime(this, schematic, objects).Continue();
                // With waitBetween off, the schematic moves on at once while the Runtime may still
                // be waiting between objects.
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // An empty list is returned to the pool here, and the node finishes without
                // creating a Runtime.
                Maki.Pooling.GameObjectLists.Add(objects);
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Gets the name of this node displayed as second line on the node.
        /// </summary>
        /// <returns></returns>
        public override string GetNodeDetails()
        {
            // In None mode the line lists the parameters separated by commas; otherwise it shows
            // the play mode and the state name.
            if (playMode == MecanimPlayMode.None)
            {
                var builder = new StringBuilder();
                for (int i = 0; i < parameter.Length; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(parameter[i].ToString());
                }
                if (wait)
                {
                    builder.Append(" (wait)");
                }
                
                return builder.ToString();
            }
            else
            {   
                return playMode.ToString() + " " + name + (wait ? " (wait)" : "");
            }
        }

        /// <summary>
        /// Gets the node's title color.
        /// </summary>
        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }

        /// <summary>
        /// Contains the runtime data for this node.
        /// </summary>
        public class Runtime : SchematicRuntimeNode<PlayMecanimAnimationNode>
        {
            /// <summary>
            /// Pooled object list owned by this runtime until the last object is handled, then
            /// returned and cleared.
            /// </summary>
            private List<GameObject> list;
            /// <summary>
            /// Position of the next object Continue will handle.
            /// </summary>
            private int index = 0;
            /// <summary>
            /// Cross-fade duration, set only in Cross Fade mode.
            /// </summary>
            private float fade = 0f;
            /// <summary>
            /// Normalized start time for Play and CrossFade, set only when a play mode and
            /// setNormalizedTime are both active.
            /// </summary>
            private float time = 0f;
            private float timeBetween = 0f;
            /// <summary>
            /// Longest remaining duration seen so far; it is reduced by timeBetween before each
            /// delay, so the final wait counts from the last started object.
            /// </summary>
            private float duration = 0f;
            
            /// <summary>
            /// Create a new runtime component.
            /// </summary>
            /// <param name="settings"></param>
            /// <param name="schematic"></param>
            /// <param name="list"></param>
            public Runtime(PlayMecanimAnimationNode settings, Schematic schematic, List<GameObject> list)
                : base(settings, schematic)
            {
                this.list = list;
                if (MecanimPlayMode.CrossFade == this.settings.playMode)
                {
                    // Clamped, so a negative transition value gives an instant switch rather than
                    // a negative fade.
                    fade = Mathf.Max(0f, this.settings.transitionDurationValue.GetValue(this.schematic));
                }

                if (MecanimPlayMode.None != this.settings.playMode && this.settings.setNormalizedTime)
                {
                    time = Mathf.Clamp01(this.settings.normalizedTimeValue.GetValue(this.schematic));
                }
                // Not clamped; Continue treats values of 0 or below as no delay.
                timeBetween = this.settings.timeBetweenValue.GetValue(this.schematic);
            }

            /// <summary>
            /// Called when waiting finished.
            /// </summary>
            public override void Continue()
            {
                // Null entries are skipped but still advance the index.
                if (list[index] != null)
                {
                    // The Animator is searched on the object and its children.
                    Animator animator = ComponentHelper.GetInChildren<Animator>(list[index]);
                    if (animator != null)
                    {
                        // Local value for this object, separate from the tracked field of the same
                        // name.
                        float duration;
                        if (settings.durationType == MecanimDurationType.Fixed)
                        {
                            duration = settings.duration.GetValue(schematic);
                        }
                        else if (MecanimDurationType.AnimationClip == settings.durationType)
                        {
                            duration = AnimationHelper.GetClipLength(animator,
                                settings.durationUseState ? settings.name : settings.durationClipName.GetValue(schematic));
                        }
                        else
                        {
                            duration = 0f;
                        }
                        // Keeps the maximum, e.g. a field of 1.5 left from earlier objects and a
                        // new 2 seconds gives 2.
                        if (this.duration < duration)
                        {
                            this.duration = duration;
                        }
                        
                        // Parameters are set before playing, so the new state sees them.
                        for (int i = 0; i < settings.parameter.Length; i++)
                        {
                            settings.parameter[i].Set(animator, schematic);
                        }

                        if (MecanimPlayMode.Play == settings.playMode)
                        {
                            // time holds the clamped normalized start computed in the constructor.
                            if (settings.setNormalizedTime)
                            {
                                animator.Play(settings.name, settings.layer, time);
                            }
                            else
                            {
                                animator.Play(settings.name, settings.layer);
                            }
                        }
                        else if (MecanimPlayMode.CrossFade == settings.playMode)
                        {
                            if (settings.setNormalizedTime)
                            {
                                animator.CrossFade(settings.name, fade, settings.layer, time);
                            }
                            else
                            {
                                animator.CrossFade(settings.name, fade, settings.layer);
                            }
                        }
                    }
                }
                // Advances even when the object had no Animator.
                index++;
                if (index < list.Count)
                {
                    if (timeBetween > 0f)
                    {
                        // Worked example: each object lasts 2 s with 0.5 s between. After the
                        // first the value drops from 2 to 1.5, the second raises it to 2 and
                        // lowers it to 1.5, and the third raises it to 2 again, which is what
                        // remains after the last start.
                        this.duration -= timeBetween;
                        // StartContinue gets the delay and this runtime, whose Continue then
                        // handles the next object.
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        // Without a delay the next object is handled at once in this same call.
                        Continue();
                    }
                }
                else
                {
                    // Stored before the list is released, and whether or not the node waits.
                    settings.storeDuration.Store(schematic, this.duration); 
                    Maki.Pooling.GameObjectLists.Add(list);
                    // Cleared so this runtime holds no reference to a list that is now back in the
                    // pool.
                    list = null;

                    // When waitBetween is false, Execute already finished the node, so it must not
                    // be finished again here.
                    if (settings.waitBetween)
                    {
                        if (settings.wait && this.duration > 0f)
                        {
                            // Hands the duration scaled by waitNormalizedTime and the next node to
                            // the schematic's StartTime.
                            schematic.StartTime(this.duration * settings.waitNormalizedTime, settings.next);
                        }
                        else
                        {
                            // Finishes at once when not waiting, or when no positive duration was
                            // found.
                            schematic.NodeFinished(settings.next);
                        }
                    }
                }
            }
        }
    }
}
