/*
 * Base for the HUD drivers: Tick is called repeatedly and turns several flags plus the subclass's
 * IsVisible into Open and Close calls. isOpen remembers the last state, so Open and Close fire
 * once per change, while TickVisible or TickInvisible run on every Tick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public abstract class HUDInstance
    {
        /// <summary>
        /// Handed to the subclasses' variable condition checks; each instance has its own.
        /// </summary>
        protected DataCall call = new DataCall();

        protected bool isRegistered = false;
        protected bool isCalled = false;
        protected bool isOpen = false;
        
        protected HUDSetting settings;

        protected abstract bool IsVisible();

        /// <summary>
        /// Public per-instance switch, checked first in Tick; setting it to false closes the HUD on
        /// the next Tick.
        /// </summary>
        public bool visible = true;

        public virtual bool IsCalled
        {
            get
            {
                return isCalled;
            }
            // Turning off the call closes an open HUD at once rather than waiting for the next
            // Tick, and clears isOpen, so the next called Tick opens it again.
            set
            {
                if (isCalled != value)
                {
                    isCalled = value;
                    if (!isCalled && isOpen)
                    {
                        isOpen = false;
                        Close();
                    }
                }
            }
        }

        public virtual IUIBase GetCursorOver()
        {
            return null;
        }

        public virtual void Register() { }

        public virtual void Unregister() { }

        public virtual bool IsUser(object check) { return false; }

        public virtual void ChangeUsers(object user, ListChangeType changeType) { }

        public virtual void ChangeUsers(List<object> list, ListChangeType changeType) { }

        protected virtual void CheckCursorOver() { }

        public virtual void Tick()
        {
            // IsVisible comes last and runs only when the flags pass. Side effects a subclass puts
            // in it, such as InteractionHUDInstance updating its user, happen only then.
            if (visible && isCalled && settings.Toggle && !settings.Blocked && IsVisible())
            {
                CheckCursorOver();

                if (!isOpen)
                {
                    isOpen = true;
                    Open();
                }

                TickVisible();
            }
            else
            {
                // TickInvisible runs before Close, while isOpen still reads true.
                TickInvisible();

                if (isOpen)
                {
                    isOpen = false;
                    Close();
                }
            }
        }

        protected virtual void TickVisible() { }
        protected virtual void TickInvisible() { }

        protected abstract void Open();
        protected abstract void Close();

        public abstract IUIBase GetHUD();
        /// <summary>
        /// Default for single-HUD drivers: a one-item list, or an empty one when GetHUD gives null.
        /// </summary>
        public virtual List<IUIBase> GetHUDs()
        {
            var huds = new List<IUIBase>();
            var hud = GetHUD();
            if (hud != null)
            {
                huds.Add(hud);
            }

            return huds;
        }
    }
}
