using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Sets a HUD's content from the parent content provider using selected data.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Selected Data (Content Provider)")]
    public class HUDSelectedDataContentProviderComponent : HUDContentProviderComponent, ISerializationCallbackReceiver
    {
        /// <summary>
        /// The settings for this component.
        /// </summary>
        [NonSerialized] public Settings settings = new Settings();
        /// <summary>
        /// Unity only stores this field; the live values sit in the non-serialized settings object
        /// and are copied in and out by the serialization callbacks below.
        /// </summary>
        [SerializeField, HideInInspector] ComponentDataFile serialize_setting;

        //HELPERS
        protected bool isRegistered = false;

        /// <summary>
        /// Called when the component is enabled or reset.
        /// </summary>
        protected virtual void Reset()
        {
            //Try to automatically set the parent content provider if it's just the parent
            if (transform.parent != null) { settings.contentProvider = transform.parent.GetComponentInParent<HUDContentProviderComponent>(); }
        }

        /// <summary>
        /// Called when this component is started.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Registration must come before the first update so that later parent changes are not
            // missed; with no parent provider set, nothing is registered and only this initial
            // update runs.
            Register();
            UpdateObject();
        }
        /// <summary>
        /// Called when this component is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unregistering removes the handler from the parent's event, so a destroyed component
            // is not called back by a parent that outlives it.
            Unregister();
        }

        /// <summary>
        /// Updates the HUD. 
        /// </summary>
        public virtual void UpdateObject()
        {
            // The parent's input ID is only used when requested and a parent exists; otherwise
            // this falls back to the component's own input ID settings.
            var inputID = settings.useParentInputID && settings.contentProvider != null ? settings.contentProvider.InputID : settings.inputID.GetInputID();
            // Without a parent provider this component's own game object becomes the user of the
            // data call, so the selected data is resolved relative to it.
            this.Init(settings.selectedData.GetSelectedDataSingle(new DataCall(settings.contentProvider != null ? settings.contentProvider.User : gameObject, inputID)), inputID);
        }

        /// <summary>
        /// The root HUD. 
        /// Usually the equal to the parent HUD, but could also be a deeper parent if this is used in a hierarchy.
        /// </summary>
        public override IHUD RootHUD { get { return settings.contentProvider != null ? settings.contentProvider.RootHUD : null; } }

        /// <summary>
        /// Registers this component.
        /// </summary>
        public virtual void Register()
        {
            if (!isRegistered)
            {
                // isRegistered stays false when no parent is set, so a later Register call can
                // still subscribe once a parent has been assigned.
                if (settings.contentProvider != null)
                {
                    settings.contentProvider.Changed += UpdateObject;
                    isRegistered = true;
                }
            }
        }
        /// <summary>
        /// Unregisters this component.
        /// </summary>
        public virtual void Unregister()
        {
            if (isRegistered)
            {
                if (settings.contentProvider != null)
                {
                    settings.contentProvider.Changed -= UpdateObject;
                }
                // The flag is cleared even if the parent became null, so the component can
                // register again later; a handler left on a parent that was swapped out cannot be
                // removed from here.
                isRegistered = false;
            }
        }

        #region Proxy settings serialization
        /// <summary>
        /// Called before serialization to Unity.
        /// </summary>
        public virtual void OnBeforeSerialize()
        {
            // The settings are written into the data file with a name key; OnAfterDeserialize
            // reads them back.
            serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
        }

        /// <summary>
        /// Called after serialization from Unity.
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                settings.SetData(serialize_setting.ToDataObject());
                // Clearing the file after loading keeps the settings object as the only source of
                // truth until the next serialization.
                serialize_setting = null;
            }
        }
        #endregion

        /// <summary>
        /// The settings for this HUD selected data provider content provider.
        /// </summary>
        public class Settings : BaseData
        {
            //VARIABLES
            [EditorHelp("Parent Content Provider", "Select the 'HUD Content Provider' component that handles this HUD component.\nE.g. using the 'User' game object will use the parent content provider's user.\nLeave empty if no parent content provider is used.")]
            [EditorInfo(allowSceneObjects = true)]
            public HUDContentProviderComponent contentProvider;
            [EditorSeparator, EditorTitleLabel("HUD User")]
            public SelectedData<GameObjectSelection> selectedData = new SelectedData<GameObjectSelection>();
            [EditorSeparator, EditorHelp("Use Parent Input ID", "Use the input ID of the parent content provider (if available)."), EditorTitleLabel("Input ID")]
            public bool useParentInputID = false;
            public InputID inputID = new InputID();
        }
    }
}
