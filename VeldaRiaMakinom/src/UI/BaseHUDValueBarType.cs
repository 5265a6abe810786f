using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The base for hud value bar types.
    /// </summary>
    public abstract class BaseHUDValueBarType : BaseTypeData, IHUDValueBarSettings
    {
        /// <summary>
        /// True to let HUD navigation automatically update this value bar in regular intervals.
        /// </summary>
        public virtual bool IsUpdate
        {
            get
            {
                // By default bars only refresh on registered change notifies.
                return false;
            }
        }

        /// <summary>
        /// Updates the value bar.
        /// </summary>
        /// <param name="valueBar">The value bar.</param>
        /// <param name="call">Data call additional information.</param>
        /// <returns>True if the value bar was updated, false if not.</returns>
        public virtual bool Update(IHUDValueBar valueBar, DataCall call)
        {
            // Base types have no value, so callers see that nothing was updated.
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
        public virtual bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
        {
            return false;
        }

        /// <summary>
        /// Registers a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            /// do nothing
        }

        /// <summary>
        /// Unregisters a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">The notify that will be called.</param>
        /// <param name="handlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
        {
            /// do nothing
        }
    }
}
