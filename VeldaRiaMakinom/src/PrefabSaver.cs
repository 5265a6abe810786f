using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A prefab saver: spawned instances of the prefab are saved when changing scenes or saving the
	/// game, and spawned again with their saved values when the scene is loaded.
	/// </summary>
	public class PrefabSaver : BaseIndexData
	{
		[EditorHelp("Name", "The name of this prefab saver.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Prefab", "Select the prefab that will be saved.\nSpawned instances of this prefab (e.g. using a 'Spawn Prefab' node with 'Add Prefab Saver' enabled) will be saved.", "")]
		[EditorSeparator]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		[EditorFoldout("Save Settings", "Define what will be saved of the spawned game objects.", "")]
		[EditorEndFoldout]
		public GameObjectSaveSettings saveSettings = new GameObjectSaveSettings();

		/// <summary>
		/// The GUID of the asset holding this prefab saver, found on first use.
		/// </summary>
		private string guid = null;

		public PrefabSaver()
		{

		}

		public override string EditorName
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// The GUID of the prefab saver asset holding this prefab saver, used to find the prefab saver
		/// of saved data. Empty if the prefab saver isn't part of the loaded project.
		/// </summary>
		public string GUID
		{
			get
			{
				if(string.IsNullOrEmpty(this.guid) && Maki.Data != null)
				{
					foreach(PrefabSaverAsset asset in Maki.Data.GetAssets<PrefabSaverAsset>())
					{
						if(asset != null && object.ReferenceEquals(asset.Settings, this))
						{
							this.guid = asset.GUID;
							break;
						}
					}
				}
				return this.guid != null ? this.guid : "";
			}
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}
