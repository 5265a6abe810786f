/*
 * Keeps a single shared handler for game object pools and for pools of reusable lists. Game object
 * pools are keyed by prefab. SceneLoaded forgets the previous pools and registers a RuntimePool
 * for each PoolAsset. Get hands out a pooled object for a registered prefab, or instantiates one
 * otherwise. The four list pools are created from the game's performance settings when the handler
 * is constructed. ReturnToListPool routes a list back to the pool for its element type.
 */
namespace VeldaRia.Makinom
{
	using Schematics;
	using System.Collections.Generic;
	using UnityEngine;

    public class PoolingHandler
    {
		/// <summary>
		/// Double-checked locking. The constructor stores itself in instance, so the result of new
		/// is not needed here.
		/// </summary>
		public static PoolingHandler Instance
		{
			get
			{
			    if (instance == null)
			    {
			        lock( instanceLock )
			        {
			            if (instance == null)
						{
							new PoolingHandler();
			            }
			        }
			    }
			    return instance;
			}
		}
		private static object instanceLock = new object();

		private PoolingHandler()
		{
			// A second construction is rejected with an error log; only the first handler is kept
			// and initialised.
			if( instance != null )
				Debug.LogError( "You can't create two instances of PoolingHandler!" );
			else
			{
				instance = this;
				Init();
			}
		}
		private static PoolingHandler instance;

		/// <summary>
		/// Each list pool is created only while its field is null, so calling Init again keeps the
		/// existing pools.
		/// </summary>
		public void Init()
		{
			if( variableHandlerLists == null )
				variableHandlerLists = Maki.GameSettings.performance.variableHandlerLists.CreatePool<VariableHandler>();
			if( selectedDataHandlerLists == null )
				selectedDataHandlerLists = Maki.GameSettings.performance.selectedDataHandlerLists.CreatePool<SelectedDataHandler>();
			if (gameObjectLists == null)
				gameObjectLists = Maki.GameSettings.performance.gameObjectLists.CreatePool<GameObject>();
			if( objectLists == null )
				objectLists = Maki.GameSettings.performance.objectLists.CreatePool<object>();
		}

		public void Clear( bool destroy )
		{
			// Outside play mode, pools are neither destroyed nor cleared.
			if( Application.isPlaying )
			{
				// With destroy false, pooled objects are only forgotten, not destroyed;
				// SceneLoaded takes this path.
				if( destroy )
				{
					foreach (System.Collections.Generic.KeyValuePair<GameObject, RuntimePool> pool in pools)
						pool.Value.Destroy();
				}
				pools.Clear();
			}
		}

		public void SceneLoaded()
		{
			Clear( false );
			// The project's pools are created again for the new scene.
			foreach( PoolAsset poolAsset in Maki.Data.GetAssets<PoolAsset>() )
				Register( poolAsset );
		}

		public void Register( PoolAsset poolAsset )
		{
			if( poolAsset != null )
			{
				GameObject prefab = poolAsset.Settings.prefab;
				// A null prefab gets no pool. For a prefab that already has one, the earlier asset
				// keeps it and later assets are ignored.
				if( prefab != null && !pools.ContainsKey( prefab ) )
				{
					pools.Add( prefab, new RuntimePool( poolAsset ) );
				}
			}
		}

		public GameObject Get( GameObject prefab, Vector3 position, Vector3 rotation )
		{
			// An unregistered prefab is instantiated directly, so the result is untracked and
			// IsPooled(prefab, gameObject) is false for it.
			if( pools.TryGetValue( prefab, out RuntimePool pool ) )
				return pool.Get( position, rotation );
			return prefab.Instantiate( position, rotation );
		}
		public GameObject Get( GameObject prefab )
		{
			// Spawns at the prefab's own transform position and Euler angles.
			return Get( prefab, prefab.transform.position, prefab.transform.eulerAngles );
		}

		public bool IsPooled( GameObject prefab )
		{
			return pools.ContainsKey( prefab );
		}
		public bool IsPooled( GameObject prefab, GameObject gameObject )
		{
			return pools.TryGetValue( prefab, out RuntimePool pool ) && pool.Contains( gameObject );
		}

		/// <summary>
		/// Type checks are exact. A list of any other element type matches none of the branches and
		/// is not stored.
		/// </summary>
		public void ReturnToListPool( object data )
		{
			if( data is List<VariableHandler> )
				variableHandlerLists.Add( (List<VariableHandler>)data );
			else if( data is List<SelectedDataHandler> )
				selectedDataHandlerLists.Add( (List<SelectedDataHandler>)data );
			else if( data is List<GameObject> )
				gameObjectLists.Add( (List<GameObject>)data );
			else if( data is List<object> )
				objectLists.Add( (List<object>)data );
		}

		public ListPool<VariableHandler> VariableHandlerLists => variableHandlerLists;
		public ListPool<SelectedDataHandler> SelectedDataHandlerLists => selectedDataHandlerLists;
		public ListPool<GameObject> GameObjectLists => gameObjectLists;
		public ListPool<object> ObjectLists => objectLists;

		private ListPool<VariableHandler> variableHandlerLists;
		private ListPool<SelectedDataHandler> selectedDataHandlerLists;
		private ListPool<GameObject> gameObjectLists;
		private ListPool<object> objectLists;
		private Dictionary<GameObject, RuntimePool> pools = new Dictionary<GameObject, RuntimePool>();
    }
}
