using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// UI box schematic settings.
    /// </summary>
    public class UIBoxSchematics : BaseData
    {
        /// <summary>
        /// Select a schematic asset that will be started before opening the UI box (i.e. before using 'Open State Change').
        /// </summary>
        [EditorHelp("Before Open Schematic", "Select a schematic asset that will be started before opening the UI box (i.e. before using 'Open State Change').")]
        [EditorLabel("The UI box is available as selected data via the selected key 'ui'.\nThe 'Starting Object' can be an optional schematic context of the UI box (e.g. speaker of a dialogue).\nIf the currently selected input has a schematic context, it'll be available as selected data via the selected key 'action'.")]
        public AssetSource<MakinomSchematicAsset> beforeOpenSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Only use the schematic if the currently selected input has a schematic context available.
        /// </summary>
        [EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
        [EditorIndent]
        [EditorCondition("beforeOpenSchematicAsset.HasAsset", true)]
        public bool beforeOpenContextOnly = false;
        /// <summary>
        /// Wait for the schematic to finish before actually opening the UI box ('Open State Change').
        /// If disabled, the schematic will play while the UI box opens.
        /// </summary>
        [EditorHelp("Wait", "Wait for the schematic to finish before actually opening the UI box ('Open State Change').\nIf disabled, the schematic will play while the UI box opens.")]
        [EditorIndent]
        [EditorEndCondition]
        public bool beforeOpenWait = false;

        /// <summary>
        /// Select a schematic asset that will be started after opening the UI box (i.e. 'Open State Change' finished).
        /// </summary>
        [EditorHelp("After Open Schematic", "Select a schematic asset that will be started after opening the UI box (i.e. 'Open State Change' finished).")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> afterOpenSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Only use the schematic if the currently selected input has a schematic context available.
        /// </summary>
        [EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
        [EditorIndent]
        [EditorCondition("afterOpenSchematicAsset.HasAsset", true)]
        public bool afterOpenContextOnly = false;
        /// <summary>
        /// Wait for the schematic to finish before actually determining the UI box as open (allowing controls).
        /// If disabled, the schematic will play while the UI box can be controlled.
        /// </summary>
        [EditorHelp("Wait", "Wait for the schematic to finish before actually determining the UI box as open (allowing controls).\nIf disabled, the schematic will play while the UI box can be controlled.")]
        [EditorIndent]
        [EditorEndCondition]
        public bool afterOpenWait = false;

        /// <summary>
        /// Select a schematic asset that will be started before closing the UI box (i.e. before using 'Close State Change').
        /// </summary>
        [EditorHelp("Before Close Schematic", "Select a schematic asset that will be started before closing the UI box (i.e. before using 'Close State Change').")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> beforeCloseSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Only use the schematic if the currently selected input has a schematic context available.
        /// </summary>
        [EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
        [EditorIndent]
        [EditorCondition("beforeCloseSchematicAsset.HasAsset", true)]
        public bool beforeCloseContextOnly = false;
        /// <summary>
        /// Wait for the schematic to finish before actually closing the UI box ('Close State Change').
        /// If disabled, the schematic will play while the UI box closes.
        /// </summary>
        [EditorHelp("Wait", "Wait for the schematic to finish before actually closing the UI box ('Close State Change').\nIf disabled, the schematic will play while the UI box closes.")]
        [EditorIndent]
        [EditorEndCondition]
        public bool beforeCloseWait = false;

        /// <summary>
        /// Select a schematic asset that will be started after closing the UI box (i.e. 'Close State Change' finished).
        /// </summary>
        [EditorHelp("After Close Schematic", "Select a schematic asset that will be started after closing the UI box (i.e. 'Close State Change' finished).")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> afterCloseSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Only use the schematic if the currently selected input has a schematic context available.
        /// </summary>
        [EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
        [EditorIndent]
        [EditorCondition("afterCloseSchematicAsset.HasAsset", true)]
        public bool afterCloseContextOnly = false;
        /// <summary>
        /// Wait for the schematic to finish before actually determining the UI box as closed.
        /// If disabled, the schematic will play while the UI box reports as closed (e.g. continuing the schematic that displayed a dialogue).
        /// Please note that the UI box could already be reused while the schematic is playing when not waiting.
        /// </summary>
        [EditorHelp("Wait", "Wait for the schematic to finish before actually determining the UI box as closed.\nIf disabled, the schematic will play while the UI box reports as closed (e.g. continuing the schematic that displayed a dialogue).\nPlease note that the UI box could already be reused while the schematic is playing when not waiting.")]
        [EditorIndent]
        [EditorEndCondition]
        public bool afterCloseWait = false;

        /// <summary>
        /// Select a schematic asset that will be started when the UI box is focused.
        /// </summary>
        [EditorHelp("Focus Gained Schematic", "Select a schematic asset that will be started when the UI box is focused.")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> focusGainedSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Only use the schematic if the currently selected input has a schematic context available.
        /// </summary>
        [EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
        [EditorIndent]
        [EditorCondition("focusGainedSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool focusGainedContextOnly = false;

        /// <summary>
        /// Select a schematic asset that will be started when the UI box is unfocused.
        /// </summary>
        [EditorHelp("Focus Lost Schematic", "Select a schematic asset that will be started when the UI box is unfocused.")]
        [EditorSeparator]
        public AssetSource<MakinomSchematicAsset> focusLostSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        /// <summary>
        /// Only use the schematic if the currently selected input has a schematic context available.
        /// </summary>
        [EditorHelp("Input Contex Only", "Only use the schematic if the currently selected input has a schematic context available.")]
        [EditorIndent]
        [EditorCondition("focusLostSchematicAsset.HasAsset", true)]
        [EditorEndCondition]
        public bool focusLostContextOnly = false;

        /// <summary>
        /// Detailed input schematics of the UI box.
        /// </summary>
        [EditorSeparator]
        public UIBoxInputSchematics inputs = new UIBoxInputSchematics();
        /// <summary>
        /// The schematics of selected inputs.
        /// </summary>
        [EditorArray("Add Input Schematic", "Add a schematic that can be started using an input key.\nOnly used when the UI box is focused and controlable.", "", "Remove", "Remove this input key schematic.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Input Schematic", "Define the input key and schematic that will be used.", "" })]
        public UIBoxInputKeySchematic[] inputSchematic = new UIBoxInputKeySchematic[0];

        /// <summary>
        /// Constructs a new UIBoxSchematics.
        /// </summary>
        public UIBoxSchematics() { }

        /// <summary>
        /// Wait on before open schematic.
        /// </summary>
        public virtual bool WaitBeforeOpen
        {
            // The getter alone never starts anything; it only tells the caller whether a notify
            // passed to BeforeOpen will actually be used, so both conditions here must match the
            // ones BeforeOpen applies.
            get
            {
                // Waiting needs an asset as well as the flag, because with no asset StartSchematic
                // returns false and the notify would never be called.
                return beforeOpenSchematicAsset.StoredAsset != null && beforeOpenWait;
            }
        }

        /// <summary>
        /// Wait on after open schematic.
        /// </summary>
        public virtual bool WaitAfterOpen
        {
            get
            {
                // Same rule as WaitBeforeOpen: a set wait flag with no stored asset reports false,
                // so the caller does not block on a schematic that will never run.
                return afterOpenSchematicAsset.StoredAsset != null && afterOpenWait;
            }
        }

        /// <summary>
        /// Wait on before close schematic.
        /// </summary>
        public virtual bool WaitBeforeClose
        {
            get
            {
                // Both the asset and the wait flag are needed; the flag by itself would leave the
                // close waiting on a notify that never arrives.
                return beforeCloseSchematicAsset.StoredAsset != null && beforeCloseWait;
            }
        }

        /// <summary>
        /// Wait on after close schematic.
        /// </summary>
        public virtual bool WaitAfterClose
        {
            get
            {
                // When this is false the box reports closed at once and may be reused while the
                // after-close schematic is still running.
                return afterCloseSchematicAsset.StoredAsset != null && afterCloseWait;
            }
        }

        /// <summary>
        /// Starts a schematic asset with a specific data context using the UI box's selected input schematic context (selected data using the key 'action').
        /// Starts are only performed if context only is true and there is a valid context or it is false (to ensure schematics are only started when meant to).
        /// </summary>
        /// <param name="asset">The schematic asset that will be started.</param>
        /// <param name="box">The UI box used as data context for the schematic.</param>
        /// <param name="contextOnly">Determines if the schematic is meant ot be used with a schematic context (set to false if always started, even with no schematic context).</param>
        /// <returns>True if the schematic was started.</returns>
        public static bool StartSchematic(MakinomSchematicAsset asset, IUIBox box, bool contextOnly)
        {
            // Check if the schematic should be used and is set up.
            if (asset != null)
            {
                // Get the selected input schematic context data.
                var context = box.GetSelectedInputSchematicContext();
                // Start if context check is successful.
                if (!contextOnly || context != null)
                {
                    // Create selected UI box data.
                    var selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI, box);
                    // Add schematic context if available.
                    if (context != null)
                    {
                        // 'action' is only added when a context exists, so a schematic started
                        // with context only disabled must handle a missing 'action' key.
                        selectedData.Change(SelectedDataHelper.Action, context, ListChangeType.Set);
                    }
                    // Start the schematic without end action.
                    Schematic.Play(asset, box, null, null, box.SchematicContext, true, true, null, selectedData, null);
                    // Schematic was played.
                    return true;
                }
            }
            // Not used.
            return false;
        }

        /// <summary>
        /// Starts a schematic asset with a specific data context using the UI box's selected input schematic context (selected data using the key 'action') and using an optional action when finished.
        /// Starts are only performed if context only is true and there is a valid context or it is false (to ensure schematics are only started when meant to).
        /// </summary>
        /// <param name="asset">The schematic asset that will be started.</param>
        /// <param name="box">The UI box used as data context for the schematic.</param>
        /// <param name="contextOnly">Determines if the schematic is meant ot be used with a schematic context (set to false if always started, even with no schematic context).</param>
        /// <param name="notify">An optional notify object as schematic end action.</param>
        /// <returns>True if the schematic was started.</returns>
        public static bool StartSchematic(MakinomSchematicAsset asset, IUIBox box, bool contextOnly, Notify notify)
        {
            // Check if the schematic should be used and is set up.
            if (asset != null)
            {
                // Get the selected input schematic context data.
                var context = box.GetSelectedInputSchematicContext();
                // Start if context check is successful.
                if (!contextOnly || context != null)
                {
                    // Create selected UI box data.
                    var selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI, box);
                    // Add schematic context if available.
                    if (context != null)
                    {
                        // The notify is handed to the schematic as its end action; a caller that
                        // waits must check the return value, since on false the notify is never
                        // called.
                        selectedData.Change(SelectedDataHelper.Action, context, ListChangeType.Set);
                    }
                    // Start the schematic, non-blocking.
                    Schematic.Play(asset, box, null, null, box.SchematicContext, true, true, null, selectedData, notify);
                    // Schematic was played.
                    return true;
                }
            }
            // Not used.
            return false;
        }

        /// <summary>
        /// Checks if any input schematic can be started, will only trigger one and return true.
        /// </summary>
        /// <param name="box">The ui box that is checked and used for the started schematic.</param>
        /// <returns>True if an input schematic was started.</returns>
        public virtual bool CheckInput(IUIBox box)
        {
            // Array order is priority order: the first entry whose key is pressed and whose
            // schematic starts wins, and later entries are not checked this frame.
            for (var i = 0; i < inputSchematic.Length; i++)
            {
                // The button is read silently so no sound plays for a press that starts nothing;
                // the && short-circuits, so StartSchematic only runs for a pressed key.
                if (inputSchematic[i].key.GetButtonSilent() && StartSchematic(inputSchematic[i].schematicAsset.StoredAsset, box, inputSchematic[i].contextOnly))
                {
                    // The key's clip is played here, only after the schematic really started.
                    inputSchematic[i].key.PlayClip(box);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Use this function to start the schematic played before the UI box is opened.
        /// </summary>
        /// <param name="box">The UI box that is checked and used for the started schematic.</param>
        /// <param name="notify">An optional notify object as schematic end action.</param>
        /// <returns>True if the schematic was started.</returns>
        public virtual bool BeforeOpen(IUIBox box, Notify notify)
        {
            // The notify is passed only when waiting is enabled, so without wait the caller's
            // notify is never called by this schematic.
            return StartSchematic(beforeOpenSchematicAsset.StoredAsset, box, beforeOpenContextOnly, beforeOpenWait ? notify : null);
        }

        /// <summary>
        /// Use this function to start the schematic played after the UI box was opened.
        /// </summary>
        /// <param name="box">The UI box that is checked and used for the started schematic.</param>
        /// <param name="notify">An optional notify object as schematic end action.</param>
        /// <returns>True if the schematic was started.</returns>
        public virtual bool AfterOpen(IUIBox box, Notify notify)
        {
            // Without afterOpenWait the notify is dropped and the box can be controlled while the
            // schematic runs.
            return StartSchematic(afterOpenSchematicAsset.StoredAsset, box, afterOpenContextOnly, afterOpenWait ? notify : null);
        }

        /// <summary>
        /// Use this function to start the schematic played before the UI box was closed.
        /// </summary>
        /// <param name="box">The UI box that is checked and used for the started schematic.</param>
        /// <param name="notify">An optional notify object as schematic end action.</param>
        /// <returns>True if the schematic was started.</returns>
        public virtual bool BeforeClose(IUIBox box, Notify notify)
        {
            // The notify is used only when beforeCloseWait is set; otherwise the close proceeds
            // alongside the schematic.
            return StartSchematic(beforeCloseSchematicAsset.StoredAsset, box, beforeCloseContextOnly, beforeCloseWait ? notify : null);
        }

        /// <summary>
        /// Use this function to start the schematic played after the UI box was closed.
        /// </summary>
        /// <param name="box">The UI box that is checked and used for the started schematic.</param>
        /// <param name="notify">An optional notify object as schematic end action.</param>
        /// <returns>True if the schematic was started.</returns>
        public virtual bool AfterClose(IUIBox box, Notify notify)
        {
            // Without afterCloseWait the notify is dropped, so the caller must not wait for it
            // when WaitAfterClose is false.
            return StartSchematic(afterCloseSchematicAsset.StoredAsset, box, afterCloseContextOnly, afterCloseWait ? notify : null);
        }

        /// <summary>
        /// Use this function to start the schematic played when focused.
        /// </summary>
        /// <param name="box">The UI box that is checked and used for the started schematic.</param>
        /// <returns>True if the schematic was started.</returns>
        public virtual bool FocusGained(IUIBox box)
        {
            // Focus schematics never take a notify, so nothing can wait for them to finish.
            return StartSchematic(focusGainedSchematicAsset.StoredAsset, box, focusGainedContextOnly);
        }

        /// <summary>
        /// Use this function to start the schematic played when unfocused.
        /// </summary>
        /// <param name="box">The UI box that is checked and used for the started schematic.</param>
        /// <returns>True if the schematic was started.</returns>
        public virtual bool FocusLost(IUIBox box)
        {
            // Like focus gained, this starts without an end action and returns false when no asset
            // is set or the context check fails.
            return StartSchematic(focusLostSchematicAsset.StoredAsset, box, focusLostContextOnly);
        }
    }
}
