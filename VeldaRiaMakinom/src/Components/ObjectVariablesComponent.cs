using System;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Gives a game object its own variables (object variables) and selected data. The variables
	/// are either local to the component or bound to an object ID, shared by all components using
	/// the same ID and kept by the game (e.g. in save games).
	/// </summary>
	[AddComponentMenu("Makinom/Object Variables")]
	public class ObjectVariablesComponent : MonoBehaviour, ISerializationCallbackReceiver
	{
		[NonSerialized]
		public ObjectVariablesComponent.Settings settings = new ObjectVariablesComponent.Settings();

		/// <summary>
		/// The settings of the object variables.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("Local Variables", "The variables are only used by this component.\nIf disabled, the variables are bound to the object ID and shared by all components using it.")]
			public bool isLocal = true;

			[EditorHelp("Object ID", "The ID the variables are bound to.")]
			[EditorCondition("isLocal", false)]
			[EditorEndCondition]
			public string objectID = "";

			public Settings()
			{
			}
		}

		// Serialized settings for ISerializationCallbackReceiver
		[SerializeField, HideInInspector]
		private ComponentDataFile serialize_setting;

		/// <summary>
		/// The local variables, or the object ID's variables when the game keeps them only while
		/// running.
		/// </summary>
		protected VariableHandler handler = null;

		protected SelectedDataHandler selectedData = null;


		#region Serialization

		public virtual void OnBeforeSerialize()
		{
			this.serialize_setting = this.settings.GetData().GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(this.serialize_setting != null)
			{
				this.settings.SetData(this.serialize_setting.ToDataObject());
				this.serialize_setting = null;
			}
		}

		#endregion


		#region Variables

		/// <summary>
		/// The object variables of the game object.
		/// </summary>
		public virtual VariableHandler Handler
		{
			get
			{
				if(!this.settings.isLocal && Maki.Initialized &&
					SaveOption.RunTimeOnly != Maki.SaveGameSettings.objectVariableOption)
				{
					// The game keeps the variables of the object ID.
					return Maki.Game.GetObjectVariables(this.settings.objectID);
				}
				if(this.handler == null)
				{
					this.handler = new VariableHandler();
				}
				return this.handler;
			}
		}

		/// <summary>
		/// The selected data of the game object.
		/// </summary>
		public virtual SelectedDataHandler SelectedData
		{
			get
			{
				if(this.selectedData == null)
				{
					this.selectedData = new SelectedDataHandler();
				}
				return this.selectedData;
			}
		}

		/// <summary>
		/// Gets the object variables of the first component on the game object or its children.
		/// </summary>
		/// <returns>The variables, or null if there is no component.</returns>
		public static VariableHandler GetInChildren(GameObject gameObject)
		{
			if(gameObject != null)
			{
				ObjectVariablesComponent component = gameObject.GetComponentInChildren<ObjectVariablesComponent>();
				if(component != null)
				{
					return component.Handler;
				}
			}
			return null;
		}

		#endregion
	}
}
