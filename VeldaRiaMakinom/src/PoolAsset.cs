/*
 * Defines pool assets and the runtime pool built from one. PoolSetting holds a pool's name,
 * prefab, start size and whether the pool may grow. RuntimePool creates startSize inactive
 * instances up front and hands out an inactive one on Get. When none is free, it instantiates a
 * new object and keeps it only if growth is allowed.
 */
namespace VeldaRia.Makinom
{
	using Schematics;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

    public class PoolAsset : MakinomGenericAsset<PoolSetting>
    {
        public override string DataName => "Pool";
    }

    public class PoolSetting : BaseIndexData
	{
		[EditorFoldout("Pool Settings", "Set the name and base settings of the game object pool.", "")]
		[EditorHelp("Name", "The name of this game object pool.", "")]
		[EditorWidth( true )]
		public string name = "";
		[EditorHelp("Prefab", "Select the prefab that will be used.\nSchematics that use the same prefab can get objects from the pool.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		[EditorHelp("Start Size", "The size of this prefab's pool.\nThe pooled game objects will be created each time a scene has been loaded.", "")]
		[EditorLimit(0, false)]
		public int startSize = 10;
		[EditorHelp("Can Grow", "The object pool of this prefab can grow when more game objects are needed than there are available.\nIf disabled, new objects will be created without adding them to the pool.", "")]
		[EditorEndFoldout]
		public bool canGrow = true;

		public PoolSetting() { }
		public PoolSetting( string name ) : base( name ) { this.name = name; }

		public override string EditorName
		{
			get => name;
			set => name = value;
		}
	}

	public class RuntimePool
	{
		private PoolAsset asset;
		private List<GameObject> list;

		public RuntimePool( PoolAsset asset )
		{
			this.asset = asset;
			CreatePool();
		}

		public void CreatePool()
		{
			// Capacity is set to startSize even when the prefab is null, which leaves an empty
			// list.
			list = new List<GameObject>( asset.Settings.startSize );
			GameObject prefab = asset.Settings.prefab;
			if( prefab != null )
			{
				for (int i = 0; i < asset.Settings.startSize; i++)
				{
					GameObject gameObject = prefab.Instantiate();
					gameObject.SetActive( false );
					list.Add( gameObject );
				}
			}
		}

		/// <summary>
		/// Scans in list order, removing entries that compare equal to null, and reuses the first
		/// inactive object by positioning and activating it. Rotation is given as Euler angles.
		/// </summary>
		public GameObject Get( Vector3 position, Vector3 rotation )
		{
			for (int i = 0; i < list.Count; i++)
			{
				if( list[ i ] == null )
					list.RemoveAt( i-- );
				else if( !list[ i ].activeInHierarchy )
				{
					list[ i ].transform.SetPositionAndRotation( position, Quaternion.Euler( rotation ) );
					list[ i ].SetActive( true );
					return list[ i ];
				}
			}
			GameObject prefab = asset.Settings.prefab;
			if( prefab != null )
			{
				GameObject gameObject = prefab.Instantiate( position, rotation );
				// With growth off, the new object is returned but not tracked, so Contains reports
				// false for it and Destroy leaves it alone.
				if (asset.Settings.canGrow)
					list.Add( gameObject );
				return gameObject;
			}
			return null;
		}

		/// <summary>
		/// Destroys every tracked non-null object; the list itself is not cleared.
		/// </summary>
		public void Destroy()
		{
			for (int i = 0; i < list.Count; i++)
			{
				if( list[ i ] != null )
					UnityWrapper.Destroy( list[ i ] );
			}
		}

		public bool Contains( GameObject gameObject )
		{
			return list.Contains( gameObject );
		}
	}
}
