// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	/// <summary>The engine's record of a scene: a name and its root objects.</summary>
	internal sealed class SceneData
	{
		public int handle;

		public string name;

		public bool isLoaded;

		public bool isDontDestroyOnLoad;

		public readonly List<GameObject> roots = new List<GameObject>();

		public Scene ToScene()
		{
			return new Scene(this.handle);
		}
	}

	/// <summary>A handle to a scene.</summary>
	public partial struct Scene : IEquatable<Scene>
	{
		private int m_Handle;

		internal Scene(int handle)
		{
			this.m_Handle = handle;
		}

		public int handle { get { return this.m_Handle; } }

		private SceneData Data { get { return SceneManager.GetData(this.m_Handle); } }

		public string name { get { SceneData data = this.Data; return data != null ? data.name : null; } }

		public string path { get { SceneData data = this.Data; return data != null && !data.isDontDestroyOnLoad ? "Assets/Scenes/" + data.name + ".unity" : ""; } }

		/// <summary>The index of the scene's name among the registered scenes (-1 if not registered).</summary>
		public int buildIndex { get { SceneData data = this.Data; return data != null && !data.isDontDestroyOnLoad ? SceneManager.GetBuildIndex(data.name) : -1; } }

		public bool isLoaded { get { SceneData data = this.Data; return data != null && data.isLoaded; } }

		public int rootCount { get { SceneData data = this.Data; return data != null ? data.roots.Count : 0; } }

		public bool IsValid()
		{
			return this.Data != null;
		}

		public GameObject[] GetRootGameObjects()
		{
			SceneData data = this.Data;
			return data != null ? data.roots.ToArray() : new GameObject[0];
		}

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			SceneData data = this.Data;
			if(data != null)
			{
				rootGameObjects.AddRange(data.roots);
			}
		}

		public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
		public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
		public bool Equals(Scene other) { return this.m_Handle == other.m_Handle; }
		public override bool Equals(object other) { return other is Scene && this.Equals((Scene)other); }
		public override int GetHashCode() { return this.m_Handle; }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	/// <summary>
	/// Scenes as named sets of root objects. The host registers the scene names that can be loaded (their order is
	/// the build index) and, optionally, a callback that builds a scene's objects when it is loaded.
	/// Loads and unloads complete at the start of the next frame.
	/// </summary>
	public static partial class SceneManager
	{
		private class Registered
		{
			public string name;
			public Action<Scene> build;
		}

		private class Pending
		{
			public bool unload;
			public string name;
			public int handle;
			public LoadSceneMode mode;
			public AsyncOperation operation;
		}

		/// <summary>The name of the scene that is active when the engine starts or is reset.</summary>
		public const string StartSceneName = "Main";

		private static readonly List<Registered> registered = new List<Registered>();

		private static readonly Dictionary<int, SceneData> allScenes = new Dictionary<int, SceneData>();

		private static readonly List<SceneData> loaded = new List<SceneData>();

		private static readonly List<Pending> pending = new List<Pending>();

		private static SceneData active;

		private static SceneData dontDestroyOnLoad;

		/// <summary>The scene the engine starts in, until the first frame has raised its sceneLoaded.</summary>
		private static SceneData startScene;

		/// <summary>While a scene is being built, new objects go there instead of the active scene.</summary>
		private static SceneData building;

		private static int nextHandle = 1;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static event UnityAction<Scene> sceneUnloaded;

		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager()
		{
			Reset();
		}

		#region Host registration
		/// <summary>Stand-in only: makes a scene name loadable; the order of registration gives the build index.</summary>
		public static int RegisterScene(string name)
		{
			return RegisterScene(name, null);
		}

		/// <summary>Stand-in only: makes a scene name loadable; build is called with the new scene when it is loaded, to create its objects.</summary>
		public static int RegisterScene(string name, Action<Scene> build)
		{
			for(int i = 0; i < registered.Count; i++)
			{
				if(registered[i].name == name)
				{
					registered[i].build = build;
					return i;
				}
			}
			Registered entry = new Registered();
			entry.name = name;
			entry.build = build;
			registered.Add(entry);
			return registered.Count - 1;
		}

		internal static bool IsRegistered(string name)
		{
			return GetBuildIndex(name) >= 0;
		}

		internal static int GetBuildIndex(string name)
		{
			for(int i = 0; i < registered.Count; i++)
			{
				if(registered[i].name == name)
				{
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region Queries
		public static int sceneCount { get { return loaded.Count; } }

		public static int loadedSceneCount { get { return loaded.Count; } }

		public static int sceneCountInBuildSettings { get { return registered.Count; } }

		public static Scene GetActiveScene()
		{
			return active != null ? active.ToScene() : new Scene();
		}

		public static bool SetActiveScene(Scene scene)
		{
			SceneData data = GetData(scene.handle);
			if(data == null || !data.isLoaded || data.isDontDestroyOnLoad)
			{
				return false;
			}
			ChangeActive(data);
			return true;
		}

		public static Scene GetSceneAt(int index)
		{
			if(index < 0 || index >= loaded.Count)
			{
				throw new ArgumentException("Invalid scene index: " + index);
			}
			return loaded[index].ToScene();
		}

		public static Scene GetSceneByName(string name)
		{
			for(int i = 0; i < loaded.Count; i++)
			{
				if(loaded[i].name == name)
				{
					return loaded[i].ToScene();
				}
			}
			return new Scene();
		}

		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			if(buildIndex >= 0 && buildIndex < registered.Count)
			{
				return GetSceneByName(registered[buildIndex].name);
			}
			return new Scene();
		}

		internal static SceneData GetData(int handle)
		{
			SceneData data;
			return allScenes.TryGetValue(handle, out data) ? data : null;
		}

		/// <summary>Loaded scenes and the DontDestroyOnLoad scene.</summary>
		internal static List<SceneData> LiveScenes()
		{
			List<SceneData> list = new List<SceneData>(loaded);
			if(dontDestroyOnLoad != null && dontDestroyOnLoad.roots.Count > 0)
			{
				list.Add(dontDestroyOnLoad);
			}
			return list;
		}
		#endregion

		#region Load and unload
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		/// <summary>The load completes at the start of the next frame.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Queue(sceneName, mode, null);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			Queue(NameOfIndex(sceneBuildIndex), mode, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation operation = new AsyncOperation();
			return Queue(sceneName, mode, operation) ? operation : null;
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			return LoadSceneAsync(NameOfIndex(sceneBuildIndex), mode);
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return UnloadSceneAsync(GetSceneByName(sceneName));
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
		{
			return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
		}

		/// <summary>Unloads a loaded scene at the start of the next frame; null if the scene is not loaded or is the last one.</summary>
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			SceneData data = GetData(scene.handle);
			if(data == null || !data.isLoaded || data.isDontDestroyOnLoad)
			{
				Debug.LogError("Scene to unload is invalid");
				return null;
			}
			if(loaded.Count <= 1)
			{
				Debug.LogWarning("Unloading the last loaded scene " + data.name + ", is not supported.");
				return null;
			}
			Pending entry = new Pending();
			entry.unload = true;
			entry.handle = data.handle;
			entry.name = data.name;
			entry.operation = new AsyncOperation();
			pending.Add(entry);
			return entry.operation;
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			SceneData data = GetData(scene.handle);
			if(go == null || data == null || !data.isLoaded || go.transform.parent != null)
			{
				Debug.LogError("Moving a GameObject to a scene requires a root GameObject and a loaded scene.");
				return;
			}
			MoveRoot(go, data);
		}

		private static string NameOfIndex(int index)
		{
			return index >= 0 && index < registered.Count ? registered[index].name : "#" + index;
		}

		private static bool Queue(string sceneName, LoadSceneMode mode, AsyncOperation operation)
		{
			if(!IsRegistered(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return false;
			}
			Pending entry = new Pending();
			entry.name = sceneName;
			entry.mode = mode;
			entry.operation = operation;
			pending.Add(entry);
			return true;
		}

		/// <summary>
		/// Raises sceneLoaded for the start scene on the first frame (its objects have had Awake and OnEnable, Start
		/// comes after), then runs the queued loads and unloads in order; a load whose allowSceneActivation is false
		/// waits at 0.9 and holds the ones after it.
		/// </summary>
		internal static void ProcessPending()
		{
			UnityAction<Scene, LoadSceneMode> handler = sceneLoaded;
			if(startScene != null && handler != null)
			{
				Scene scene = startScene.ToScene();
				Raise(() => handler(scene, LoadSceneMode.Single));
			}
			startScene = null;
			while(pending.Count > 0)
			{
				Pending entry = pending[0];
				if(entry.operation != null && !entry.unload && !entry.operation.allowSceneActivation)
				{
					entry.operation.progress = 0.9f;
					return;
				}
				pending.RemoveAt(0);
				if(entry.unload)
				{
					SceneData data = GetData(entry.handle);
					if(data != null && data.isLoaded && loaded.Count > 1)
					{
						Unload(data);
					}
				}
				else
				{
					Load(entry.name, entry.mode);
				}
				if(entry.operation != null)
				{
					entry.operation.Complete();
				}
			}
		}

		private static void Load(string name, LoadSceneMode mode)
		{
			if(mode == LoadSceneMode.Single)
			{
				SceneData[] old = loaded.ToArray();
				for(int i = 0; i < old.Length; i++)
				{
					Unload(old[i]);
				}
			}
			SceneData scene = CreateScene(name);
			SceneData previousActive = active;
			if(mode == LoadSceneMode.Single || active == null)
			{
				active = scene;
			}
			int index = GetBuildIndex(name);
			Action<Scene> build = index >= 0 ? registered[index].build : null;
			if(build != null)
			{
				SceneData before = building;
				building = scene;
				try
				{
					build(scene.ToScene());
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
				}
				finally
				{
					building = before;
				}
			}
			if(active != previousActive)
			{
				RaiseActiveChanged(previousActive, active);
			}
			UnityAction<Scene, LoadSceneMode> handler = sceneLoaded;
			if(handler != null)
			{
				Raise(() => handler(scene.ToScene(), mode));
			}
		}

		private static SceneData CreateScene(string name)
		{
			SceneData scene = new SceneData();
			scene.handle = nextHandle++;
			scene.name = name;
			scene.isLoaded = true;
			allScenes[scene.handle] = scene;
			loaded.Add(scene);
			return scene;
		}

		private static void Unload(SceneData scene)
		{
			GameObject[] roots = scene.roots.ToArray();
			for(int i = 0; i < roots.Length; i++)
			{
				EngineLoop.DestroyNow(roots[i]);
			}
			scene.roots.Clear();
			scene.isLoaded = false;
			loaded.Remove(scene);
			if(active == scene)
			{
				active = null;
				if(loaded.Count > 0)
				{
					active = loaded[0];
					RaiseActiveChanged(scene, active);
				}
			}
			UnityAction<Scene> handler = sceneUnloaded;
			if(handler != null)
			{
				Raise(() => handler(scene.ToScene()));
			}
		}

		private static void ChangeActive(SceneData data)
		{
			if(active != data)
			{
				SceneData previous = active;
				active = data;
				RaiseActiveChanged(previous, data);
			}
		}

		private static void RaiseActiveChanged(SceneData previous, SceneData next)
		{
			UnityAction<Scene, Scene> handler = activeSceneChanged;
			if(handler != null)
			{
				Raise(() => handler(previous != null ? previous.ToScene() : new Scene(), next != null ? next.ToScene() : new Scene()));
			}
		}

		/// <summary>Calls an event; an exception in a handler is logged, as the engine does.</summary>
		private static void Raise(Action call)
		{
			try
			{
				call();
			}
			catch(Exception ex)
			{
				Debug.LogException(ex);
			}
		}
		#endregion

		#region Objects
		/// <summary>A new root object goes to the scene being built, else to the active scene.</summary>
		internal static void AddNewRoot(GameObject go)
		{
			SceneData scene = building ?? active;
			if(scene == null)
			{
				scene = CreateScene(StartSceneName);
				active = scene;
			}
			go.m_Scene = scene;
			scene.roots.Add(go);
		}

		internal static void MoveToDontDestroyOnLoad(GameObject root)
		{
			if(dontDestroyOnLoad == null)
			{
				dontDestroyOnLoad = new SceneData();
				dontDestroyOnLoad.handle = nextHandle++;
				dontDestroyOnLoad.name = "DontDestroyOnLoad";
				dontDestroyOnLoad.isLoaded = true;
				dontDestroyOnLoad.isDontDestroyOnLoad = true;
				allScenes[dontDestroyOnLoad.handle] = dontDestroyOnLoad;
			}
			if(root.transform.parent == null && root.m_Scene != null)
			{
				MoveRoot(root, dontDestroyOnLoad);
			}
		}

		private static void MoveRoot(GameObject root, SceneData target)
		{
			if(root.m_Scene == target)
			{
				return;
			}
			if(root.m_Scene != null)
			{
				root.m_Scene.roots.Remove(root);
			}
			root.m_Scene = target;
			target.roots.Add(root);
		}

		/// <summary>Takes a root object out of its scene (used for prefabs kept outside the scenes).</summary>
		internal static void RemoveRoot(GameObject root)
		{
			if(root.m_Scene != null)
			{
				root.m_Scene.roots.Remove(root);
				root.m_Scene = null;
			}
		}
		#endregion

		/// <summary>Forgets every scene, registration, pending load and handler; the start scene becomes active again and is announced as loaded on the next frame.</summary>
		internal static void Reset()
		{
			registered.Clear();
			allScenes.Clear();
			loaded.Clear();
			pending.Clear();
			dontDestroyOnLoad = null;
			building = null;
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
			active = CreateScene(StartSceneName);
			startScene = active;
		}
	}
}
