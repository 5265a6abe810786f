using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Displays the time an input key has been held down (only for input keys using a hold time).
    /// </summary>
    [EditorSettingInfo("Input Hold Time", "Displays the time an input key has been held down (only for input keys using a hold time).")]
    public class InputHoldTimeHUDValueBarSettings : BaseHUDValueBarType, IHUDValueBarSettings
    {
        /// <summary>
        /// Input key to display the current hold time for.
        /// </summary>
        [EditorHelp("Input Key", "Select the input key that will be used.\nThe input key's current hold time will be used.\nIf the input key isn't held down (or doesn't use hold time), the value bar will remain empty.")]
        public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();

        /// <summary>
        /// True to let HUD navigation automatically update this value bar in regular intervals.
        /// </summary>
        public override bool IsUpdate
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Updates the value bar.
        /// </summary>
        /// <param name="valueBar">The value bar.</param>
        /// <param name="call">Data call additional information.</param>
        /// <returns>True if the value bar was updated, false if not.</returns>
        public override bool Update(IHUDValueBar valueBar, DataCall call)
        {
            if(inputKey.StoredAsset != null)
            {
                InputIDKey holdKey = inputKey.StoredAsset.Settings.GetHeldKey();
                if (holdKey != null)
                {
                    // Uses real time for the value, so the bar fills between HoldTimeout −
                    // inputHoldTime and HoldTimeout; e.g. a hold of 2 s ending at 12 runs from 10
                    // to 12.
                    float time = Time.realtimeSinceStartup;
                    valueBar.UpdateContent(call, time, time, holdKey.HoldTimeout - holdKey.inputHoldTime, holdKey.HoldTimeout);
                    return true;
                }
            }
            // With no held key the bar shows empty (0 of 0 to 1); true is still returned.
            valueBar.UpdateContent(call, 0.0f, 0.0f, 0.0f, 1.0f);
            return true;
        }

        /// <summary>
        /// Gets the current values.
        /// </summary>
        /// <param name="call">The calling data.</param>
        /// <param name="value">The current value.</param>
        /// <param name="displayedValue">The displayed value.</param>
        /// <param name="minValue">The minimum value that can be displayed.</param>
        /// <param name="maxValue">The maximum value that can be displayed.</param>
        /// <returns>Return true, if there is a value for this type, false if no value exists.</returns>
        public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
        {
            if (inputKey.StoredAsset != null)
            {
                InputIDKey holdKey = inputKey.StoredAsset.Settings.GetHeldKey();
                if (holdKey != null)
                {
                    value = Time.realtimeSinceStartup;
                    displayedValue = value;
                    minValue = holdKey.HoldTimeout - holdKey.inputHoldTime;
                    maxValue = holdKey.HoldTimeout;
                    return true;
                }
            }
            value = 0.0f;
            displayedValue = 0.0f;
            minValue = 0.0f;
            maxValue = 1.0f;
            // Always reports a value, so callers never see false for this type.
            return true;
        }

        /// <summary>
        /// Registers a notify to be called when any of the required values change.
        /// <para>This value bar doesn't rely on variables directly but uses the control component instead.</para>
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            /// do nothing since value doesn't directly rely on variables
        }

        /// <summary>
        /// Unregisters a notify to be called when any of the required values change.
        /// <para>This value bar doesn't rely on variables directly but uses the control component instead.</para>
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            /// do nothing since value doesn't directly rely on variables
        }
    }
}
