using System;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A component with a typed settings object, saved as a component data file in
	/// serialize_setting instead of by Unity's serializer.
	/// </summary>
	/// <typeparam name="T">The settings class.</typeparam>
	public abstract class SerializedBehaviour<T> : MonoBehaviour, ISerializationCallbackReceiver where T : IBaseData, new()
	{
		[NonSerialized]
		public T settings = new T();

		[SerializeField]
		[HideInInspector]
		protected ComponentDataFile serialize_setting;

		public virtual void OnBeforeSerialize()
		{
			serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				// Cleared after loading; OnBeforeSerialize writes it again from the live settings.
				serialize_setting = null;
			}
		}
	}
}
