using System;
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A base for custom data that stores settings for click actions.
    /// Every derived type can store the actual settings that can be serialized.
    /// </summary>
    public abstract class BaseHUDClickAction : BaseTypeData
    {
        /// <summary>
        /// Use the click action, the schematic will be played when used and the HUD is enabled.
        /// </summary>
        /// <param name="origin">The UI object that uses this HUD (e.g. an overlay ui box that is used as user to the HUD element).</param>
        /// <param name="call">The data call of the user.</param>
        /// <returns>Returns true if the click was used by this click action script.</returns>
        public abstract bool Click(IUIBase origin, DataCall call);
    }

    /// <summary>
    /// The HUD's UI Box object available as selected data using the selected key 'ui' will be used as machine object and the player gameobject as starting object.
    /// </summary>
    [EditorSettingInfo("Global Machine", "A global machine is started, using the HUD's user as machine object and the player as starting object.")]
    public class GlobalMachineHUDClickAction : BaseHUDClickAction
    {
        /// <summary>
        /// Select a global machine for this objects using this state machine controller.
        /// </summary>
        [EditorHelp("Global Machine", "Select the global machine that will be called.")]
        public AssetSelection<GlobalMachineAsset> globalMachine = new AssetSelection<GlobalMachineAsset>();

        /// <summary>
        /// Use the click action, the schematic will be played when used and the HUD is enabled.
        /// </summary>
        /// <param name="origin">The UI object that uses this HUD (e.g. an overlay ui box that is used as user to the HUD element).</param>
        /// <param name="call">The data call of the user.</param>
        /// <returns>Returns true if the click was used by this click action script.</returns>
        public override bool Click(IUIBase origin, DataCall call)
        {
            // true is returned even when no machine is set, so an empty click action still counts
            // as used and can consume the click.
            var asset = globalMachine.StoredAsset;
            if (asset != null)
            {
                // The HUD user is the machine object and the player is the starting object.
                asset.Settings.Call(call.User, Maki.Game.Player.GameObject, null);
            }
            return true;
        }
    }

    /// <summary>
    /// The schematic asset will start with the HUD's user as 'Machine Object' (raycast target in world space canvases).
    /// The HUD's UI Box object available as selected data using the selected key 'ui' will be used as the schematic's machine object and the player as starting object.
    /// The HUD's UI Box object is also available as local selected data to the schematic with the 'action' key.
    /// </summary>
    [EditorSettingInfo("Schematic", "A schematic is started, using the HUD's user as machine object and the player as starting object.")]
    public class SchematicHUDClickAction : BaseHUDClickAction
    {
        /// <summary>
        /// Select a schematic that will be started when click action is active.
        /// The user will be available as machine object.
        /// The player will be the starting object.
        /// The HUD's user is also available as local selected data to the schematic with the 'action' key.
        /// </summary>
        [EditorHelp("Schematic Asset", "Select a schematic asset that will be used.\nThe HUD's user is available as 'Machine Object' and the player as starting object.\nThe HUD's user is also available as local selected data using the data key 'action'.")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Type of update function the machine will use.
        /// </summary>
        [EditorHelp("Update Type", "Select in which frame update function the machine will be updated.")]
        public MachineUpdateType updateType = MachineUpdateType.Update;
        /// <summary>
        /// The machine will update if started when the game is paused.
        /// </summary>
        [EditorHelp("In Pause", "The machine will also be upated when the game is paused.")]
        public bool inPause = false;

        /// <summary>
        /// Use the click action, the schematic will be played when used and the HUD is enabled.
        /// </summary>
        /// <param name="origin">The UI object that uses this HUD (e.g. an overlay ui box that is used as user to the HUD element).</param>
        /// <param name="call">The data call of the user.</param>
        /// <returns>Returns true if the click was used by this click action script.</returns>
        public override bool Click(IUIBase origin, DataCall call)
        {
            // As with the other click types, the click is reported as used whether or not an asset
            // is set.
            var asset = schematicAsset.StoredAsset;
            if (asset != null)
            {
                // Start the schematic with the HUD's user as machine object and the player as starting object.
                var schematic = new Schematic(asset);
                // The schematic is also updated in pause, if 'inPause' is true.
                schematic.InPause = inPause;
                // Set the action context key to the UI as data call user.
                schematic.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.Action, call.User);
                // Start the schematic.
                schematic.PlaySchematic(this, null, call.User, Maki.Game.Player.GameObject, false, updateType, call.InputID);
            }
            // The return value does not depend on the schematic being started.
            return true;
        }
    }

    /// <summary>
    /// All tagged machines in the scene will be used or with all disabled all tagged machines attached to the HUD's user will be used.
    /// The HUD's UI Box object available as selected data using the selected key 'ui' will be used as machine object and the player gameobject as starting object.
    /// </summary>
    [EditorSettingInfo("Tagged Machine", "A tagged machine is started, either on the HUD's user or all tagged machines in the scene.")]
    public class TaggedMachineHUDClickAction : BaseHUDClickAction
    {
        /// <summary>
        /// Use all tagged machines in the whole scene.
        /// If disabled, all tagged machines of the HUD's context object are used instead.
        /// </summary>
        [EditorHelp("All Machines", "All available 'Tagged Machine' components in the scene will be used.\nIf disabled, 'Tagged Machine' components on the user will be used.")]
        public bool allTaggedMachines = false;
        /// <summary>
        /// Search all tagged machine components in the HUD's user context object.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of tagged machines that will be used:\n- Single: A single tagged machine attached to the game object.\n- In Children: A single tagged machine attached to the game object or any child object.\n- In Parent: A single tagged machine attached to the game object or any parent object.\n- From Root: A single tagged machine attached to the game object's root or any child object (from the root).\n- All: All tagged machines attached to the game object.\n- All In Children: All tagged machines attached to the game object and child objects.\n- All In Parent: All tagged machines attached to the game object and parent objects.\n- All From Root: All tagged machines attached to the game object's root and child objects (from the root).")]
        [EditorCondition("allTaggedMachines", false)]
        [EditorEndCondition]
        public ComponentScope scope = ComponentScope.AllInChildren;
        /// <summary>
        /// Select if a machine must have at least one or all defined.
        /// </summary>
        [EditorHelp("Needed Tags", "Either all or only one of the tags must match.")]
        public Needed neededTags = Needed.One;
        /// <summary>
        /// Define the tags that will be  used to start tagged machines.
        /// </summary>
        [EditorHelp("Tag", "Define the tag that will be used to start 'Tagged Machine' components.\nIf the tags of the machine match this tag (and its variable conditions are valid), it will be started.")]
        [EditorArray("Add Tag", "Adds a tag that will be used to start 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
        public string[] tag = new string[0];

        /// <summary>
        /// Use the click action, the schematic will be played when used and the HUD is enabled.
        /// </summary>
        /// <param name="origin">The UI object that uses this HUD (e.g. an overlay ui box that is used as user to the HUD element).</param>
        /// <param name="call">The data call of the user.</param>
        /// <returns>Returns true if the click was used by this click action script.</returns>
        public override bool Click(IUIBase origin, DataCall call)
        {
            // Check if all machine in the scene should be used.
            if (allTaggedMachines)
            {
                // Scene search includes only active objects; the enabled check below also skips
                // disabled components.
                var machines = UnityEngine.Object.FindObjectsOfType<Components.TaggedMachineComponent>();
                if (machines != null)
                {
                    for (var j = 0; j < machines.Length; j++)
                    {
                        if (machines[j].isActiveAndEnabled)
                        {
                            // The HUD user is passed as the starting object for each matching
                            // machine.
                            machines[j].StartTag(call.UserGameObject, tag, neededTags, null, null);
                        }
                    }
                }
            }
            // Only use machines in the user.
            else if (call.UserGameObject != null)
            {
                // Check if only one machine should be used.
                if (ComponentHelper.IsSingleScope(scope))
                {
                    // Single scopes return at most one component, so GetSingle is used instead of
                    // GetAll.
                    var machine = ComponentHelper.GetSingle<Components.TaggedMachineComponent>(call.UserGameObject, scope);
                    if (machine != null && machine.isActiveAndEnabled)
                    {
                        machine.StartTag(call.UserGameObject, tag, neededTags, null, null);
                    }
                }
                // Find all machines.
                else
                {
                    // A null result means nothing was found and is skipped; the call is still
                    // reported as used.
                    var machines = ComponentHelper.GetAll<Components.TaggedMachineComponent>(call.UserGameObject, scope);
                    if (machines != null)
                    {
                        for (var j = 0; j < machines.Length; j++)
                        {
                            if (machines[j].isActiveAndEnabled)
                            {
                                machines[j].StartTag(call.UserGameObject, tag, neededTags, null, null);
                            }
                        }
                    }
                }
            }
            // This returns true even when no machine matched or the user has no game object.
            return true;
        }
    }

    /// <summary>
    /// Toggle other HUDs on or off (e.g. help menu, pause menu, ...).
    /// </summary>
    [EditorSettingInfo("Toggle HUDs", "Toggles other HUDs on/off.")]
    public class ToggleHUDClickAction : BaseHUDClickAction
    {
        /// <summary>
        /// Toggle HUDs
        /// </summary>
        [EditorHelp("HUD", "Select the HUD that will be toggled on or off.")]
        [EditorArray("Add HUD", "Adds a HUD that will be toggled.", "", "Remove", "Removes this HUD.", "", removeCheckField = "hud", foldout = true, foldoutText = new string[] { "Toggle HUD", "Define the HUD and toggle state that will be used.", "" })]
        public HUDToggle[] hudToggle = new HUDToggle[0];

        /// <summary>
        /// Use the click action, the schematic will be played when used and the HUD is enabled.
        /// </summary>
        /// <param name="origin">The UI object that uses this HUD (e.g. an overlay ui box that is used as user to the HUD element).</param>
        /// <param name="call">The data call of the user.</param>
        /// <returns>Returns true if the click was used by this click action script.</returns>
        public override bool Click(IUIBase origin, DataCall call)
        {
            // Go through all HUD toggles.
            for (var i = 0; i < hudToggle.Length; i++)
            {
                // Use the HUD toggle.
                hudToggle[i].Use();
            }
            // The HUD was toggled, if possible (as defined by the user).
            return true;
        }
    }
}
