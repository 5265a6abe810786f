using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Displays the time accept has been held down (both input key and click accept).
    /// </summary>
    [EditorSettingInfo("Accept Hold Time", "Displays the time accept has been held down (both input key and click accept).")]
    public class AcceptHoldTimeHUDValueBarSettings : BaseHUDValueBarType, IHUDValueBarSettings
    {
        /// <summary>
        /// True to let HUD navigation automatically update this value bar in regular intervals.
        /// </summary>
        public override bool IsUpdate
        {
            get
            {
                // Marked for timed updates because the hold time also changes between change
                // events.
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
            // A negative hold time means accept isn't held; the bar isn't updated then.
            if(Maki.Control.HoldAcceptTime >= 0.0f)
            {
                // Value and displayed value are the same, running from 0 up to the max hold time.
                valueBar.UpdateContent(call, Maki.Control.HoldAcceptTime, Maki.Control.HoldAcceptTime, 0, Maki.Control.HoldAcceptTimeMax);
                return true;
            }
            return false;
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
            if (Maki.Control.HoldAcceptTime >= 0.0f)
            {
                value = Maki.Control.HoldAcceptTime; displayedValue = Maki.Control.HoldAcceptTime; minValue = 0; maxValue = Maki.Control.HoldAcceptTimeMax;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registers a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            // Subscribed to the control's event rather than variables; handlers is left untouched.
            Maki.Control.HoldAcceptTimeChanged += notify;
        }

        /// <summary>
        /// Unregisters a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            Maki.Control.HoldAcceptTimeChanged -= notify;
        }
    }
}
