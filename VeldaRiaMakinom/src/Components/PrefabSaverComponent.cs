using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Added to spawned instances of a prefab saver's prefab. Registered instances are saved with the
	/// game and, when changing scenes, stored in the scene's data to be spawned again when the scene
	/// is loaded.
	/// </summary>
	[AddComponentMenu("")]
	public class PrefabSaverComponent : MonoBehaviour
	{
		private static List<PrefabSaverComponent> registered = new List<PrefabSaverComponent>();

		private PrefabSaver prefabSaver;

		/// <summary>
		/// The registered prefab saver components, i.e. the spawned instances that will be saved.
		/// </summary>
		public static List<PrefabSaverComponent> Registered
		{
			get { return registered; }
		}

		/// <summary>
		/// The prefab saver of this instance. Setting a prefab saver registers the instance for saving.
		/// </summary>
		public PrefabSaver PrefabSaver
		{
			get { return this.prefabSaver; }
			set
			{
				this.prefabSaver = value;
				if(this.prefabSaver != null)
				{
					if(!registered.Contains(this))
					{
						registered.Add(this);
					}
				}
				else
				{
					registered.Remove(this);
				}
			}
		}

		/// <summary>
		/// Stores the instance's saved values as defined by its prefab saver.
		/// </summary>
		public DataObject SaveGame()
		{
			return this.prefabSaver != null ?
				this.prefabSaver.saveSettings.SaveGame(this.gameObject) :
				new DataObject();
		}

		/// <summary>
		/// When the scene is changed, the instance's data is stored in its scene's data, so it will be
		/// spawned again when the scene is loaded. Destroyed for any other reason, it's only removed.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if(registered.Remove(this) && this.prefabSaver != null &&
				Maki.Instantiated && Maki.Control != null && Maki.Control.ChangingScene &&
				SceneSaveOption.None != Maki.SaveGameSettings.savePrefabSavers)
			{
				Maki.Game.Scene.AddPrefabSaverData(this.gameObject.scene.name, this.prefabSaver, this.SaveGame());
			}
		}


		/*
		============================================================================
		Static functions
		============================================================================
		*/
		/// <summary>
		/// Removes a game object from being saved by its prefab saver.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <param name="removeComponent">Also remove the component from the game object (e.g. when the game object stays in the scene).</param>
		public static void Remove(GameObject gameObject, bool removeComponent)
		{
			if(gameObject != null)
			{
				PrefabSaverComponent component = gameObject.GetComponent<PrefabSaverComponent>();
				if(component != null)
				{
					registered.Remove(component);
					component.prefabSaver = null;
					if(removeComponent)
					{
						Object.Destroy(component);
					}
				}
			}
		}

		/// <summary>
		/// Removes all game objects of the current scene from being saved by prefab savers.
		/// </summary>
		public static void RemoveAll()
		{
			RemoveAll(null);
		}

		/// <summary>
		/// Removes all game objects of the current scene from being saved by a prefab saver.
		/// </summary>
		/// <param name="prefabSaver">The prefab saver, null for all prefab savers.</param>
		public static void RemoveAll(PrefabSaver prefabSaver)
		{
			string sceneName = SceneManager.GetActiveScene().name;
			for(int i = registered.Count - 1; i >= 0; i--)
			{
				PrefabSaverComponent component = registered[i];
				if(component == null)
				{
					registered.RemoveAt(i);
				}
				else if((prefabSaver == null || component.prefabSaver == prefabSaver) &&
					component.gameObject.scene.name == sceneName)
				{
					registered.RemoveAt(i);
					component.prefabSaver = null;
					Object.Destroy(component);
				}
			}
		}
	}
}
