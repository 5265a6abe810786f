using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Added to a terrain's game object to keep changes of its height map and alpha map (e.g. by
	/// 'Change Terrain Height' or 'Change Terrain Alpha Map' nodes) in the scene data, so they're set
	/// again when the scene is loaded and can be saved with the game (see the save game settings'
	/// terrain changes option).
	/// Since changes of a terrain's data would outlast the game, the original maps of changed terrain
	/// data are kept and set again when a terrain starts (before its stored changes are set) and when
	/// the application quits.
	/// </summary>
	[AddComponentMenu("Makinom/Scenes/Store Terrain Changes")]
	public class StoreTerrainChanges : MonoBehaviour
	{
		[Tooltip("The ID the terrain's changes are stored with, must be unique within the game.\nIf empty, the scene name and the game object's path in the scene hierarchy are used.")]
		public string terrainID = "";

		private static Dictionary<TerrainData, float[,]> originalHeightMaps = new Dictionary<TerrainData, float[,]>();

		private static Dictionary<TerrainData, float[,,]> originalAlphaMaps = new Dictionary<TerrainData, float[,,]>();

		/// <summary>
		/// The ID the terrain's changes are stored with.
		/// </summary>
		public string TerrainID
		{
			get
			{
				if(string.IsNullOrEmpty(this.terrainID))
				{
					string path = this.gameObject.name;
					Transform parent = this.transform.parent;
					while(parent != null)
					{
						path = parent.name + "/" + path;
						parent = parent.parent;
					}
					return this.gameObject.scene.name + ":" + path;
				}
				return this.terrainID;
			}
		}

		/// <summary>
		/// Sets the original maps of the terrain's data, then the stored changes.
		/// </summary>
		protected virtual void Start()
		{
			Terrain terrain = this.GetComponent<Terrain>();
			if(terrain != null && terrain.terrainData != null)
			{
				TerrainData data = terrain.terrainData;
				Restore(data);

				if(Maki.Instantiated && Maki.Game != null)
				{
					TerrainDataChanges changes = Maki.Game.Scene.GetTerrainChanges(this.TerrainID);
					if(changes != null)
					{
						if(changes.HeightMap != null)
						{
							TerrainHeightMapChange(data);
							data.SetHeights(0, 0, changes.HeightMap);
						}
						if(changes.AlphaMap != null &&
							changes.AlphaMap.GetLength(2) == data.alphamapLayers)
						{
							TerrainAlphaMapChange(data);
							data.SetAlphamaps(0, 0, changes.AlphaMap);
						}
					}
				}
			}
		}

		protected virtual void OnApplicationQuit()
		{
			Terrain terrain = this.GetComponent<Terrain>();
			if(terrain != null && terrain.terrainData != null)
			{
				Restore(terrain.terrainData);
			}
		}

		/// <summary>
		/// Stores the terrain data's current height map as the terrain's change.
		/// </summary>
		public void StoreTerrainHeightMap(TerrainData data)
		{
			if(data != null && Maki.Instantiated && Maki.Game != null)
			{
				TerrainDataChanges changes = Maki.Game.Scene.GetTerrainChanges(this.TerrainID);
				if(changes != null)
				{
					changes.HeightMap = data.GetHeights(0, 0, data.heightmapResolution, data.heightmapResolution);
				}
			}
		}

		/// <summary>
		/// Stores the terrain data's current alpha map as the terrain's change.
		/// </summary>
		public void StoreTerrainAlphaMap(TerrainData data)
		{
			if(data != null && Maki.Instantiated && Maki.Game != null)
			{
				TerrainDataChanges changes = Maki.Game.Scene.GetTerrainChanges(this.TerrainID);
				if(changes != null)
				{
					changes.AlphaMap = data.GetAlphamaps(0, 0, data.alphamapWidth, data.alphamapHeight);
				}
			}
		}


		/*
		============================================================================
		Original maps
		============================================================================
		*/
		/// <summary>
		/// Called before a terrain's height map is changed: keeps the original height map of the
		/// terrain data (only the first time).
		/// </summary>
		public static void TerrainHeightMapChange(TerrainData data)
		{
			if(data != null && !originalHeightMaps.ContainsKey(data))
			{
				originalHeightMaps.Add(data, data.GetHeights(0, 0, data.heightmapResolution, data.heightmapResolution));
			}
		}

		/// <summary>
		/// Called before a terrain's alpha map is changed: keeps the original alpha map of the terrain
		/// data (only the first time).
		/// </summary>
		public static void TerrainAlphaMapChange(TerrainData data)
		{
			if(data != null && !originalAlphaMaps.ContainsKey(data))
			{
				originalAlphaMaps.Add(data, data.GetAlphamaps(0, 0, data.alphamapWidth, data.alphamapHeight));
			}
		}

		/// <summary>
		/// Sets the original maps of changed terrain data again.
		/// </summary>
		private static void Restore(TerrainData data)
		{
			float[,] heights;
			if(originalHeightMaps.TryGetValue(data, out heights))
			{
				data.SetHeights(0, 0, heights);
			}
			float[,,] alphas;
			if(originalAlphaMaps.TryGetValue(data, out alphas) &&
				alphas.GetLength(2) == data.alphamapLayers)
			{
				data.SetAlphamaps(0, 0, alphas);
			}
		}
	}
}
