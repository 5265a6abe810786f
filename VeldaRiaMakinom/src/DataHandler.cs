using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Holds a loaded project: the settings of the project asset's data and its data assets.
	/// The project data is one DataObject (in its XML form in the project asset):
	/// - 'version' (string): the project's version.
	/// - one data object per settings class, named by the class (e.g. 'GameSettings',
	///   'UISystemSettings', 'HUDsSettings'), read with the settings' SetData; a missing one keeps
	///   the defaults.
	/// - 'assets' (array of data objects): the data assets (schematics, global machines, input keys,
	///   UI boxes, HUDs, ...), each with 'type' (the asset class), 'guid', 'name' and 'settings'
	///   (the data the asset's settings are created from). References to them (AssetSource,
	///   AssetSelection) keep the GUID and find them through FindAsset.
	/// Engine assets (prefabs, audio clips, sprites, ...) are the objects registered on the project
	/// asset, found by name or by their index in the XML's asset elements.
	/// </summary>
	public class DataHandler
	{
		/// <summary>
		/// The key of the project version in the project data.
		/// </summary>
		public const string VersionKey = "version";

		/// <summary>
		/// The key of the data assets in the project data.
		/// </summary>
		public const string AssetsKey = "assets";

		private static List<MakinomDataExtension> extensions;

		private MakinomProjectAsset projectAsset;

		private bool dataLoaded = false;

		private DataObject projectData;

		private Dictionary<Type, BaseData> settings = new Dictionary<Type, BaseData>();

		private List<MakinomAsset> assets = new List<MakinomAsset>();

		private Dictionary<string, MakinomAsset> assetsByGUID = new Dictionary<string, MakinomAsset>();

		private DataHandler(MakinomProjectAsset projectAsset)
		{
			this.projectAsset = projectAsset;
		}

		/// <summary>
		/// Creates the data handler for a project asset; LoadData loads its data.
		/// </summary>
		/// <param name="project">The project asset, null for a project with default settings.</param>
		public static DataHandler Initialize(MakinomProjectAsset project)
		{
			return new DataHandler(project);
		}

		/// <summary>
		/// The data extensions (every class deriving from MakinomDataExtension), created once and
		/// sorted by their sorting.
		/// </summary>
		public static List<MakinomDataExtension> Extensions
		{
			get
			{
				if(extensions == null)
				{
					List<MakinomDataExtension> found = ReflectionTypeHandler.FindAndCreateAll<MakinomDataExtension>();
					found.Sort(new MakinomDataExtension.Sorter());
					for(int i = 0; i < found.Count; i++)
					{
						found[i].CreateInstance();
					}
					extensions = found;
				}
				return extensions;
			}
		}

		/// <summary>
		/// The loaded project asset.
		/// </summary>
		public MakinomProjectAsset ProjectAsset
		{
			get { return this.projectAsset; }
		}

		/// <summary>
		/// True once LoadData went through.
		/// </summary>
		public bool DataLoaded
		{
			get { return this.dataLoaded; }
		}


		/*
		============================================================================
		Load
		============================================================================
		*/
		/// <summary>
		/// Loads the project data: creates the data assets, then the settings.
		/// </summary>
		public void LoadData()
		{
			this.dataLoaded = false;
			this.settings.Clear();
			this.assets.Clear();
			this.assetsByGUID.Clear();
			this.projectData = this.projectAsset != null ? this.projectAsset.GetData() : null;

			// the assets first, so that settings referring to them find them
			this.CreateAssets();

			// the UI system first, other settings create their UI parts through it
			this.GetSettings<UISystemSettings>();
			this.GetSettings<EditorSettings>();
			this.GetSettings<BackupSettings>();
			this.GetSettings<GameSettings>();
			this.GetSettings<PluginsSettings>();
			this.GetSettings<GameStatesSettings>();
			this.GetSettings<LanguagesSettings>();
			this.GetSettings<InputKeysSettings>();
			this.GetSettings<GameControlsSettings>();
			this.GetSettings<MusicClipsSettings>();
			this.GetSettings<GlobalMachinesSettings>();
			this.GetSettings<PrefabSaversSettings>();
			this.GetSettings<SceneConnectionsSettings>();
			this.GetSettings<UILayersSettings>();
			this.GetSettings<UILayoutsSettings>();
			this.GetSettings<UIBoxesSettings>();
			this.GetSettings<SaveGameSettings>();
			this.GetSettings<UISettings>();
			this.GetSettings<TextCodeSettings>();
			this.GetSettings<HUDsSettings>();

			if(this.GetSettings<GameSettings>().performance.autoDataInit)
			{
				for(int i = 0; i < this.assets.Count; i++)
				{
					this.assets[i].LoadSettings();
				}
			}
			this.dataLoaded = true;
		}

		/// <summary>
		/// Creates the data assets listed in the project data.
		/// </summary>
		private void CreateAssets()
		{
			DataObject[] assetData = this.projectData != null ? this.projectData.GetFileArray(DataHandler.AssetsKey) : null;
			if(assetData == null)
			{
				return;
			}
			Dictionary<Type, int> count = new Dictionary<Type, int>();
			for(int i = 0; i < assetData.Length; i++)
			{
				if(assetData[i] == null)
				{
					continue;
				}
				string typeName = "";
				string guid = "";
				string name = "";
				assetData[i].Get("type", ref typeName);
				assetData[i].Get("guid", ref guid);
				assetData[i].Get("name", ref name);

				Type type = ReflectionTypeHandler.Instance.GetType(typeName, typeof(MakinomAsset));
				if(type == null || type.IsAbstract)
				{
					Debug.LogWarning("Project asset " + i + " ('" + name + "'): unknown asset type '" + typeName + "'.");
					continue;
				}
				int index = 0;
				count.TryGetValue(type, out index);
				count[type] = index + 1;

				MakinomAsset asset = (MakinomAsset)ScriptableObject.CreateInstance(type);
				asset.name = name;
				asset.SetAssetData(guid, index, assetData[i].GetFile("settings"));
				this.assets.Add(asset);

				if(!string.IsNullOrEmpty(guid))
				{
					if(this.assetsByGUID.ContainsKey(guid))
					{
						Debug.LogWarning("Project asset '" + name + "': the GUID '" + guid + "' is already used by '" +
							this.assetsByGUID[guid].name + "'.");
					}
					else
					{
						this.assetsByGUID.Add(guid, asset);
					}
				}
			}
		}


		/*
		============================================================================
		Settings
		============================================================================
		*/
		/// <summary>
		/// The project's settings of the class, created and loaded from the project data (the data
		/// object named by the class) on first use.
		/// </summary>
		/// <typeparam name="T">The settings class.</typeparam>
		public T GetSettings<T>() where T : BaseData, new()
		{
			BaseData value;
			if(!this.settings.TryGetValue(typeof(T), out value))
			{
				T created = new T();
				// Kept before loading, so data that asks for these settings gets them.
				this.settings[typeof(T)] = created;
				DataObject data = this.projectData != null ? this.projectData.GetFile(typeof(T).Name) : null;
				if(data != null)
				{
					created.SetData(data);
				}
				value = created;
			}
			return (T)value;
		}


		/*
		============================================================================
		Assets
		============================================================================
		*/
		/// <summary>
		/// Finds a data asset with text codes by its GUID.
		/// </summary>
		/// <returns>The asset, or null if none is found.</returns>
		public IMakinomGenericAsset FindAsset(string guid)
		{
			return this.FindAsset<MakinomAsset>(guid) as IMakinomGenericAsset;
		}

		/// <summary>
		/// Finds a data asset of the type by its GUID.
		/// </summary>
		/// <returns>The asset, or null if none is found.</returns>
		public T FindAsset<T>(string guid) where T : UnityEngine.Object
		{
			MakinomAsset asset;
			if(guid != null && this.assetsByGUID.TryGetValue(guid, out asset))
			{
				return asset as T;
			}
			return null;
		}

		/// <summary>
		/// The project's data assets of the type, in the order of the project data.
		/// </summary>
		public List<T> GetAssets<T>() where T : MakinomAsset
		{
			List<T> list = new List<T>();
			for(int i = 0; i < this.assets.Count; i++)
			{
				T asset = this.assets[i] as T;
				if(asset != null)
				{
					list.Add(asset);
				}
			}
			return list;
		}

		/// <summary>
		/// Finds an engine asset of the type by its name among the objects registered on the
		/// project asset.
		/// </summary>
		/// <returns>The asset, or null if none is found.</returns>
		public T FindEngineAsset<T>(string name) where T : UnityEngine.Object
		{
			return this.projectAsset != null ? this.projectAsset.FindEngineAsset<T>(name) : null;
		}
	}
}
