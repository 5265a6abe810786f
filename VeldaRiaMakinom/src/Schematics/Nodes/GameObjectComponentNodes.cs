/*
 * Schematic nodes that act on components of game objects. They can add, destroy, enable or check
 * components, start or stop particle emission, swap scene object settings, register interaction
 * controllers, add or remove player components, and activate, lock or check constraints. The
 * per-object nodes collect their targets once in Execute and pass the list to a nested Runtime.
 * The Runtime handles one entry per Continue call and then either calls Continue again directly or
 * schedules it through schematic.StartContinue when the delay is positive. If waitBetween is off,
 * Execute calls NodeFinished right after starting the Runtime; otherwise the Runtime calls it
 * after the last entry. Game object lists are handed back to Maki.Pooling.GameObjectLists once
 * they are no longer read.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // NODES ----------------------------------------------------------------------------------------

    // ADD COMPONENT -----------------------------

    [EditorHelp("Add Component", "Adds a defined component to a game object.", "")]
    [NodeInfo("Game Object/Component")]
    public class AddComponentNode : BaseSchematicNode
    {
        /// <summary>
        /// ComponentHelper.Add resolves this name when a component is added. An empty name makes
        /// Execute skip all work and continue with next.
        /// </summary>
        [EditorHelp("Component Name", "The name of the component that will be added.", "")]
        [EditorWidth(true)]
        [EditorReflectionField(EditorReflectionFieldType.Class, typeof(Component))]
        public string componentName = "";
        
        [EditorSeparator]
        [EditorTitleLabel("Target Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        /// <summary>
        /// Read once when the Runtime is created; zero or less means every object is handled within
        /// the same call.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between adding a component to two objects.\n" +
                    "Only used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        
        /// <summary>
        /// Decides whether Execute or the Runtime calls NodeFinished, so the node finishes exactly
        /// once.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all objects to add a component before executing the next node.\n" +
                    "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        
        //----

        public override void Execute(Schematic schematic)
        {
            // With an empty name no objects are fetched, so there is no list to return to the
            // pool.
            if (componentName != "")
            {
                var objects = usedObject.GetObjects(schematic);
                if (objects.Count > 0)
                {
                    // The Runtime now owns objects and returns it to the pool after the last
                    // entry, so Execute must not touch it afterwards. Continue handles the first
                    // object before this call returns.
                    new Runtime(this, schematic, objects).Continue();
                    // If waitBetween is false, the next node starts while any delayed additions
                    // are still pending.
                    if (!waitBetween)
                    {
                        schematic.NodeFinished(next);
                    }
                    // Returning here stops the NodeFinished call below from running a second time.
                    return;
                }
                // An empty list is not passed to a Runtime, so it goes back to the pool here.
                Maki.Pooling.GameObjectLists.Add(objects);
            }

            schematic.NodeFinished(next);
        }

        //----

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + componentName;
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }

        //----

        public class Runtime : SchematicRuntimeNode<AddComponentNode>
        {
            /// <summary>
            /// Pooled list owned by this runtime; it is returned to the pool and cleared when the
            /// last entry is done.
            /// </summary>
            List<GameObject> list;
            /// <summary>
            /// Position of the entry to handle on the next Continue call; Execute only starts the
            /// Runtime when the list has at least one entry, so the first call is in range.
            /// </summary>
            int index = 0;
            /// <summary>
            /// Captured in the constructor, so a change to the source value during a delayed run
            /// does not affect that run.
            /// </summary>
            float timeBetween = 0.0f;

            public Runtime(AddComponentNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Destroyed or missing objects are skipped but still counted, so the remaining
                // schedule keeps its timing.
                if (list[index] != null)
                {
                    ComponentHelper.Add(list[index], settings.componentName);
                }

                index++;
                if (index < list.Count)
                {
                    // Example: three objects with 0.5 s between them. The first is handled at
                    // once, the second after 0.5 s and the third after 1 s; then the node finishes
                    // if waitBetween is set.
                    if (timeBetween > 0.0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        // With no delay the method calls itself for each remaining entry, so every
                        // object is handled within the same frame.
                        Continue();
                    }
                }
                else
                {
                    // Clearing the field after returning the list to the pool keeps this runtime
                    // from holding a list that may already be reused.
                    Maki.Pooling.GameObjectLists.Add(list);
                    list = null;
                    // When waitBetween is false, Execute has already finished the node, so the
                    // last entry ends without calling it again.
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }
    
    // REMOVE COMPONENT --------------------------
    
    [EditorHelp("Remove Component", "Removes a defined component from a game object.", "")]
    [NodeInfo("Game Object/Component")]
    public class RemoveComponentNode : BaseSchematicNode
    {
        /// <summary>
        /// Defines both the target objects and which components are found on them; Execute gets the
        /// resolved component list from it.
        /// </summary>
        public SchematicComponentSelection component = new SchematicComponentSelection();
        
        [EditorHelp("Time Between (s)", "The time in seconds between removing a component from two objects.\n" +
                    "Only used if greater than 0 and more than one object will be used.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Wait Between", "Wait for all objects to remove a component before executing the next node.\n" +
                    "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        
        //----

        public override void Execute(Schematic schematic)
        {
            // Components are collected once, so components added during a delayed run are not
            // included.
            var list = component.GetComponents(schematic);
            if (list.Count > 0)
            {
                // The first component is destroyed before this call returns; later ones follow as
                // scheduled by the Runtime.
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        //----

        public override string GetNodeDetails()
        {
            return component.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }

        //----

        public class Runtime : SchematicRuntimeNode<RemoveComponentNode>
        {
            List<Component> list;
            int index = 0;
            float timeBetween = 0.0f;

            public Runtime(RemoveComponentNode settings, Schematic schematic, List<Component> list) : base(settings, schematic)
            {
                this.list = list;
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                if (list[index] != null)
                {
                    // Unity's Object.Destroy takes effect at the end of the current frame, so the
                    // component still exists for the rest of this frame.
                    Object.Destroy(list[index]);
                }

                index++;
                // Entries already destroyed by then compare equal to null in Unity and are skipped
                // by the check above.
                if (index < list.Count)
                {
                    if (timeBetween > 0.0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else if (settings.waitBetween)
                {
                    schematic.NodeFinished(settings.next);
                }
            }
        }
    }

    // ENABLE COMPONENT --------------------------

    [EditorHelp("Enable Component", "Enables or disables a defined component from a game object.", "")]
    [NodeInfo("Game Object/Component")]
    public class EnableComponentNode : BaseSchematicNode
    {
        /// <summary>
        /// Defaults to false, so a new node disables the selected components until this is turned
        /// on.
        /// </summary>
        [EditorHelp("Enable/Disable", "If enabled, the component will be enabled.\n" +
                    "If disabled, the component will be disabled.", "")]
        public bool enable = false;
        
        [EditorSeparator]
        public SchematicComponentSelection component = new SchematicComponentSelection();
        
        [EditorHelp("Time Between (s)", "The time in seconds between enabling/disabling components.\n" +
                    "Only used if greater than 0 and more than one component will be used.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Wait Between", "Wait for all components to enable/disable before executing the next node.\n" +
                    "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        
        //----

        public override void Execute(Schematic schematic)
        {
            // Like the remove node, it collects the components once and passes them to a Runtime
            // that steps through them.
            var list = component.GetComponents(schematic);
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        //----

        public override string GetNodeDetails()
        {
            return component.ToString() + (enable ? ": Enable" : ": Disable");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }

        //----

        public class Runtime : SchematicRuntimeNode<EnableComponentNode>
        {
            List<Component> list;
            int index = 0;
            float timeBetween = 0.0f;

            public Runtime(EnableComponentNode settings, Schematic schematic, List<Component> list) : base(settings, schematic)
            {
                this.list = list;
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                if (list[index] != null)
                {
                    // ComponentHelper.EnableComponent sets the enabled state; the node itself does
                    // not check the component type.
                    ComponentHelper.EnableComponent(list[index], settings.enable);
                }

                index++;
                // Example: four components and no delay. Continue calls itself three times and
                // toggles all four within this call.
                if (index < list.Count)
                {
                    if (timeBetween > 0.0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else if (settings.waitBetween)
                {
                    schematic.NodeFinished(settings.next);
                }
            }
        }
    }
    
    // IS COMPONENT ENABLED -----------------------

    [EditorHelp("Is Component Enabled", "Checks if a defined component of a game object is enabled.\n" +
                "If the component is enabled, 'Success' will be executed, otherwise " +
                "(or if not found) 'Failed'.", "")]
    [NodeInfo("Game Object/Component", "Check/Game Object")]
    public class IsComponentEnableNode : BaseSchematicCheckNode
    {
        public SchematicComponentSelection component = new SchematicComponentSelection();
        
        /// <summary>
        /// One needs a single enabled component; All needs every non-null component to be enabled
        /// and at least one to exist.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the components must be enabled.", "")]
        public Needed needed = Needed.One;
        
        //----

        public override void Execute(Schematic schematic)
        {
            // Success continues with next and failure with nextFail, as the help text describes.
            if (Check(schematic))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Null entries are skipped and neither pass nor fail. With One, the first enabled
        /// component returns true. With All, the first disabled component returns false, and
        /// reaching the end returns true only if an enabled one was seen. Example with All over
        /// [enabled, null, enabled]: no early return, anyCheck is true, so the result is true. An
        /// empty list returns false in both modes.
        /// </summary>
        private bool Check(Schematic schematic)
        {
            bool anyCheck = false;

            // A new list is filled through the ref overload on each check, instead of using the
            // list the other nodes get back.
            var list = new List<Component>();
            component.GetComponents(schematic, ref list);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (CheckComponent(list[i]))
                    {
                        anyCheck = true;
                        if (Needed.One == needed)
                        {
                            return true;
                        }
                    }
                    else if (needed == Needed.All)
                    {
                        return false;
                    }
                }
            }

            if (anyCheck && needed == Needed.All)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only Behaviour, Collider, Renderer and LODGroup have an enabled flag here. Any other
        /// component, such as a Transform, counts as not enabled, so with All it makes the check
        /// fail.
        /// </summary>
        private bool CheckComponent(Component component)
        {
            if (component != null)
            {
                if (component is Behaviour)
                    return (component as Behaviour).enabled;
                if (component is Collider)
                    return (component as Collider).enabled;
                if (component is Renderer)
                    return (component as Renderer).enabled;
                if (component is LODGroup)
                    return (component as LODGroup).enabled;
            }

            return false;
        }

        //----

        public override string GetNodeDetails()
        {
            return component.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
    
    // PARTICLES ------------------------------------

    [EditorHelp("Emit Particles", "Start or stop emitting particles on a game object.\n" +
                "For particles to start/stop emitting, the game object requires a " +
                "'ParticleSystem' or 'VisualEffect' component.", "")]
    [NodeInfo("Game Object/Component")]
    public class EmitParticlesNode : BaseSchematicNode
    {
        [EditorHelp("Emit", "If enabled, the game object will start emitting particles.\n" +
                    "If disabled, the game object will stop emitting particles.", "")]
        public bool emit = false;
        
        /// <summary>
        /// Only shown when emit is true, and only used then.
        /// </summary>
        [EditorHelp("Stop Before Start", "Stop emitting particles before starting.", "")]
        [EditorCondition("emit", true)]
        [EditorEndCondition]
        public bool stopBeforeStart = false;
        
        [EditorSeparator]
        [EditorTitleLabel("Target Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Passed on to ComponentHelper.EmitParticles for each object, which decides which emitters
        /// are reached from that object.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of particle emitters that will be used:\n" +
                    "- Single: A single emitter attached to the game object.\n" +
                    "- In Children: A single emitter attached to the game object or any child object.\n" +
                    "- In Parent: A single emitter attached to the game object or any parent object.\n" +
                    "- From Root: A single emitter attached to the game object's root or any child object (from the root).\n" +
                    "- All: All emitters attached to the game object.\n" +
                    "- All In Children: All emitters attached to the game object and child objects.\n" +
                    "- All In Parent: All emitters attached to the game object and parent objects.\n" +
                    "- All From Root: All emitters attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        
        [EditorHelp("Time Between (s)", "The time in seconds between emitting particles on two objects.\n" +
                    "Only used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Wait Between", "Wait for all objects to emit particles before executing the next node.\n" +
                    "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;
        
        //----

        public override void Execute(Schematic schematic)
        {
            // The list is handed to the Runtime, which returns it to the pool after the last
            // object.
            var list = usedObject.GetObjects(schematic);
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // An empty list is not passed to a Runtime, so it is returned to the pool here
                // before continuing.
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(next);
            }
        }

        //----

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + (emit ? "Start" : "Stop");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }

        //----

        public class Runtime : SchematicRuntimeNode<EmitParticlesNode>
        {
            List<GameObject> list;
            int index = 0;
            float timeBetween = 0.0f;

            public Runtime(EmitParticlesNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;
                // Captured once, so every gap in this run uses the same delay.
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                if (list[index] != null)
                {
                    // When starting with stopBeforeStart, the helper is first called with false
                    // and then with true for the same object and scope; stopping alone never makes
                    // the extra call.
                    if (settings.emit && settings.stopBeforeStart)
                    {
                        ComponentHelper.EmitParticles(list[index], false, settings.scope);
                    }

                    ComponentHelper.EmitParticles(list[index], settings.emit, settings.scope);
                }

                index++;
                if (index < list.Count)
                {
                    if (timeBetween > 0.0f)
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
                    // The list is only returned after the last object, because delayed Continue
                    // calls still read it until then.
                    Maki.Pooling.GameObjectLists.Add(list);
                    list = null;
                    if (settings.waitBetween)
                    {
                        schematic.NodeFinished(settings.next);
                    }
                }
            }
        }
    }

    // CHANGE SCENE OBJECT ---------------------------

    [EditorHelp("Change Scene Object", "Changes the scene object used by a 'Scene Object' component.", "")]
    [NodeInfo("Game Object/Component")]
    public class ChangeSceneObjectNode : BaseSchematicNode
    {
        /// <summary>
        /// Only used when custom is true; the Runtime passes this same instance to every target
        /// component.
        /// </summary>
        [EditorCondition("custom", true)]
        [EditorAutoInit]
        public SceneObject customSceneObject;
        
        /// <summary>
        /// When set, the custom and asset options are hidden, and each component is reset instead
        /// of loaded.
        /// </summary>
        [EditorHelp("Reset", "Reset the scene object to it's original setup.")]
        public bool reset = false;
        
        [EditorHelp("Custom Scene Object", "Create a custom scene object and define it's content.\n" +
                    "If disabled, uses a scene object set up in the editor.")]
        [EditorCondition("reset", false)]
        public bool custom = false;
        
        /// <summary>
        /// Shown when custom is false; EditorEndCondition(2) closes both the custom and the reset
        /// conditions.
        /// </summary>
        [EditorHelp("Scene Object", "Select the scene object that will be used.", "")]
        [EditorElseCondition]
        [EditorEndCondition(2)]
        public AssetSelection<SceneObjectAsset> sceneObject =
            new AssetSelection<SceneObjectAsset>();
        
        [EditorFoldout("Target Object", "Define the game objects with 'Scene Object' components that will be used.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        [EditorHelp("Scope", "Select the scope of scene object components that will be used:\n" +
                    "- Single: A single component attached to the game object.\n" +
                    "- In Children: A single component attached to the game object or any child object.\n" +
                    "- In Parent: A single component attached to the game object or any parent object.\n" +
                    "- From Root: A single component attached to the game object's root or any child object (from the root).\n" +
                    "- All: All components attached to the game object.\n" +
                    "- All In Children: All components attached to the game object and child objects.\n" +
                    "- All In Parent: All components attached to the game object and parent objects.\n" +
                    "- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        
        [EditorHelp("Time Between (s)", "The time in seconds between changing two scene object components.\n" +
                    "Only used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue =
            new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Wait Between", "Wait for all objects to change before executing the next node.\n" +
                    "If disabled, the next node will execute immediately while this node continues.", "")]
        [EditorEndFoldout]
        public bool waitBetween = true;
        
        //----

        public override void Execute(Schematic schematic)
        {
            // Game objects are only used to find SceneObjectComponent instances in the chosen
            // scope. Their list goes back to the pool at once, and the Runtime keeps the component
            // list.
            var objectList = usedObject.GetObjects(schematic);
            // With a scope like All In Children, one object can produce several components, so the
            // list length can differ from the number of objects.
            var list = ComponentHelper.Get<SceneObjectComponent>(objectList, scope);
            Maki.Pooling.GameObjectLists.Add(objectList);
            
            if (list.Count > 0)
            {
                new Runtime(this, schematic, list).Continue();
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        //----

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + (reset ? "Reset" : custom
                 ? "Custom" : sceneObject.ToString());
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }

        //----

        public class Runtime : SchematicRuntimeNode<ChangeSceneObjectNode>
        {
            List<SceneObjectComponent> list;
            SceneObject sceneObject;
            int index = 0;
            float timeBetween = 0.0f;

            /// <summary>
            /// The constructor chooses the scene object once for all components, so a later change
            /// to the asset selection does not affect a delayed run.
            /// </summary>
            public Runtime(ChangeSceneObjectNode settings, 
                           Schematic schematic, 
                           List<SceneObjectComponent> list) : base(settings, schematic)
            {
                this.list = list;
                timeBetween = this.settings.timeBetweenValue.GetValue(schematic);

                if (!this.settings.reset)
                {
                    // In custom mode the node's own settings are used. Otherwise the stored
                    // asset's Settings are used, or null when no asset is stored. With reset the
                    // field stays unset, because only ResetSceneObject is called.
                    sceneObject = this.settings.custom
                                ? this.settings.customSceneObject
                                : this.settings.sceneObject.StoredAsset != null
                                ? this.settings.sceneObject.StoredAsset.Settings : null;
                }
            }

            public override void Continue()
            {
                if (list[index] != null)
                {
                    if (settings.reset)
                    {
                        list[index].ResetSceneObject();
                    }
                    else
                    {
                        // sceneObject can be null here when no asset is selected; LoadSceneObject
                        // receives it as is.
                        list[index].LoadSceneObject(sceneObject);
                    }
                }

                index++;
                if (index < list.Count)
                {
                    if (timeBetween > 0.0f)
                    {
                        schematic.StartContinue(timeBetween, this);
                    }
                    else
                    {
                        Continue();
                    }
                }
                else if (settings.waitBetween)
                {
                    schematic.NodeFinished(settings.next);
                }
            }
        }
    }

    // ADD INTERACTION CONTROLLER -----------------------

    [EditorHelp("Add Interaction Controller", "Adds the interaction controller prefab to a game object (if no " +
                "'Interaction Controller' component is found on it) and " +
                "registers the game object's interaction controllers with the system.\n" +
                "Please note that the interaction controllers will be gone when the " +
                "game object is destroyed (e.g. changing scenes).", "")]
    [NodeInfo("Game Object/Component", "Input")]
    public class AddInteractionControllerNode : BaseSchematicNode
    {
        /// <summary>
        /// Every non-null object in this selection gets a controller and is registered; null
        /// entries are skipped.
        /// </summary>
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection onObject = new SchematicObjectSelection();
        
        //----

        public override void Execute(Schematic schematic)
        {
            // All objects are handled right away, without a Runtime or delays.
            var objs = onObject.GetObjects(schematic);
            for (int i = 0; i < objs.Count; i++)
            {
                if (objs[i] != null)
                {
                    // The prefab is added first and the object's controllers are registered after,
                    // so a controller just added is included in the registration.
                    Maki.GameControls.interaction.interactionController.AddInteractionController(objs[i]);
                    Maki.Game.Interactions.AddInteractionControllersFrom(objs[i]);
                }
            }
            // The list is returned to the pool only after the loop has finished reading it.
            Maki.Pooling.GameObjectLists.Add(objs);
            schematic.NodeFinished(next);
        }

        //----

        public override string GetNodeDetails()
        {
            return onObject.ToString();
        }
    }
    
    // REMOVE INTERACTION CONTROLLER -----------------

    [EditorHelp("Remove Interaction Controller", "Disables all 'Interaction Controller' components on a game object " +
                "an unregisters them from the system.\n" +
                "Please note that the interaction controllers will be gone when the " +
                "game object is destroyed (e.g. changing scenes).", "")]
    [NodeInfo("Game Object/Component", "Input")]
    public class RemoveInteractionControllerNode : BaseSchematicNode
    {
        /// <summary>
        /// Each non-null object here has its controllers unregistered; the components are not
        /// destroyed by this node.
        /// </summary>
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection onObject = new SchematicObjectSelection();
        
        //----

        public override void Execute(Schematic schematic)
        {
            var objs = onObject.GetObjects(schematic);
            for (int i = 0; i < objs.Count; i++)
            {
                if (objs[i] != null)
                {
                    // Only the registration call is made here; there is no counterpart to the
                    // prefab step of the add node.
                    Maki.Game.Interactions.RemoveInteractionControllersFrom(objs[i]);
                }
            }
            Maki.Pooling.GameObjectLists.Add(objs);
            schematic.NodeFinished(next);
        }

        //----

        public override string GetNodeDetails()
        {
            return onObject.ToString();
        }
    }

    // ADD PLAYER COMPONENTS --------------------------------

    [EditorHelp("Add Player Components", "Adds the player components, control machines and " +
                "control behaviours that are set up in 'Base/Control > Game Controls' to a game " +
                "object.", "")]
    [NodeInfo("Game Object/Component", "Game/Player")]
    public class AddPlayerComponentsNode : BaseSchematicNode
    {
        [EditorTitleLabel("Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        //----

        public override void Execute(Schematic schematic)
        {
            // Each entry is passed straight to the game controls, with the same false argument for
            // every object.
            var objs = usedObject.GetObjects(schematic);
            for (int i = 0; i < objs.Count; i++)
            {
                Maki.GameControls.AddPlayerComponents(objs[i], false);
            }
            Maki.Pooling.GameObjectLists.Add(objs);
            schematic.NodeFinished(next);
        }
        
        //----

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        /// <summary>
        /// Uses the game node color, not the game object color used by the other nodes here, so
        /// player nodes look different in the editor.
        /// </summary>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameNodeColor;
            }
        }
    }

    // REMOVE PLAYER COMPONENTS --------------------

    [EditorHelp("Remove Player Components", "Removes the player components, control machines and " +
                "control behaviours that are set up in 'Base/Control > Game Controls' from a game " +
                "object.", "")]
    [NodeInfo("Game Object/Component", "Game/Player")]
    public class RemovePlayerComponentsNode : BaseSchematicNode
    {
        [EditorTitleLabel("Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        //----

        public override void Execute(Schematic schematic)
        {
            // Every resolved entry is passed to RemovePlayerComponents, and the list is pooled
            // after the loop.
            var objs = usedObject.GetObjects(schematic);
            for (int i = 0; i < objs.Count; i++)
            {
                Maki.GameControls.RemovePlayerComponents(objs[i]);
            }
            Maki.Pooling.GameObjectLists.Add(objs);
            schematic.NodeFinished(next);
        }
        
        //----

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }

        /// <summary>
        /// Uses the same game node color as the add node, so both player nodes look alike in the
        /// editor.
        /// </summary>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameNodeColor;
            }
        }
    }

    // ACTIVATE CONSTRAINT ------------------------------

    [EditorHelp("Activate Constraint", "Activates or deactivates defined constraint components.", "")]
    [NodeInfo("Game Object/Constraint")]
    public class ActivateConstraintNode : BaseSchematicNode
    {
        /// <summary>
        /// Defaults to false, so a new node deactivates the selected constraints.
        /// </summary>
        [EditorHelp("Activate/Deactivate", "If enabled, the constraint will be activated.\n" +
                    "If disabled, the constraint will be deactivated.", "")]
        public bool activate = false;
        
        [EditorSeparator]
        public SchematicConstraintComponentSelection component =
            new SchematicConstraintComponentSelection();
        
        //----

        public override void Execute(Schematic schematic)
        {
            // The flag is set on every non-null constraint in one pass, and then the node
            // continues with next.
            var list = component.GetComponents(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].constraintActive = activate;
                }
            }

            schematic.NodeFinished(next);
        }

        //----

        public override string GetNodeDetails()
        {
            return component.ToString() + (activate ? ": Activate" : ": Deactivate");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }

    // IS CONSTRAINT ACTIVE -----------------------

    [EditorHelp("Is Constraint Active", "Checks if defined constraint components are active.\n" +
                "If the component is active, 'Success' will be executed, otherwise " +
                "(or if not found) 'Failed'.", "")]
    [NodeInfo("Game Object/Constraint", "Check/Game Object")]
    public class IsConstraintActiveNode : BaseSchematicCheckNode
    {
        public SchematicConstraintComponentSelection component = 
            new SchematicConstraintComponentSelection();
        
        [EditorHelp("Needed", "Either all or only one of the components must be active.", "")]
        public Needed needed = Needed.One;
        
        //----

        public override void Execute(Schematic schematic)
        {
            if (Check(schematic))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Same decision rules as the component enabled check, using constraintActive. With One, a
        /// list with no active constraint returns false; with All, a list that is empty or only
        /// null returns false.
        /// </summary>
        private bool Check(Schematic schematic)
        {
            bool anyCheck = false;

            var list = component.GetComponents(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // With All, the first inactive constraint stops the loop, so constraints after
                    // it are not checked.
                    if (list[i].constraintActive)
                    {
                        anyCheck = true;
                        if (Needed.One == needed)
                        {
                            return true;
                        }
                    }
                    else if (needed == Needed.All)
                    {
                        return false;
                    }
                }
            }

            if (anyCheck && needed == Needed.All)
            {
                return true;
            }

            return false;
        }

        //----

        public override string GetNodeDetails()
        {
            return component.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
    
    // LOCK CONSTRAINT ------------------------------

    [EditorHelp("Lock Constraint", "Locks or unlocks defined constraint components.", "")]
    [NodeInfo("Game Object/Constraint")]
    public class LockConstraintNode : BaseSchematicNode
    {
        /// <summary>
        /// Defaults to false, so a new node unlocks the selected constraints.
        /// </summary>
        [EditorHelp("Lock/Unlock", "If enabled, the constraint will be locked.\n" +
                    "If disabled, the constraint will be unlocked.", "")]
        public bool locked = false;
        
        [EditorSeparator]
        public SchematicConstraintComponentSelection component =
            new SchematicConstraintComponentSelection();
        
        //----

        public override void Execute(Schematic schematic)
        {
            // The lock state is written directly to each non-null constraint, with no delay
            // between constraints.
            var list = component.GetComponents(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].locked = locked;
                }
            }

            schematic.NodeFinished(next);
        }

        //----

        public override string GetNodeDetails()
        {
            // The summary shows the component selection followed by ': Lock' or ': Unlock'.
            return component.ToString() + (locked ? ": Lock" : ": Unlock");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
