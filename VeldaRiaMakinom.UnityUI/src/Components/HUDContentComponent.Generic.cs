/*
 * Base behaviour for HUD parts that follow a content provider. The provider's user-change-before,
 * user-change-after and changed events are wired to Unregister, Register and UpdateContent. This
 * wiring happens in Awake, or in Start if no provider was set yet. Start then registers and
 * refreshes once, and OnDestroy detaches the handlers and unregisters. Refresh requests made while
 * the object is active wait for the next Update. Subclasses override Register and Unregister to
 * attach extra handlers, keeping the isRegistered guard so that repeated calls do nothing.
 */
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    public abstract class SerializedHUDContentComponent : HUDContentComponent
    {
        /// <summary>
        /// Exposes the settings object in its base IBaseData form, so callers can reach any
        /// component's settings without knowing the concrete settings type.
        /// </summary>
        public abstract IBaseData SerializedSettings { get; }
    }

    public abstract class HUDContentComponent : MonoBehaviour
    {
        [Tooltip("Select the 'HUD Content Provider' component that handles this HUD component.")]
        public HUDContentProviderComponent contentProvider;

        /// <summary>
        /// Set in Awake when no provider is assigned yet, so Start tries the event hookup again
        /// once other setup may have filled the field.
        /// </summary>
        protected bool doStartProviderRegister = false;

        protected bool isRegistered = false;
        protected bool markUpdateContent = false;

        protected virtual void Reset()
        {
            contentProvider = GetComponentInParent<HUDContentProviderComponent>();
        }

        protected virtual void Awake()
        {
            if (contentProvider != null)
            {
                contentProvider.UserChangeBefore += Unregister;
                contentProvider.UserChangeAfter += Register;
                contentProvider.Changed += UpdateContent;
            }
            else
                doStartProviderRegister = true;
        }

        protected virtual void Start()
        {
            if (doStartProviderRegister && contentProvider != null)
            {
                // Clearing the flag before subscribing keeps a second Start call from adding the
                // same handlers twice.
                doStartProviderRegister = false;

                contentProvider.UserChangeBefore += Unregister;
                contentProvider.UserChangeAfter += Register;
                contentProvider.Changed += UpdateContent;
            }

            // Register runs even without a provider; subclasses that need the provider check for
            // it themselves.
            Register();

            UpdateContent();
        }

        public virtual void OnEnable()
        {
            if (isRegistered)
                UpdateContent();
        }

        protected virtual void OnDestroy()
        {
            if (contentProvider != null)
            {
                contentProvider.UserChangeBefore -= Unregister;
                contentProvider.UserChangeAfter -= Register;
                contentProvider.Changed -= UpdateContent;
            }

            Unregister();
        }

        protected virtual void Update()
        {
            if (markUpdateContent)
            {
                markUpdateContent = false;

                UpdateContent();
            }
        }

        public virtual void MarkUpdateContent()
        {
            // While the object is active, or before it is registered, the refresh waits for
            // Update, so several requests in one frame cause a single UpdateContent call; an
            // inactive registered object gets no Update, so it refreshes right away.
            if (gameObject.activeInHierarchy || !isRegistered)
                markUpdateContent = true;
            else
                UpdateContent();
        }

        public virtual void UpdateContent()
        {
        }

        public virtual void Register()
        {
            if (!isRegistered)
            {
                isRegistered = true;
            }
        }

        public virtual void Unregister()
        {
            if (isRegistered)
            {
                isRegistered = false;
            }
        }
    }
}
