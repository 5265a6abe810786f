/*
 * Holds the object a HUD shows (its user) together with an input ID, and exposes both as a
 * DataCall that child HUD parts read. Assigning a new user runs ForceUserUpdate, which notifies
 * UserChangeBefore listeners, swaps the user and rebuilds the DataCall. It then subscribes to the
 * user's HUD update source, so that UpdateHUD fires Changed, notifies UserChangeAfter listeners
 * and fires Changed. Input ID changes update the existing DataCall in place. The three events are
 * stored in private delegates so the class can invoke them itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /*
     * HUD Content Provider component
     *
     * Defines HUD content (which object) and input ID.
    */
    /// <summary>
    /// HUD Content Provider component
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Content Provider")]
    public class HUDContentProviderComponent : UIBehaviour
    {
        #region Functions
        /// <summary>
        /// The UpdateHUD subscription made in ForceUserUpdate is dropped here; only a later
        /// ForceUserUpdate makes it again.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            if (registeredUpdate != null)
            {
                registeredUpdate.UpdateHUD -= FireChanged;
                registeredUpdate = null;
            }
        }

        /// <summary>
        /// Inits the content provider with new content
        /// </summary>
        /// <param name="user">The object (HUD content) for which a HUD is displayed</param>
        /// <param name="inputID">The input ID</param>
        public virtual void Init(object user, int inputID)
        {
            // For the same non-null user, the property is used so that a changed ID updates the
            // DataCall and fires Changed. Otherwise the field is set quietly, because the user
            // change below rebuilds the DataCall with the new ID.
            if (user != null && this.user == user)
                InputID = inputID;
            else
                this.inputID = inputID;
            User = user;

            // When the resulting user is null, the DataCall is rebuilt and Changed is fired here.
            // This also covers the case where the setter saw no change because the user was
            // already null.
            if (this.user == null)
            {
                CreateDataCall();
                FireChanged();
            }
        }

        protected virtual void CreateDataCall()
        {
            // The user's own variable handler is used when it has one; otherwise an empty handler
            // is passed so the DataCall never carries a null handler.
            VariableHandler main = ComponentHelper.ToVariableHandler(user);
            dataCall = new DataCall(user, main != null ? main : new VariableHandler(), null, inputID);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The object (HUD content) for which a HUD is displayed
        /// </summary>
        public virtual object User
        {
            get
            {
                return user;
            }
            set
            {
                if (user != value)
                    ForceUserUpdate(value);
            }
        }

        /// <summary>
        /// Forces an update to the user (HUD content) for which a HUD is displayed
        /// </summary>
        public virtual void ForceUserUpdate(object newUser)
        {
            // The previous user's update source is released first, so its UpdateHUD no longer
            // fires Changed for this provider.
            if (registeredUpdate != null)
            {
                registeredUpdate.UpdateHUD -= FireChanged;
                registeredUpdate = null;
            }

            // Before listeners run while user and DataCall still refer to the old user, which lets
            // them unregister against the old data.
            userChangeBeforeHandler?.Invoke();

            user = newUser;

            CreateDataCall();

            if (user != null)
            {
                // The HUD update source is looked up from the user's root; when none is found,
                // nothing is subscribed.
                registeredUpdate = ComponentHelper.GetHUDUpdate(user, ComponentScopeSingle.FromRoot);
                if (registeredUpdate != null)
                    registeredUpdate.UpdateHUD += FireChanged;
            }

            userChangeAfterHandler?.Invoke();

            FireChanged();

        }

        /// <summary>
        /// The input ID
        /// </summary>
        public virtual int InputID
        {
            get
            {
                return inputID;
            }
            set
            {
                if (inputID != value)
                {
                    inputID = value;

                    // When missing, the DataCall is created here and already picks up the new ID.
                    // Otherwise the existing DataCall is updated in place, so everyone holding it
                    // sees the new ID.
                    if (dataCall == null)
                        CreateDataCall();
                    else
                        dataCall.InputID = inputID;

                    FireChanged();
                }
            }
        }

        /// <summary>
        /// The data call from the last data update
        /// </summary>
        public virtual DataCall DataCall
        {
            get
            {
                // Created on first read, so callers get a DataCall even before Init or a user
                // assignment.
                if (dataCall == null)
                    CreateDataCall();
                return dataCall;
            }
        }

        /// <summary>
        /// The HUD component of the root hierarchie
        /// </summary>
        public virtual IHUD RootHUD => null;
        #endregion

        #region Properties
        protected int inputID = 0;

        protected object user;
        protected DataCall dataCall;
        protected IHUDUpdate registeredUpdate;
        #endregion

        /// <summary>
        /// Returns false only when the root HUD is a HUDComponent that is closed and whose game
        /// object is the one passed in; with no root HUD, or in any other case, it returns true.
        /// </summary>
        public virtual bool CheckRootActivate(GameObject gameObject)
        {
            IHUD hud = RootHUD;
            if (hud is HUDComponent)
            {
                HUDComponent hudComponent = (HUDComponent)hud;
                return hudComponent.State != UIBoxState.Closed || hudComponent.gameObject != gameObject;
            }
            return true;
        }

        #region Event Handler
        /// <summary>
        /// Explicit accessors keep the handlers in private delegate fields, so FireChanged and
        /// ForceUserUpdate can invoke them from inside the class.
        /// </summary>
        public event Notify Changed
        {
            add
            {
                stateChangeHandler = (Notify)System.Delegate.Combine(stateChangeHandler, value);
            }
            remove
            {
                stateChangeHandler = (Notify)System.Delegate.Remove(stateChangeHandler, value);
            }
        }
        public event Notify UserChangeBefore
        {
            add
            {
                userChangeBeforeHandler = (Notify)System.Delegate.Combine(userChangeBeforeHandler, value);
            }
            remove
            {
                userChangeBeforeHandler = (Notify)System.Delegate.Remove(userChangeBeforeHandler, value);
            }
        }
        public event Notify UserChangeAfter
        {
            add
            {
                userChangeAfterHandler = (Notify)System.Delegate.Combine(userChangeAfterHandler, value);
            }
            remove
            {
                userChangeAfterHandler = (Notify)System.Delegate.Remove(userChangeAfterHandler, value);
            }
        }

        public virtual void FireChanged()
        {
            stateChangeHandler?.Invoke();
        }

        private Notify stateChangeHandler = null;
        private Notify userChangeBeforeHandler = null;
        private Notify userChangeAfterHandler = null;
        #endregion
    }
}
