using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's prefab savers. Spawned instances of their prefabs get a prefab saver
	/// component, so their data is kept when changing scenes and saved with the game.
	/// </summary>
	public class PrefabSaversSettings : BaseData
	{
		/// <summary>
		/// The project's prefab saver assets, taken from the loaded project on first use.
		/// </summary>
		protected List<PrefabSaverAsset> prefabSavers;

		/// <summary>
		/// The prefab saver of each prefab, filled by Init.
		/// </summary>
		protected Dictionary<GameObject, PrefabSaver> prefabLookup;

		public PrefabSaversSettings()
		{
		}

		protected List<PrefabSaverAsset> PrefabSavers
		{
			get
			{
				if(prefabSavers == null)
				{
					prefabSavers = Maki.Data != null ? Maki.Data.GetAssets<PrefabSaverAsset>() : new List<PrefabSaverAsset>();
				}
				return prefabSavers;
			}
		}

		/// <summary>
		/// Finds the prefab of each prefab saver; the first prefab saver of a prefab is used.
		/// </summary>
		public void Init()
		{
			prefabLookup = new Dictionary<GameObject, PrefabSaver>();
			for(int i = 0; i < PrefabSavers.Count; i++)
			{
				PrefabSaver saver = PrefabSavers[i] != null ? PrefabSavers[i].Settings : null;
				if(saver != null)
				{
					GameObject prefab = saver.prefab.StoredAsset;
					if(prefab != null && !prefabLookup.ContainsKey(prefab))
					{
						prefabLookup.Add(prefab, saver);
					}
				}
			}
		}

		/// <summary>
		/// The prefab saver with the asset GUID, or null if none has it.
		/// </summary>
		public PrefabSaver Get(string guid)
		{
			for(int i = 0; i < PrefabSavers.Count; i++)
			{
				if(PrefabSavers[i] != null && PrefabSavers[i].GUID == guid)
				{
					return PrefabSavers[i].Settings;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds a prefab saver component to a spawned instance of a prefab that has a prefab saver;
		/// instances of other prefabs are left alone.
		/// </summary>
		public void AddPrefabInstance(GameObject prefab, GameObject instance)
		{
			if(prefabLookup == null)
			{
				Init();
			}
			PrefabSaver saver;
			if(prefab != null && instance != null && prefabLookup.TryGetValue(prefab, out saver))
			{
				PrefabSaverComponent component = instance.GetComponent<PrefabSaverComponent>();
				if(component == null)
				{
					component = instance.AddComponent<PrefabSaverComponent>();
				}
				component.PrefabSaver = saver;
			}
		}
	}
}
