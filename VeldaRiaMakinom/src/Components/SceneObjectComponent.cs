using System;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Gives a game object a scene object: its name, description, icon, portraits and custom text
	/// codes are the content of the game object (e.g. in tooltips, HUDs and dialogues). The scene
	/// object can be changed while playing and reset to the one set up on the component.
	/// </summary>
	[AddComponentMenu("Makinom/Scene Object")]
	public class SceneObjectComponent : MonoBehaviour, IContent, IHUDUpdate, ICustomTextCodes, ISerializationCallbackReceiver
	{
		[NonSerialized]
		public SceneObjectComponent.Settings settings = new SceneObjectComponent.Settings();

		/// <summary>
		/// The settings of the scene object component.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("Scene Object", "Select the scene object of this game object.")]
			public AssetSelection<SceneObjectAsset> sceneObject = new AssetSelection<SceneObjectAsset>();

			public Settings()
			{
			}
		}

		// Serialized settings for ISerializationCallbackReceiver
		[SerializeField, HideInInspector]
		private ComponentDataFile serialize_setting;

		/// <summary>
		/// The scene object loaded while playing (e.g. by the 'Change Scene Object' node), it
		/// replaces the scene object of the settings.
		/// </summary>
		protected SceneObject loadedSceneObject = null;

		protected bool isLoaded = false;

		protected Notify updateHUDHandler;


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


		#region Scene object

		/// <summary>
		/// Adds the object variables of the scene object (or its type) to the game object.
		/// </summary>
		protected virtual void Start()
		{
			this.AddObjectVariables();
		}

		/// <summary>
		/// The used scene object: the loaded one, else the one of the settings (null without one).
		/// </summary>
		public virtual SceneObject SceneObject
		{
			get
			{
				if(this.isLoaded)
				{
					return this.loadedSceneObject;
				}
				return this.settings.sceneObject.StoredAsset != null ? this.settings.sceneObject.StoredAsset.Settings : null;
			}
		}

		/// <summary>
		/// True if the component is enabled and has a scene object.
		/// </summary>
		public virtual bool SceneObjectActive
		{
			get { return this.isActiveAndEnabled && this.SceneObject != null; }
		}

		/// <summary>
		/// True if the scene object doesn't cause tooltips.
		/// </summary>
		public virtual bool NoTooltip
		{
			get
			{
				SceneObject sceneObject = this.SceneObject;
				return sceneObject != null && sceneObject.noTooltip;
			}
		}

		/// <summary>
		/// Uses a scene object instead of the one set up on the component (null removes the scene
		/// object), and updates the HUDs showing the game object.
		/// </summary>
		/// <param name="sceneObject">The scene object.</param>
		public virtual void LoadSceneObject(SceneObject sceneObject)
		{
			this.loadedSceneObject = sceneObject;
			this.isLoaded = true;
			this.AddObjectVariables();
			this.FireUpdateHUD();
		}

		/// <summary>
		/// Uses the scene object set up on the component again, and updates the HUDs showing the
		/// game object.
		/// </summary>
		public virtual void ResetSceneObject()
		{
			this.loadedSceneObject = null;
			this.isLoaded = false;
			this.FireUpdateHUD();
		}

		/// <summary>
		/// Adds an 'Object Variables' component with the initial variables of the scene object,
		/// or of its type when the scene object doesn't use its own object variables.
		/// </summary>
		protected virtual void AddObjectVariables()
		{
			SceneObject sceneObject = this.SceneObject;
			if(sceneObject != null)
			{
				if(sceneObject.ownObjectVariables)
				{
					if(sceneObject.useObjectVariables && sceneObject.objectVariables != null)
					{
						sceneObject.objectVariables.AddComponent(this.gameObject);
					}
				}
				else
				{
					SceneObjectType type = sceneObject.TypeData;
					if(type != null && type.useObjectVariables && type.objectVariables != null)
					{
						type.objectVariables.AddComponent(this.gameObject);
					}
				}
			}
		}

		/// <summary>
		/// The variables used by the scene object's text codes: the game object's object variables
		/// when the scene object (or its type) uses them, otherwise the global variables.
		/// </summary>
		public virtual VariableHandler GetUsedHandler()
		{
			SceneObject sceneObject = this.SceneObject;
			if(sceneObject != null &&
				(sceneObject.useObjectVariableTextCodes ||
					(sceneObject.TypeData != null && sceneObject.TypeData.useObjectVariableTextCodes)))
			{
				VariableHandler handler = ObjectVariablesComponent.GetInChildren(this.gameObject);
				if(handler != null)
				{
					return handler;
				}
			}
			return Maki.Game.Variables;
		}

		/// <summary>
		/// The portrait of a portrait type: the scene object's own, else its type's.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? sceneObject.GetPortrait(portraitType) : null;
		}

		/// <summary>
		/// Replaces the custom text codes of the scene object, then those of its type.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="handler">The variables used by the text codes.</param>
		public virtual void ReplaceCustomTextCodes(ref string text, VariableHandler handler)
		{
			SceneObject sceneObject = this.SceneObject;
			if(sceneObject != null)
			{
				sceneObject.ReplaceCustomTextCodes(ref text, handler);
				if(sceneObject.TypeData != null)
				{
					sceneObject.TypeData.ReplaceCustomTextCodes(ref text, handler);
				}
			}
		}

		/// <summary>
		/// Replaces the custom text codes and then the variables in a text of the scene object.
		/// </summary>
		protected virtual string ReplaceText(string text)
		{
			if(text == null)
			{
				return "";
			}
			VariableHandler handler = this.GetUsedHandler();
			this.ReplaceCustomTextCodes(ref text, handler);
			return TextHelper.ReplaceVariables(text, handler);
		}

		#endregion


		#region IContent

		public virtual int ID
		{
			get
			{
				SceneObject sceneObject = this.SceneObject;
				return sceneObject != null ? sceneObject.ID : -1;
			}
		}

		public virtual string GetName()
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? this.ReplaceText(sceneObject.GetName()) : "";
		}

		public virtual string GetShortName()
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? this.ReplaceText(sceneObject.GetShortName()) : "";
		}

		public virtual string GetDescription()
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? this.ReplaceText(sceneObject.GetDescription()) : "";
		}

		public virtual Sprite GetIconSprite()
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? sceneObject.GetIconSprite() : null;
		}

		public virtual Texture GetIconTexture()
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? sceneObject.GetIconTexture() : null;
		}

		public virtual string GetIconTextCode()
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? sceneObject.GetIconTextCode() : "";
		}

		public virtual string GetCustomContent(string contentKey)
		{
			SceneObject sceneObject = this.SceneObject;
			return sceneObject != null ? this.ReplaceText(sceneObject.GetCustomContent(contentKey)) : "";
		}

		#endregion


		#region IHUDUpdate

		/// <summary>
		/// Raised when the scene object changes, so HUDs showing the game object update.
		/// </summary>
		public virtual event Notify UpdateHUD
		{
			add { this.updateHUDHandler += value; }
			remove { this.updateHUDHandler -= value; }
		}

		protected virtual void FireUpdateHUD()
		{
			if(this.updateHUDHandler != null)
			{
				this.updateHUDHandler();
			}
		}

		#endregion
	}
}
