/*
 * Holds typed settings for a HUD component and passes them through Unity serialization as a data
 * file. Before serializing, the settings are written into serialize_setting; after deserializing,
 * they are read back and the field is cleared.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    public abstract class HUDContentComponent<T> : SerializedHUDContentComponent, ISerializationCallbackReceiver where T : IBaseData, new()
    {
        [NonSerialized]
        public T settings = new T();

        public override IBaseData SerializedSettings
        {
            get
            {
                return settings;
            }
        }

        [SerializeField]
        [HideInInspector]
        protected ComponentDataFile serialize_setting;

        public virtual void OnBeforeSerialize()
        {
            serialize_setting = settings.GetData().GetComponentDataFile("settings");
        }

        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                settings.SetData(serialize_setting.ToDataObject());
                // Nulling the file after loading leaves the settings object as the only live copy
                // until the next serialization.
                serialize_setting = null;
            }
        }
    }
}
