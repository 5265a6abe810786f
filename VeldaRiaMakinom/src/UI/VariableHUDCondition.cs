using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Check variable conditions.
    /// </summary>
    [EditorSettingInfo("Variable", "Check variable conditions.")]
    public class VariableHUDCondition : BaseHUDCondition
    {
        /// <summary>
        /// Settings with all variables and values.
        /// </summary>
        public VariableCondition<GameObjectSelection> variableCondition = new VariableCondition<GameObjectSelection>();

        /// <summary>
        /// Returns the name of this HUD condition setting.
        /// </summary>
        /// <returns>A string with the name of this HUD condition setting.</returns>
        public override string ToString()
        {
            return "Variable";
        }

        /// <summary>
        /// Checks variables.
        /// </summary>
        /// <param name="call">The data call with information of the call origin.</param>
        /// <returns>True if the variable conditions are valid.</returns>
        public override bool Check(DataCall call)
        {
            return variableCondition.CheckVariables(call);
        }

        /// <summary>
        /// Registers a notify to be called when any of the required values change.
        /// </summary>
        /// <param name="call">Data call additional information.</param>
        /// <param name="notify">Notify with any changes.</param>
        /// <param name="unregisterHandlers">The variable handlers used to register the notify (null if none was used before, returns variable handlers to be used in the future).</param>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
        {
            // Without any variable conditions, nothing is registered and unregisterHandlers stays
            // as it was.
            if (variableCondition.Has == true)
            {
                // Pooled temporary list; it goes back to the pool below whether or not handlers
                // were found.
                List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();
                variableCondition.GetUsedHandlers(ref handlers, call);
                if (handlers.Count > 0)
                {
                    if (unregisterHandlers == null)
                    {
                        // Created lazily so callers that never register keep a null list and have
                        // nothing to unregister.
                        unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
                    }
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        // Skipping known handlers keeps the notify from being added twice when
                        // several conditions share a handler, so a single Unregister pass removes
                        // it fully.
                        if (unregisterHandlers.Contains(handlers[i]) == false)
                        {
                            handlers[i].Changed += notify;
                            unregisterHandlers.Add(handlers[i]);
                        }
                    }
                }
                // Only the temporary list is returned; the handlers stay referenced by
                // unregisterHandlers.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
        }
    }
}
