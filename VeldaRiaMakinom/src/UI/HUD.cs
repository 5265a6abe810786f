/*
 * Holds the schematic settings a HUD uses around its life cycle, plus a command that switches a
 * HUD asset's toggle. HUDSchematics can start a schematic before and after both opening and
 * closing. Its Wait properties and the notify it hands on let the caller hold that stage until the
 * schematic ends. Its conditional entries each keep one bool: the initial check fills the array,
 * and later update checks compare against it and start the valid or invalid schematic only when a
 * result flips. Every schematic receives the HUD as selected data under the UI key and, when set,
 * the HUD's user under the Action key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// One condition set with a schematic for each outcome. The caller owns the last result and
    /// passes it by ref, so the same settings can serve many HUDs at once.
    /// </summary>
    public class HUDConditionalSchematic : BaseData
    {
        [EditorHelp("Valid Schematic",
            "Select a schematic asset that will be started when the conditions are valid.\n" +
            "Will also be used when the conditions are valid after opening the HUD.")]
        [EditorLabel(
            "The HUD is available as selected data via the selected key 'ui'.\n" +
            "The HUD's content (user) is available as selected data via the selected key 'action'.")]
        public AssetSource<MakinomSchematicAsset> validSchematicAsset = new AssetSource<MakinomSchematicAsset>();

        /// <summary>
        /// Read by UpdateCheck: when the result turns invalid, the running valid schematic is
        /// stopped before the invalid one starts.
        /// </summary>
        [EditorHelp("Auto Stop", "Automatically stop a running 'Valid Schematic' when the condition is no longer valid.")]
        [EditorIndent]
        public bool validAutoStop = false;

        [EditorHelp("Invalid Schematic",
            "Select a schematic asset that will be started when the conditions are invalid.\n" +
            "Will also be used when the conditions are invalid after opening the HUD.")]
        public AssetSource<MakinomSchematicAsset> invalidSchematicAsset = new AssetSource<MakinomSchematicAsset>();

        /// <summary>
        /// Read by UpdateCheck when the result turns valid: the running invalid schematic is then
        /// stopped before the valid one starts.
        /// </summary>
        [EditorHelp("Auto Stop",
            "Automatically stop a running 'Invalid Schematic' when the condition is no longer valid.")]
        [EditorIndent]
        public bool invalidAutoStop;

        [EditorSeparator]
        public HUDConditionSettings conditions = new HUDConditionSettings();

        /// <summary>
        /// Stores the result without comparing it to the old one and always calls the schematic for
        /// it, so opening the HUD runs the matching schematic. Nothing starts when that slot has no
        /// asset.
        /// </summary>
        public virtual void InitialCheck(IHUD hud, DataCall call, ref bool checkResult)
        {
            checkResult = conditions.Check(call);

            if (checkResult)
            {
                CallValidSchematic(hud);
            }
            else
            {
                CallInvalidSchematic(hud);
            }
        }

        /// <summary>
        /// Acts only on a change. A stored true with a check of true returns at once. A flip to
        /// false stores false, stops the valid schematic if validAutoStop is set, then starts the
        /// invalid one.
        /// </summary>
        public virtual void UpdateCheck(IHUD hud, DataCall call, ref bool checkResult)
        {
            var check = conditions.Check(call);
            if (check == checkResult)
            {
                return;
            }

            checkResult = check;
            if (checkResult)
            {
                if (invalidAutoStop)
                {
                    StopInvalidSchematic(hud);
                }

                CallValidSchematic(hud);
            }
            else
            {
                if (validAutoStop)
                {
                    StopValidSchematic(hud);
                }

                CallInvalidSchematic(hud);
            }
        }

        /// <summary>
        /// Builds fresh selected data for each start: the HUD under the UI key, plus its user set
        /// under the Action key when there is one. Returns whether an asset was there to play, not
        /// whether the schematic finished.
        /// </summary>
        protected virtual bool StartSchematic(MakinomSchematicAsset asset, IHUD hud)
        {
            if (asset != null)
            {
                var uiSelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI, hud);
                if (hud.User != null)
                {
                    uiSelectedData.Change(SelectedDataHelper.Action, hud.User, ListChangeType.Set);
                }

                // Unlike HUDSchematics, this passes the HUD again as the fourth argument and never
                // a Notify.
                Schematic.Play(asset, hud, null, hud, null, true, true, null, uiSelectedData, null);

                return true;
            }

            return false;
        }

        /// <summary>
        /// There is no null check here: when a slot has no asset, null is handed to MachineHandler
        /// as the asset to stop.
        /// </summary>
        protected virtual void StopSchematic(MakinomSchematicAsset asset, IHUD hud)
        {
            MachineHandler.Instance.Stop(asset, hud);
        }

        public virtual bool CallValidSchematic(IHUD hud)
        {
            return StartSchematic(validSchematicAsset.StoredAsset, hud);
        }

        public virtual bool CallInvalidSchematic(IHUD hud)
        {
            return StartSchematic(invalidSchematicAsset.StoredAsset, hud);
        }

        public virtual void StopValidSchematic(IHUD hud)
        {
            StopSchematic(validSchematicAsset.StoredAsset, hud);
        }
        
        public virtual void StopInvalidSchematic(IHUD hud)
        {
            StopSchematic(invalidSchematicAsset.StoredAsset, hud);
        }
    }

    /// <summary>
    /// Per-HUD life cycle schematics: four stage slots, each with a Wait flag, and an array of
    /// conditional schematics checked against the HUD's content.
    /// </summary>
    public class HUDSchematics : BaseData
    {
        [EditorHelp("Before Open Schematic",
            "Select a schematic asset that will be started before opening the HUD " +
            "(i.e. before using 'Open State Change').")]
        [EditorLabel(
            "The HUD is available as selected data via the selected key 'ui'.\n" +
            "The HUD's content (user) is available as selected data via the selected key 'action'.")]
        public AssetSource<MakinomSchematicAsset> beforeOpenSchematicAsset = new AssetSource<MakinomSchematicAsset>();

        [EditorHelp("Wait",
            "Wait for the schematic to finish before actually opening the HUD " +
            "('Open State Change').\n" +
            "If disabled, the schematic will play while the HUD opens.")]
        [EditorIndent]
        [EditorCondition("beforeOpenSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool beforeOpenWait = false;

        [EditorHelp("After Open Schematic",
            "Select a schematic asset that will be started after opening the HUD " +
            "(i.e. 'Open State Change' finished).")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> afterOpenSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        
        [EditorHelp("Wait",
            "Wait for the schematic to finish before actually determining the HUD as open (allowing controls).\n" +
            "If disabled, the schematic will play while the HUD can be controlled.")]
        [EditorIndent]
        [EditorCondition("afterOpenSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool afterOpenWait = false;

        [EditorHelp("Before Close Schematic",
            "Select a schematic asset that will be started before closing the HUD " +
            "(i.e. before using 'Close State Change').")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> beforeCloseSchematicAsset = new AssetSource<MakinomSchematicAsset>();

        [EditorHelp("Wait",
            "Wait for the schematic to finish before actually closing the HUD " +
            "('Close State Change').\n" +
            "If disabled, the schematic will play while the HUD closes.")]
        [EditorIndent]
        [EditorCondition("beforeCloseSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool beforeCloseWait = false;

        [EditorHelp("After Close Schematic",
            "Select a schematic asset that will be started after closing the HUD " +
            "(i.e. 'Close State Change' finished).")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> afterCloseSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        
        [EditorHelp("Wait",
            "Wait for the schematic to finish before actually determining the HUD as closed.\n" +
            "If disabled, the schematic will play while the HUD reports as closed.\n" +
            "Please note that the HUD could already be reused while the schematic is playing when not waiting.")]
        [EditorIndent]
        [EditorCondition("afterCloseSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool afterCloseWait = false;
        
        [EditorArray("Add Conditional Schematic",
             "Add a conditional schematic.\n" +
             "Conditional schematics will be executed when defined conditions (checking the HUD's content/user) are valid or invalid.",
             "", "Remove", "Remove this conditional schematic.", "",
             isCopy = true, isMove = true,
             foldout = true,
             foldoutText = new[]
             {
                 "Conditional Schematic",
                 "Define the conditions the HUD's content/user must meet and the schematics that will be used when the conditions are valid or invalid.",
                 ""
             })]
        public HUDConditionalSchematic[] conditionalSchematic = Array.Empty<HUDConditionalSchematic>();
        
        /// <summary>
        /// True only when the stage has an asset and its Wait flag is on. For example,
        /// beforeOpenWait true with no asset gives false, so the caller should not wait. The
        /// Before/After methods' return value cannot show this, because it is true whenever an
        /// asset exists.
        /// </summary>
        public virtual bool WaitBeforeOpen => beforeOpenSchematicAsset.StoredAsset != null && beforeOpenWait;
        public virtual bool WaitAfterOpen => afterOpenSchematicAsset.StoredAsset != null && afterOpenWait;
        public virtual bool WaitBeforeClose => beforeCloseSchematicAsset.StoredAsset != null && beforeCloseWait;
        public virtual bool WaitAfterClose => afterCloseSchematicAsset.StoredAsset != null && afterCloseWait;

        protected virtual bool StartSchematic(MakinomSchematicAsset asset, IHUD hud)
        {
            if (asset != null)
            {
                var uiSelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI, hud);
                if (hud.User != null)
                {
                    uiSelectedData.Change(SelectedDataHelper.Action, hud.User, ListChangeType.Set);
                }

                Schematic.Play(asset, hud, null, null, null, true, true, null, uiSelectedData, null);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as the overload above but passes notify on to Schematic.Play. With a null notify
        /// the two overloads make the same call.
        /// </summary>
        protected virtual bool StartSchematic(MakinomSchematicAsset asset, IHUD hud, Notify notify)
        {
            if (asset != null)
            {
                var uiSelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI, hud);
                if (hud.User != null)
                {
                    uiSelectedData.Change(SelectedDataHelper.Action, hud.User, ListChangeType.Set);
                }

                Schematic.Play(asset, hud, null, null, null, true, true, null, uiSelectedData, notify);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The notify reaches the schematic only when beforeOpenWait is set; otherwise null is
        /// passed. Returns true whenever an asset was started, whether or not waiting applies.
        /// </summary>
        public virtual bool BeforeOpen(IHUD hud, Notify notify)
        {
            return StartSchematic(beforeOpenSchematicAsset.StoredAsset, hud, beforeOpenWait ? notify : null);
        }

        /// <summary>
        /// Same pattern as BeforeOpen, keyed to the after-open asset and afterOpenWait; the two
        /// close stages below follow it as well.
        /// </summary>
        public virtual bool AfterOpen(IHUD hud, Notify notify)
        {
            return StartSchematic(afterOpenSchematicAsset.StoredAsset, hud, afterOpenWait ? notify : null);
        }

        public virtual bool BeforeClose(IHUD hud, Notify notify)
        {
            return StartSchematic(beforeCloseSchematicAsset.StoredAsset, hud, beforeCloseWait ? notify : null);
        }

        public virtual bool AfterClose(IHUD hud, Notify notify)
        {
            return StartSchematic(afterCloseSchematicAsset.StoredAsset, hud, afterCloseWait ? notify : null);
        }

        public virtual bool HasConditionalSchematics => conditionalSchematic.Length > 0;

        /// <summary>
        /// Replaces the caller's array with a new one sized to conditionalSchematic, one result per
        /// entry in the same order. It fills the array by running each entry's InitialCheck, which
        /// also starts that entry's valid or invalid schematic.
        /// </summary>
        public virtual void ConditionalInitialCheck(IHUD hud, DataCall call, ref bool[] checkResult)
        {
            checkResult = new bool[conditionalSchematic.Length];
            for (int a = 0; a < conditionalSchematic.Length; a++)
            {
                conditionalSchematic[a].InitialCheck(hud, call, ref checkResult[a]);
            }
        }

        /// <summary>
        /// Expects the array from ConditionalInitialCheck. It indexes by entry, so a null array or
        /// one shorter than conditionalSchematic throws, for example after entries are added
        /// without a new initial check.
        /// </summary>
        public virtual void ConditionalUpdateCheck(IHUD hud, DataCall call, ref bool[] checkResult)
        {
            for (int a = 0; a < conditionalSchematic.Length; a++)
            {
                conditionalSchematic[a].UpdateCheck(hud, call, ref checkResult[a]);
            }
        }

        /// <summary>
        /// Each entry's conditions register against the same call and notify and add to the shared
        /// unregisterHandlers list. The list is passed by ref, so a condition may assign it.
        /// </summary>
        public virtual void ConditionalRegister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            for (int a = 0; a < conditionalSchematic.Length; a++)
            {
                conditionalSchematic[a].conditions.Register(call, notify, ref unregisterHandlers);
            }
        }

        /// <summary>
        /// Mirror of ConditionalRegister: pass the same call, the same notify and the list it
        /// filled.
        /// </summary>
        public virtual void ConditionalUnregister(DataCall call, Notify notify, List<VariableHandler> unregisterHandlers)
        {
            for (int a = 0; a < conditionalSchematic.Length; a++)
            {
                conditionalSchematic[a].conditions.Unregister(call, notify, unregisterHandlers);
            }
        }
    }

    /// <summary>
    /// Editor-configured command that changes the Toggle flag on a selected HUD asset's settings.
    /// </summary>
    public class HUDToggle : BaseData
    {
        [EditorHelp("HUD", "Select the HUD that will be toggled.", "")]
        public AssetSelection<HUDAsset> hud = new AssetSelection<HUDAsset>();
        
        [EditorHelp(
            "Toggle",
            "Select how the HUD will be toggled:\n" +
            "- Toggle: The current toggle state will be reversed (i.e. on to off, off to on).\n" +
            "- On: The HUD will be toggled on.\n" +
            "- Off: The HUD will be toggled off.",
            "")]
        public ToggleType type = ToggleType.Toggle;

        public void Use()
        {
            // The selection becomes an AssetSource and then the asset through explicit
            // conversions. When no asset results, Use does nothing.
            var hudAsset = (HUDAsset)(AssetSource<HUDAsset>)hud;
            if (hudAsset != null)
            {
                // Toggle flips the current value, so true becomes false. On and Off set the flag
                // regardless of its current value.
                if (type == ToggleType.Toggle)
                {
                    hudAsset.Settings.Toggle = !hudAsset.Settings.Toggle;
                }
                else if (ToggleType.On == type)
                {
                    hudAsset.Settings.Toggle = true;
                }
                else if (ToggleType.Off == type)
                {
                    hudAsset.Settings.Toggle = false;
                }
            }
        }

        public override string ToString()
        {
            return hud + " " + type;
        }
    }
}
