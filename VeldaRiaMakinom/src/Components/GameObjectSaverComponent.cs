using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Saves a game object of a scene (e.g. its position and object variables) with the game and when
	/// changing scenes; the saved values are set again when the scene is loaded.
	/// The game object is identified by its scene GUID.
	/// </summary>
	[AddComponentMenu("Makinom/Save Games/Game Object Saver")]
	public class GameObjectSaverComponent : MonoBehaviour, ISerializationCallbackReceiver
	{
		#region Settings
		[System.Serializable]
		public class Settings : BaseData
		{
			[EditorHelp("Scene GUID", "The GUID identifying this game object in the scene's saved data.\nMust be unique within the scene. If empty, the game object's path in the scene hierarchy is used.", "")]
			[EditorWidth(true)]
			public string sceneGUID = "";

			[EditorFoldout("Save Settings", "Define what will be saved of the game object.", "")]
			[EditorEndFoldout]
			public GameObjectSaveSettings saveSettings = new GameObjectSaveSettings();
		}
		#endregion

		#region Serialize
		[SerializeField, HideInInspector] private ComponentDataFile serialize_setting = null;
		#endregion

		#region Public Members
		[System.NonSerialized]
		public Settings settings = new Settings();
		#endregion

		private static List<GameObjectSaverComponent> registered = new List<GameObjectSaverComponent>();

		/// <summary>
		/// The registered game object savers of the loaded scenes.
		/// </summary>
		public static List<GameObjectSaverComponent> Registered
		{
			get { return registered; }
		}

		/// <summary>
		/// The GUID identifying the game object in the scene's saved data: the defined scene GUID, or
		/// the game object's hierarchy path if none is defined.
		/// </summary>
		public string SceneGUID
		{
			get
			{
				if(string.IsNullOrEmpty(this.settings.sceneGUID))
				{
					string path = this.gameObject.name;
					Transform parent = this.transform.parent;
					while(parent != null)
					{
						path = parent.name + "/" + path;
						parent = parent.parent;
					}
					return path;
				}
				return this.settings.sceneGUID;
			}
		}

		/// <summary>
		/// Registers the saver and sets the values saved for this game object in the scene's data.
		/// </summary>
		protected virtual void Awake()
		{
			if(!registered.Contains(this))
			{
				registered.Add(this);
			}
			if(Maki.Instantiated && Maki.Game != null)
			{
				DataObject data = Maki.Game.Scene.GetGameObjectSaverData(this.gameObject.scene.name, this.SceneGUID);
				if(data != null)
				{
					this.settings.saveSettings.LoadGame(this.gameObject, data);
				}
			}
		}

		/// <summary>
		/// Stores the game object's saved values.
		/// </summary>
		public DataObject SaveGame()
		{
			return this.settings.saveSettings.SaveGame(this.gameObject);
		}

		/// <summary>
		/// When the scene is changed, the game object's data is stored in its scene's data.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if(registered.Remove(this) &&
				Maki.Instantiated && Maki.Control != null && Maki.Control.ChangingScene &&
				SceneSaveOption.None != Maki.SaveGameSettings.saveGameObjectSavers)
			{
				Maki.Game.Scene.SetGameObjectSaverData(this.gameObject.scene.name, this.SceneGUID, this.SaveGame());
			}
		}

		#region Serializable
		public virtual void OnBeforeSerialize()
		{
			serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				serialize_setting = null;
			}
		}
		#endregion
	}
}
