using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Proxy class for serializable HUD sub content provider components. 
    /// This component must have a reference to a parent content provider. 
    /// The setting data will be set by the parent component.
    /// </summary>
    public abstract class SerializedHUDSubContentProviderComponent : HUDSubContentProviderComponent
    {
        /// <summary>
        /// Returns the individually serialized settings of the derived class.
        /// This is used to get and set it's state when the parent prefab is changed.
        /// </summary>
        public abstract IBaseData SerializedSettings { get; }
    }

    /// <summary>
    /// A base content provider that depends on a parent content provider. 
    /// </summary>
    public abstract class HUDSubContentProviderComponent : HUDContentProviderComponent
    {
        /// <summary>
        /// The parent content provider this content provider relies on.
        /// </summary>
        [Tooltip("Select the parent 'HUD Content Provider' component this sub content provider relies on.")]
        public HUDContentProviderComponent contentProvider;

        /// <summary>
        /// Called when the component is enabled or reset.
        /// </summary>
        protected virtual void Reset()
        {
            //Automatically set the parent content provider
            if (transform.parent != null) { contentProvider = transform.parent.GetComponentInParent<HUDContentProviderComponent>(); }
        }
        /// <summary>
        /// Called when this component is started.
        /// </summary>
        protected override void Start()
        {
            // Handlers are hooked up only if a parent is set. UserChangeBefore unregisters and
            // UserChangeAfter registers again, so a derived class is detached while the parent's
            // user is being switched.
            base.Start();

            if (contentProvider != null)
            {
                contentProvider.UserChangeBefore += Unregister;
                contentProvider.UserChangeAfter += Register;
                contentProvider.Changed += UpdateContent;
            }
            // Register and UpdateContent run even without a parent; the base implementations only
            // flip a flag or do nothing, so derived classes must handle a null contentProvider.
            Register();
            UpdateContent();
        }
        /// <summary>
        /// Called when this component is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Detaching here must mirror exactly what Start attached, otherwise the parent keeps
            // references to a destroyed component.
            if (contentProvider != null)
            {
                contentProvider.UserChangeBefore -= Unregister;
                contentProvider.UserChangeAfter -= Register;
                contentProvider.Changed -= UpdateContent;
            }
            Unregister();
        }

        /// <summary>
        /// Marks the content to be updated.
        /// This is done by calling <see cref="UpdateContent"/> at the end of this frame to avoid updating multiple times.
        /// </summary>
        public virtual void MarkUpdateContent()
        {
            // Inactive objects get no Update call, so a flag would never be processed; in that
            // case the update runs at once instead.
            if (gameObject.activeInHierarchy) { markUpdateContent = true; }
            else { UpdateContent(); }
        }
        /// <summary>
        /// Called every frame if active.
        /// </summary>
        protected virtual void Update()
        {
            // Any number of marks within one frame lead to a single UpdateContent in the next
            // Update.
            if (markUpdateContent) { markUpdateContent = false; UpdateContent(); }
        }
        /// <summary>
        /// Updates all content in the HUD.
        /// This could be anything depending on the HUD, such as the amount of inputs in a UI box, the amount of entries in a scroll area or anything else.
        /// </summary>
        public virtual void UpdateContent() { }

        /// <summary>
        /// The root HUD. 
        /// Usually the equal to the parent HUD, but could also be a deeper parent if this is used in a hierarchy.
        /// </summary>
        public override IHUD RootHUD { get { return contentProvider != null ? contentProvider.RootHUD : null; } }

        /// <summary>
        /// Registers this sub content provider.
        /// </summary>
        public virtual void Register()
        {
            // The base class only tracks the flag; derived classes override this to subscribe to
            // their own sources and should keep the same once-only guard.
            if (!isRegistered)
            {
                isRegistered = true;
            }
        }
        /// <summary>
        /// Unregisters this sub content provider.
        /// </summary>
        public virtual void Unregister()
        {
            if (isRegistered)
            {
                isRegistered = false;
            }
        }

        //HELPERS
        protected bool isRegistered = false;
        protected bool markUpdateContent = false;
    }

    /// <summary>
    /// Proxy class for serializable HUD sub content provider components. 
    /// This component must have a reference to a parent content provider. 
    /// The setting data will be set by the parent component.
    /// </summary>
    public abstract class HUDSubContentProviderComponent<T> : SerializedHUDSubContentProviderComponent, ISerializationCallbackReceiver where T : IBaseData, new()
    {
        /// <summary>
        /// The settings for this component.
        /// </summary>
        [NonSerialized] public T settings = new T();
        /// <summary>
        /// Unity serializes only this file; the generic settings object is rebuilt from it after
        /// deserialization.
        /// </summary>
        [SerializeField, HideInInspector] protected ComponentDataFile serialize_setting;

        /// <summary>
        /// Returns the individually serialized settings of the derived class.
        /// This is used to get and set it's state when the parent prefab is changed.
        /// </summary>
        public override IBaseData SerializedSettings { get { return settings; } }

        #region Proxy settings serialization
        /// <summary>
        /// Called before serialization to Unity.
        /// </summary>
        public virtual void OnBeforeSerialize()
        {
            serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
        }

        /// <summary>
        /// Called after serialization from Unity.
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                // T is created with new() at construction, so SetData always has an object to
                // fill.
                settings.SetData(serialize_setting.ToDataObject());
                serialize_setting = null;
            }
        }
        #endregion
    }
}
