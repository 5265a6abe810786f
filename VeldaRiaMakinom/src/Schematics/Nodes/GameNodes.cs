/*
 * Provides schematic nodes that work with scenes. They load a scene through a newly created scene
 * changer object, check whether a scene can be streamed, keep or clear one stored scene and
 * per-scene player positions, compare the active scene, unload a scene, run existing scene changer
 * components, and clear game object saver data. Most nodes finish by calling NodeFinished on the
 * schematic with next, or with nextFail for check nodes. LoadSceneNode instead passes next to
 * schematic.ChangeScene, and a waiting UseSceneChangerNode calls NodeFinished only from the
 * changer's finish notification. StoreSceneNode, IsSceneStoredNode and the Stored origin of
 * LoadSceneNode all read or write the same StoredScene in Maki.Game.Scene.
 */
using System.Text;
using VeldaRia.Makinom.Components;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Load Scene schematic node.
    /// </summary>
    [EditorHelp("Load Scene", "Changes the scene and spawns the player, like using a 'Scene Changer' component.\nThe scene needs to be added to the build settings of your project (read the Unity documentation for details).")]
    [NodeInfo("Game/Scene")]
    public class LoadSceneNode : BaseSchematicNode
    {
        /// <summary>
        /// Passed as the second argument of schematic.ChangeScene, so the schematic decides what
        /// keeping the machine object alive involves.
        /// </summary>
        [EditorHelp("Keep Machine Object Alive", "The schematic's machine object will be kept alive between scenes.\nThis'll call 'DontDestroyOnLoad' on the game object(s) of the machine object.")]
        public bool keepMachineObjectAlive = true;
        [EditorHelp("Spawn Machine Object", "Spawn the schematic's machine object instead of the player.")]
        [EditorCondition("keepMachineObjectAlive", true)]
        public bool spawnMachineObject = false;
        /// <summary>
        /// Only takes effect while spawnMachineObject is off. When spawnMachineObject is true, the
        /// destroy argument of schematic.ChangeScene is forced to false whatever this field holds.
        /// </summary>
        [EditorHelp("Destroy After Run", "The schematic's machine object is destroyed at the end of the schematic.")]
        [EditorCondition("spawnMachineObject", false)]
        [EditorEndCondition(2)]
        public bool destroyMachineObject = true;

        /// <summary>
        /// Define draws a target from the target array, and Stored reuses
        /// Maki.Game.Scene.StoredScene. Any other value makes Execute continue with next without
        /// changing the scene.
        /// </summary>
        [EditorHelp("Scene Origin", "Select where the scene originates:\n- Define: The scene is defined here.\n- Stored: Loads the currently stored scene. If no stored scene is available, nothing happens.")]
        public SceneOrigin origin = SceneOrigin.Define;

        [EditorHelp("Use Custom Change Type", "Use a custom scene change type.\nThis can be used by global machines with the 'Scene' global machine type to start automatically.")]
        [EditorSeparator]
        public bool useCustomChangeType = false;

        /// <summary>
        /// Resolved through GetValue(schematic) each time a scene changer is built, so the custom
        /// type can differ between runs of the same node.
        /// </summary>
        [EditorHelp("Custom Type", "Define the custom type.\nGlobal machine with the same custom type will be started.")]
        [EditorWidth(true)]
        [EditorIndent]
        [EditorCondition("useCustomChangeType", true)]
        [EditorEndCondition]
        public StringValue<SchematicObjectSelection> customChangeType = new StringValue<SchematicObjectSelection>();

        /// <summary>
        /// Read only when origin is Define. Execute uses one entry per run, picked by an index from
        /// UnityWrapper.Range over 0 and target.Length.
        /// </summary>
        [EditorArray("Add Target Scene", "Adds a target scene to the list.\nIf a more than one scene is available, one of the scenes is chosen at random.", "", "Remove", "Removes the target scene.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new[] { "Target Scene", "Define the target scene and load type.", "" })]
        [EditorCondition("origin", SceneOrigin.Define)]
        [EditorEndCondition]
        [EditorAutoInit(autoSize = 1)]
        public SceneTarget<SchematicObjectSelection>[] target = new SceneTarget<SchematicObjectSelection>[] { new SceneTarget<SchematicObjectSelection>() };

        [EditorHelp("Own Screen Fade", "Use different screen fade settings for this scene change.\nIf disabled, it'll use the default screen fade settings defined in the game settings.")]
        [EditorFoldout("Screen Fade Settings", "Optionally use a different screen fading for this scene change.")]
        public bool ownScreenFade = false;

        /// <summary>
        /// Copied onto the created scene changer. GetNodeDetails also reads it, and only while
        /// ownScreenFade is on.
        /// </summary>
        [EditorEndFoldout]
        [EditorCondition("ownScreenFade", true)]
        [EditorAutoInit]
        [EditorEndCondition]
        public ScreenFadeSettings screenFade;

        /// <summary>
        /// Chooses a SceneTargetInstance and hands it to ChangeScene. Every path that does not
        /// change the scene calls NodeFinished(next) at once, so the schematic never stalls on a
        /// missing target.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (origin == SceneOrigin.Define)
            {
                // Create(schematic) builds the runtime target from the chosen entry's settings
                // before a scene changer is set up.
                ChangeScene(target[UnityWrapper.Range(0, target.Length)].Create(schematic), schematic);
            }
            else if (origin == SceneOrigin.Stored)
            {
                // Without a stored scene there is nothing to load, so the node continues with
                // next, as the help text promises.
                if (Maki.Game.Scene.StoredScene != null)
                {
                    ChangeScene(Maki.Game.Scene.StoredScene, schematic);
                }
                else
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Builds a new "_SceneChanger" game object for every call and copies this node's fade and
        /// change type settings onto its SceneChanger component. The changer is passed to the
        /// schematic together with next, so continuing after the load is left to
        /// schematic.ChangeScene, not to this node.
        /// </summary>
        private void ChangeScene(SceneTargetInstance target, Schematic schematic)
        {
            SceneChanger sc = new UnityEngine.GameObject("_SceneChanger").AddComponent<SceneChanger>();
            sc.Target = target;
            sc.settings.ownScreenFade = ownScreenFade;
            sc.settings.screenFade = screenFade;
            sc.settings.useCustomChangeType = useCustomChangeType;
            sc.settings.customChangeType = customChangeType.GetValue(schematic);

            if (schematic != null)
            {
                // The fourth argument is true only when the machine object is not spawned and
                // destroyMachineObject is set. For example, spawn = false and destroy = true gives
                // true, while spawn = true gives false in every case.
                schematic.ChangeScene(sc, keepMachineObjectAlive, spawnMachineObject, !spawnMachineObject && destroyMachineObject, next);
            }
        }

        /// <summary>
        /// Joins the Define targets with ", ", for example two targets give "A, B". For other
        /// origins it shows the enum name. " (wait)" is appended when the fade in effect both fades
        /// in and waits for the fade in.
        /// </summary>
        public override string GetNodeDetails()
        {
            StringBuilder result = new StringBuilder();

            if (origin == SceneOrigin.Define)
            {
                for (int i = 0; i < target.Length; i++)
                {
                    if (i > 0)
                    {
                        result.Append(", ");
                    }

                    result.Append(target[i].ToString());
                }
            }
            else
            {
                result.Append(origin.ToString());
            }

            // The own fade settings decide this when ownScreenFade is on, otherwise
            // Maki.GameSettings.defaultScreenFade does. This follows the same choice the scene
            // changer makes from settings.ownScreenFade.
            if (ownScreenFade ? (screenFade.useFadeIn && screenFade.waitFadeIn) : 
                (Maki.GameSettings.defaultScreenFade.useFadeIn && Maki.GameSettings.defaultScreenFade.waitFadeIn))
            {
                result.Append(" (wait)");
            }

            return result.ToString();
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Can Load Scene schematic node.
    /// </summary>
    [EditorHelp("Can Load Scene", "Checks if a streamed level can be loaded.\nIf the level can be loaded, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Game/Scene", "Check/Game")]
    public class CanLoadSceneNode : BaseSchematicCheckNode
    {
        [EditorHelp("Scene Name", "Define the name of the scene.")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

        /// <summary>
        /// Unity's Application.CanStreamedLevelBeLoaded reports whether the named scene can be
        /// loaded, that is, whether it is in the build. The result picks next for success or
        /// nextFail otherwise.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (UnityEngine.Application.CanStreamedLevelBeLoaded(name.GetValue(schematic)))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }
        
        public override string GetNodeDetails() => name.ToString();
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Store Scene schematic node.
    /// </summary>
    [EditorHelp("Store Scene", "Stores the current scene and player position/rotation.\nThe stored scene can be used in load scene nodes.")]
    [NodeInfo("Game/Scene")]
    public class StoreSceneNode : BaseSchematicNode
    {
        [EditorHelp("Clear Scene", "Removes the currently stored scene.")]
        public bool clear = false;

        /// <summary>
        /// Only used when not clearing. It is passed to StoreCurrentScene so the stored scene
        /// records how it should be loaded later.
        /// </summary>
        [EditorHelp("Load Type", "Select how the scene is loaded:\n- Load Level: Closes all current loaded scenes and loads a scene.\n- Load Level Additive: Adds the scene to the current loaded scenes.\n- Load Async: Closes all current loaded scenes and loads a scene asynchronously in the background.\n- Load Async Additive: Adds the scene to the current loaded scenes and loads it asynchronously in the background.")]
        [EditorSeparator]
        [EditorCondition("clear", false)]
        [EditorEndCondition]
        public SceneLoadType loadType = SceneLoadType.LoadLevel;

        /// <summary>
        /// Clearing sets StoredScene to null. After that, IsSceneStoredNode fails and a
        /// LoadSceneNode with the Stored origin skips straight to next. Both branches always
        /// continue with next.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (clear)
            {
                Maki.Game.Scene.StoredScene = null;
            }
            else
            {
                Maki.Game.Scene.StoreCurrentScene(loadType);
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Shows "Clear" for clearing nodes and nothing for storing ones.
        /// </summary>
        public override string GetNodeDetails()
        {
            return clear ? "Clear" : "";
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Is Scene Stored schematic node.
    /// </summary>
    [EditorHelp("Is Scene Stored", "Checks if a scene is currently stored.\nIf a scene is stored, 'Success' is executed, otherwise 'Failed'.")]
    [NodeInfo("Game/Scene", "Check/Game")]
    public class IsSceneStoredNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Uses the same null test on StoredScene as LoadSceneNode's Stored origin, so success here
        /// means a Stored load will actually change scenes.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (Maki.Game.Scene.StoredScene != null)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Set Scene Position schematic node.
    /// </summary>
    [EditorHelp("Set Scene Position", "Set the default player position/rotation in a scene.\nThe scene positions can be used in load scene nodes and scene changers.")]
    [NodeInfo("Game/Scene")]
    public class SetSenePositionNode : BaseSchematicNode
    {
        /// <summary>
        /// Only read when currentScene is false. Otherwise Execute uses the active scene's name.
        /// </summary>
        [EditorHelp("Scene Name", "Define the name of the scene.")]
        [EditorCondition("currentScene", false)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StringValue<SchematicObjectSelection> name;

        [EditorHelp("Current Scene", "The position for the current scene will be set.")]
        public bool currentScene = true;

        /// <summary>
        /// When set, Execute passes null for the scene name, which removes its stored position.
        /// None of the position or load settings are used then.
        /// </summary>
        [EditorHelp("Clear Position", "Removes the scene position.")]
        public bool clear = false;

        [EditorHelp("Load Type", "Select how the scene is loaded:\n- Load Level: Closes all current loaded scenes and loads a scene.\n- Load Level Additive: Adds the scene to the current loaded scenes.\n- Load Async: Closes all current loaded scenes and loads a scene asynchronously in the background.\n- Load Async Additive: Adds the scene to the current loaded scenes and loads it asynchronously in the background.")]
        [EditorSeparator]
        [EditorCondition("clear", false)]
        public SceneLoadType loadType = SceneLoadType.LoadLevel;

        /// <summary>
        /// Chooses between reading the position and rotation from objects in the scene and
        /// evaluating the position and rotation values below.
        /// </summary>
        [EditorHelp("Use Game Object", "Use the current position and rotation of a game object.\nIf multiple objects are used (e.g. multiple spawned prefabs), the center position and average rotation will be used.\nIf disabled, you have to define the position/rotation.")]
        public bool useGameObject = false;

        [EditorSeparator]
        [EditorTitleLabel("Scene Changer Object")]
        [EditorCondition("useGameObject", true)]
        [EditorAutoInit]
        public SchematicObjectSelection usedObject;

        [EditorSeparator]
        [EditorTitleLabel("Position")]
        [EditorElseCondition]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Rotation")]
        [EditorEndCondition(2)]
        public Vector3Value<SchematicObjectSelection> rotation = new Vector3Value<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // The local name shadows the field, so this.name is used to reach the configured
            // value. The active scene comes from Unity's SceneManager.
            string name = currentScene ? SceneManager.GetActiveScene().name : this.name.GetValue(schematic);

            if (clear)
            {
                Maki.Game.Scene.SetScenePosition(name, null);
            }
            else
            {
                // The new target is keyed by the same name it is registered under in
                // SetScenePosition. Its positionType is Position, so the explicit position and
                // rotation set below apply.
                SceneTargetInstance target = new SceneTargetInstance(name, -1);
                target.loadType = loadType;
                target.positionType = SceneTargetType.Position;

                if (useGameObject)
                {
                    // All selected objects are gathered once and used for both results. Position
                    // is their center and rotation is their average euler angles, as
                    // TransformHelper computes them.
                    var objects = usedObject.GetObjects(schematic);
                    target.position = TransformHelper.GetCenterPosition(objects);
                    target.rotation = TransformHelper.GetAverageEulerAngles(objects);
                }
                else
                {
                    target.position = position.GetValue(schematic);
                    target.rotation = rotation.GetValue(schematic);
                }
                
                // Stores the target under the scene name, replacing any earlier entry for that
                // name, as far as SetScenePosition does so.
                Maki.Game.Scene.SetScenePosition(name, target);
            }

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Prefixes "Clear: " when clearing, then shows "Current Scene" or the configured name.
        /// </summary>
        public override string GetNodeDetails()
        {
            return (clear ? "Clear: " : "") + (currentScene ? "Current Scene" : name.ToString());
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Is Scene Position Stored schematic node.
    /// </summary>
    [EditorHelp("Is Scene Position Stored", "Checks if a scene position for a scene is currently stored.\nIf a scene is stored, 'Success' is executed, otherwise 'Failed'.")]
    [NodeInfo("Game/Scene", "Check/Game")]
    public class IsSenePositionStoredNode : BaseSchematicCheckNode
    {
        [EditorHelp("Scene Name", "Define the name of the scene.")]
        [EditorCondition("currentScene", false)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StringValue<SchematicObjectSelection> name;

        [EditorHelp("Current Scene", "The position for the current scene will be checked.")]
        public bool currentScene = true;

        public override void Execute(Schematic schematic)
        {
            // Picks the scene name the same way as SetSenePositionNode, so both nodes refer to the
            // same entry for the same settings.
            string name = currentScene ? SceneManager.GetActiveScene().name : this.name.GetValue(schematic);

            // A non-null result from GetScenePosition counts as stored and leads to next. Anything
            // else leads to nextFail.
            if (Maki.Game.Scene.GetScenePosition(name) != null)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            return currentScene ? "Current Scene" : name.ToString();
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Check Scene schematic node.
    /// </summary>
    [EditorHelp("Check Scene", "Checks the current scene's name or index.\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.")]
    [NodeInfo("Game/Scene", "Check/Game")]
    public class CheckSceneNode : BaseSchematicCheckNode
    {
        [EditorHelp("Check Index", "Check the index of the scene.\nIf disabled, the name of the scene will be checked.")]
        public bool checkIndex = false;

        /// <summary>
        /// A float value that Execute truncates to int before comparing it with the build index, so
        /// 2.7 is compared as 2.
        /// </summary>
        [EditorHelp("Scene Index", "Define the index of the scene.")]
        [EditorCondition("checkIndex", true)]
        [EditorAutoInit]
        public FloatValue<SchematicObjectSelection> index;

        [EditorHelp("Scene Name", "Define the name of the scene.")]
        [EditorSeparator]
        [EditorElseCondition]
        [EditorEndCondition]
        [EditorAutoInit]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // && binds tighter than ||, so this is (checkIndex and index match) or (not checkIndex
            // and name match). Only one comparison applies for a given setting.
            if (checkIndex && SceneManager.GetActiveScene().buildIndex == (int)index.GetValue(schematic) || !checkIndex && SceneManager.GetActiveScene().name == name.GetValue(schematic))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // Prefixes "Index: " or "Name: " depending on which check is active.
            return checkIndex ? "Index: " + index.ToString() : "Name: " + name.ToString();
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Unload Scene schematic node.
    /// </summary>
    [EditorHelp("Unload Scene", "Unloads all game objects associated with a defined scene name.")]
    [NodeInfo("Game/Scene")]
    public class UnloadSceneNode : BaseSchematicNode
    {
        [EditorHelp("Scene Name", "Define the name of the scene.")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // UnloadSceneAsync returns an operation that is not awaited. The schematic continues
            // with next while Unity may still be unloading the scene.
            SceneManager.UnloadSceneAsync(name.GetValue(schematic));
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return name.ToString();
        }

        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Use Scene Changer schematic node.
    /// </summary>
    [EditorHelp("Use Scene Changer", "Starts a scene changer on game object.")]
    [NodeInfo("Game/Scene")]
    public class UseSceneChangerNode : BaseSchematicNode
    {
        /// <summary>
        /// When on, next is reached only through the changer's finish notification. This is true
        /// only if a changer actually starts.
        /// </summary>
        [EditorHelp("Wait", "Wait for the scene change to finish before executing the next node.")]
        [EditorEndCondition]
        public bool wait = true;
        
        [EditorSeparator]
        [EditorTitleLabel("Scene Changer Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Scope", "Select the scope of scene changer components that will be used:\n- Single: A single scene changer component attached to the game object.\n- In Children: A single scene changer component attached to the game object or any child object.\n- In Parent: A single scene changer component attached to the game object or any parent object.\n- From Root: A single scene changer component attached to the game object's root or any child object (from the root).\n- All: All scene changer components attached to the game object.\n- All In Children: All scene changer components attached to the game object and child objects.\n- All In Parent: All scene changer components attached to the game object and parent objects.\n- All From Root: All scene changer components attached to the game object's root and child objects (from the root).\n\nUsing multiple components will use the first one that's available due to the scene changer's conditions.")]
        public ComponentScope componentScope = ComponentScope.InChildren;

        /// <summary>
        /// Resolved once per Execute. The same object is given to CheckConditions and
        /// StartInteraction of the chosen changer.
        /// </summary>
        [EditorLabel("The starting object can be used by the scene changer's conditions and target scene values.")]
        [EditorSeparator]
        [EditorTitleLabel("Starting Object")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

        /// <summary>
        /// Collects every SceneChanger within componentScope and starts the first one that is
        /// non-null, active and enabled, and whose conditions pass for the starting object.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            bool executed = false;

            var changers = usedObject.GetAllComponents<SceneChanger>(schematic, componentScope);
            var usedObject2 = this.usedObject2.GetObject(schematic);

            for (int i = 0; i < changers.Count; i++)
            {
                if (changers[i] != null && changers[i].isActiveAndEnabled && changers[i].CheckConditions(usedObject2, false))
                {
                    executed = true;

                    if (wait)
                    {
                        // Registered before StartInteraction, so the callback that finishes this
                        // node is already attached when the interaction begins.
                        changers[i].NotifyFinished(new Notify(delegate
                        {
                            schematic.NodeFinished(next);
                        }));
                    }

                    changers[i].StartInteraction(usedObject2);

                    // Stops after the first qualifying changer, so at most one scene change starts
                    // per execution.
                    break;
                }
            }

            // Continues right away when not waiting. It also continues when no changer qualified:
            // no finish callback was registered in that case, so nothing else would ever call
            // NodeFinished for this node.
            if (!wait || !executed)
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails() => usedObject.ToString() + (wait ? " (wait)" : "");
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }

    /// <summary>
    /// Clear Game Object Savers schematic node.
    /// </summary>
    [EditorHelp("Clear Game Object Savers", "Remove stored data from 'Game Object Saver' components.")]
    [NodeInfo("Game/Scene")]
    public class ClearGameObjectSaversNode : BaseSchematicNode
    {
        [EditorHelp("All Scenes", "Removes the data from all scenes.")]
        public bool all = false;

        [EditorHelp("Scene Name", "Define the name of the scene that will be used.")]
        [EditorSeparator]
        [EditorCondition("all", false)]
        [EditorEndCondition]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

        /// <summary>
        /// Both branches call ClearScene with the same two flags. Only the scene name argument
        /// differs between all scenes and a single named scene.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (all)
            {
                Maki.Game.Scene.ClearScene("", true, false);
            }
            else
            {
                Maki.Game.Scene.ClearScene(name.GetValue(schematic), true, false);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails() => all ? "All scenes" : name.ToString();
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.gameNodeColor;
    }
}
