/*
 * Provides a HUD user chosen by a game object selection, optionally following a parent content
 * provider. UpdateObject resolves the selection against a DataCall built from the parent's user
 * (or this game object) and an input ID. That ID comes either from the parent or from this
 * component's own setting, and the result is passed to Init. Start subscribes UpdateObject to the
 * parent's Changed event and runs it once; OnDestroy removes the subscription. Settings are not
 * serialized by Unity directly but stored through a data file in the serialization callbacks.
 */
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /*
     * HUD Game Object component
     *
     * Defines HUD content (which object) and input ID.
     * Using variables/templates or input ID from a parent Content Provider.
    */
    /// <summary>
    /// HUD Game Object component
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Game Object (Content Provider)")]
    public class HUDGameObjectContentProviderComponent : HUDContentProviderComponent, ISerializationCallbackReceiver
    {
        #region Settings
        [System.Serializable]
        public class Settings : BaseData
        {
            #region Content Provider
            [EditorInfo(allowSceneObjects = true), EditorHelp("Parent Content Provider", "Select the 'HUD Content Provider' component that handles this HUD component.\nE.g. using the 'User' game object will use the parent content provider's user.\nLeave empty if no parent content provider is used.")]
            public HUDContentProviderComponent contentProvider;
            #endregion

            #region User
            [EditorSeparator, EditorTitleLabel("HUD User")]
            public GameObjectSelection user = new GameObjectSelection();
            #endregion

            #region Input ID
            [EditorSeparator, EditorHelp("Use Parent Input ID", "Use the input ID of the parent content provider (if available)."), EditorTitleLabel("Input ID")]
            public bool useParentInputID = false;
            public InputID inputID = new InputID();
            #endregion
        }
        #endregion

        #region Serialize
        [SerializeField, HideInInspector] private ComponentDataFile serialize_setting = null;
        #endregion

        #region Public Members
        [System.NonSerialized]
        public Settings settings = new Settings();
        #endregion

        #region Functions
        protected virtual void Reset()
        {
            // The search starts at the parent because this component is itself a content provider
            // and would otherwise find itself.
            if (transform.parent != null)
                settings.contentProvider = transform.parent.GetComponentInParent<HUDContentProviderComponent>();
        }

        protected override void Start()
        {
            base.Start();

            // Subscribing before the first update lets later parent changes resolve the user
            // again.
            Register();
            UpdateObject();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Unregister();
        }

        /// <summary>
        /// Update content
        /// </summary>
        public virtual void UpdateObject()
        {
            // The parent's ID is used only when that option is set and a parent exists; otherwise
            // the configured input ID is read.
            var id = settings.useParentInputID && settings.contentProvider != null ? settings.contentProvider.InputID : settings.inputID.GetInputID();
            // Without a parent, this game object is the user of the lookup DataCall, so the
            // selection is resolved relative to it.
            Init(settings.user.GetObject(new DataCall(settings.contentProvider != null ? settings.contentProvider.User : gameObject, id)), id);
        }
        #endregion

        #region Properties
        protected bool isRegistered = false;
        #endregion

        /// <summary>
        /// Forwards to the parent so that nested providers report the same root HUD; without a
        /// parent there is none.
        /// </summary>
        public override IHUD RootHUD => settings.contentProvider != null ? settings.contentProvider.RootHUD : null;

        public virtual void Register()
        {
            if (!isRegistered)
            {
                if (settings.contentProvider != null)
                {
                    settings.contentProvider.Changed += UpdateObject;

                    isRegistered = true;
                }
            }
        }

        public virtual void Unregister()
        {
            if (isRegistered)
            {
                if (settings.contentProvider != null)
                {
                    settings.contentProvider.Changed -= UpdateObject;
                }

                isRegistered = false;
            }
        }

        #region Serializable
        public virtual void OnBeforeSerialize()
        {
            // Settings are written into serialize_setting because the settings field itself is
            // marked NonSerialized.
            serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
        }

        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                // The data file is cleared after loading; OnBeforeSerialize writes it again from
                // settings.
                settings.SetData(serialize_setting.ToDataObject());
                serialize_setting = null;
            }
        }
        #endregion
    }
}
