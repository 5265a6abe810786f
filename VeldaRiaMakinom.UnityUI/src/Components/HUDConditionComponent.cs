/*
 * Shows or hides its own game object according to HUD conditions evaluated against the data call
 * of a HUD content provider. Start wires three provider events: Changed reruns Check, while
 * UserChangeBefore and UserChangeAfter drop and rebuild the variable change registrations around a
 * user swap. Because the before event fires while the provider still holds the old DataCall,
 * Unregister removes exactly what Register added for the previous user. Registration state and the
 * list of handlers to remove persist between those calls and are released on destroy.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    /*
     * HUD Condition component
    */
    /// <summary>
    /// HUD Condition component
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Condition")]
    public class HUDConditionComponent : SerializedBehaviour<HUDConditionComponent.Settings>
    {
        #region Functions
        /// <summary>
        /// Picks the nearest provider on this object or one of its parents when the component is
        /// added or reset in the editor.
        /// </summary>
        protected virtual void Reset()
        {
            settings.contentProvider = GetComponentInParent<HUDContentProviderComponent>();
        }

        protected virtual void Start()
        {
            // Without a provider there is no data call to evaluate, so the component turns itself
            // off instead of running.
            if (settings.contentProvider != null)
            {
                settings.contentProvider.UserChangeBefore += Unregister;
                settings.contentProvider.UserChangeAfter += Register;
                settings.contentProvider.Changed += Check;

                // The first registration and check run here because the provider may already hold
                // a user before this component subscribes.
                Register();
                Check();
            }
            else
                enabled = false;
        }

        protected virtual void OnDestroy()
        {
            if (settings.contentProvider != null)
            {
                settings.contentProvider.UserChangeBefore -= Unregister;
                settings.contentProvider.UserChangeAfter -= Register;
                settings.contentProvider.Changed -= Check;
            }

            // Called even without a provider; it does nothing then, because Register never set
            // isRegistered.
            Unregister();
        }

        /// <summary>
        /// Check condition (if available)
        /// </summary>
        public virtual void Check()
        {
            // The subscriptions stay in place when the object is deactivated, so a later Changed
            // or variable change can show it again.
            if (settings.conditions.Has)
                gameObject.SetActive(settings.conditions.Check(settings.contentProvider.DataCall));
        }

        /// <summary>
        /// Register variable notify
        /// </summary>
        public virtual void Register()
        {
            if (!isRegistered)
            {
                if (settings.conditions.Has)
                {
                    // The conditions fill unregisterHandlers with whatever they subscribed to, so
                    // that Unregister can later remove the same set.
                    settings.conditions.Register(settings.contentProvider.DataCall, Check, ref unregisterHandlers);
                    isRegistered = true;
                }
            }
        }

        /// <summary>
        /// Unregister variable notify
        /// </summary>
        public virtual void Unregister()
        {
            if (isRegistered)
            {
                settings.conditions.Unregister(settings.contentProvider.DataCall, Check, unregisterHandlers);
                if (unregisterHandlers != null)
                {
                    // The handler list goes back to the shared pool, and the field is cleared so
                    // the list is not used after it has been handed back.
                    Maki.Pooling.VariableHandlerLists.Add(unregisterHandlers);
                    unregisterHandlers = null;
                }

                isRegistered = false;
            }
        }
        #endregion

        #region Properties
        protected bool isRegistered = false;
        protected List<VariableHandler> unregisterHandlers = null;
        #endregion

        #region Serialize Class
        [System.Serializable]
        public class Settings : BaseData
        {
            #region Content Provider
            [EditorInfo(allowSceneObjects = true), EditorHelp("Content Provider", "Select the 'HUD Content Provider' component that handles this HUD component.")]
            public HUDContentProviderComponent contentProvider;
            #endregion

            #region Data
            [EditorSeparator]
            public HUDConditionSettings conditions = new HUDConditionSettings();
            #endregion
        }
        #endregion
    }
}
