// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// An object in a scene: a Transform (or RectTransform) plus components, a layer, a tag and an active flag.
	/// New objects go to the active scene (or to the scene that is being loaded).
	/// </summary>
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();

		internal Transform m_Transform;

		private bool m_ActiveSelf = true;

		private string m_Tag = "Untagged";

		private int m_Layer;

		/// <summary>The scene of a root object (null for prefabs kept outside the scenes and objects being built).</summary>
		internal SceneData m_Scene;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true, null)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true, components)
		{
		}

		internal GameObject(string name, bool addToScene, Type[] components)
		{
			this.name = name;
			bool rect = false;
			if(components != null)
			{
				for(int i = 0; i < components.Length; i++)
				{
					if(components[i] != null && typeof(RectTransform).IsAssignableFrom(components[i]))
					{
						rect = true;
					}
				}
			}
			Transform t = rect ? new RectTransform() : new Transform();
			t.m_GameObject = this;
			this.m_Transform = t;
			this.m_Components.Add(t);
			if(addToScene)
			{
				SceneManager.AddNewRoot(this);
			}
			if(components != null)
			{
				for(int i = 0; i < components.Length; i++)
				{
					if(components[i] != null && !typeof(Transform).IsAssignableFrom(components[i]))
					{
						this.AddComponent(components[i]);
					}
				}
			}
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return this.m_Transform; } }

		public int layer
		{
			get { return this.m_Layer; }
			set
			{
				if(value < 0 || value > 31)
				{
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
					return;
				}
				this.m_Layer = value;
			}
		}

		public string tag
		{
			get { return this.m_Tag; }
			// Any non-empty name is stored as given, and null or empty becomes "Untagged". Unity
			// instead rejects a tag that is not defined in the project's tag list: it logs an
			// error and keeps the old tag.
			set { this.m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag)
		{
			return this.m_Tag == tag;
		}

		public Scene scene
		{
			get
			{
				SceneData data = this.transform.root.gameObject.m_Scene;
				return data != null ? data.ToScene() : new Scene();
			}
		}

		public bool isStatic { get; set; }

		#region Active
		public bool activeSelf
		{
			get { return this.m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if(this.m_Destroyed || !this.m_ActiveSelf)
				{
					return false;
				}
				Transform parent = this.m_Transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if(this.m_ActiveSelf != value && !this.m_Destroyed)
			{
				bool wasLive = EngineLoop.IsLive(this);
				this.m_ActiveSelf = value;
				EngineLoop.LiveStateChanged(this, wasLive);
			}
		}
		/// <summary>Sets activeSelf without messages (for objects being built).</summary>
		internal void SetActiveSelfInternal(bool value)
		{
			this.m_ActiveSelf = value;
		}
		#endregion

		#region AddComponent
		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return this.AddComponent(componentType, true);
		}

		internal Component AddComponent(Type componentType, bool runLifecycle)
		{
			if(componentType == null)
			{
				Debug.LogError("AddComponent asking for invalid type");
				return null;
			}
			if(!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
			{
				Debug.LogError("AddComponent asking for \"" + componentType.Name + "\" which is not a non-abstract Component type");
				return null;
			}
			if(typeof(Transform).IsAssignableFrom(componentType))
			{
				if(typeof(RectTransform).IsAssignableFrom(componentType) && !(this.m_Transform is RectTransform))
				{
					return this.ReplaceTransform(new RectTransform());
				}
				return null;
			}
			// Only RequireComponent is read here. DisallowMultipleComponent is not consulted, so a
			// second component of such a type is added. Unity refuses to add it.
			object[] required = componentType.GetCustomAttributes(typeof(RequireComponent), true);
			for(int i = 0; i < required.Length; i++)
			{
				RequireComponent req = (RequireComponent)required[i];
				this.AddRequired(req.m_Type0, runLifecycle);
				this.AddRequired(req.m_Type1, runLifecycle);
				this.AddRequired(req.m_Type2, runLifecycle);
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			this.m_Components.Add(component);
			EngineLoop.ComponentAdded(component, runLifecycle);
			return component;
		}

		private void AddRequired(Type type, bool runLifecycle)
		{
			if(type != null && this.GetComponent(type) == null && !type.IsAbstract && !type.IsInterface)
			{
				this.AddComponent(type, runLifecycle);
			}
		}

		/// <summary>Puts a RectTransform in the place of the Transform, keeping the local values, parent and children.</summary>
		internal RectTransform ReplaceTransform(RectTransform rect)
		{
			Transform old = this.m_Transform;
			rect.m_GameObject = this;
			rect.TakeOver(old);
			this.m_Transform = rect;
			this.m_Components[0] = rect;
			old.m_GameObject = null;
			old.m_Destroyed = true;
			return rect;
		}

		internal void RemoveComponentInternal(Component component)
		{
			this.m_Components.Remove(component);
		}
		#endregion

		#region GetComponent
		public Component GetComponent(Type type)
		{
			if(type == null)
			{
				return null;
			}
			for(int i = 0; i < this.m_Components.Count; i++)
			{
				Component c = this.m_Components[i];
				if(!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)this.GetComponent(typeof(T));
		}

		/// <summary>By class name (short or full name).</summary>
		public Component GetComponent(string type)
		{
			for(int i = 0; i < this.m_Components.Count; i++)
			{
				Component c = this.m_Components[i];
				if(!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
				{
					return c;
				}
			}
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = this.GetComponent<T>();
			return component != null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			this.CollectComponents(type, list);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			this.GetComponents<T>(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			for(int i = 0; i < this.m_Components.Count; i++)
			{
				Component c = this.m_Components[i];
				if(!c.m_Destroyed && c is T)
				{
					results.Add((T)(object)c);
				}
			}
		}

		private void CollectComponents(Type type, List<Component> list)
		{
			for(int i = 0; i < this.m_Components.Count; i++)
			{
				Component c = this.m_Components[i];
				if(!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return this.GetComponentInChildren(type, false);
		}

		/// <summary>This object first (always, as in Unity, even when inactive), then its children depth first (inactive ones only with includeInactive).</summary>
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component own = this.GetComponent(type);
			if(own != null)
			{
				return own;
			}
			Transform t = this.m_Transform;
			for(int i = 0; i < t.childCount; i++)
			{
				Component c = includeInactive || t.GetChild(i).gameObject.activeInHierarchy ?
					t.GetChild(i).gameObject.GetComponentInChildren(type, includeInactive) : null;
				if(c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return this.GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		private void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if(!includeInactive && !this.activeInHierarchy)
			{
				return;
			}
			this.CollectComponents(type, list);
			Transform t = this.m_Transform;
			for(int i = 0; i < t.childCount; i++)
			{
				t.GetChild(i).gameObject.CollectInChildren(type, includeInactive, list);
			}
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			this.GetComponentsInChildren<T>(includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			this.GetComponentsInChildren<T>(false, results);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			List<Component> list = new List<Component>();
			this.CollectInChildren(typeof(T), includeInactive, list);
			for(int i = 0; i < list.Count; i++)
			{
				results.Add((T)(object)list[i]);
			}
		}

		public Component GetComponentInParent(Type type)
		{
			return this.GetComponentInParent(type, false);
		}

		/// <summary>This object first, then its parents upwards.</summary>
		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			Transform t = this.m_Transform;
			while(t != null)
			{
				if(includeInactive || t.gameObject.activeInHierarchy)
				{
					Component c = t.gameObject.GetComponent(type);
					if(c != null)
					{
						return c;
					}
				}
				t = t.parent;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)this.GetComponentInParent(typeof(T), false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInParent(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInParent(Type type)
		{
			return this.GetComponentsInParent(type, false);
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Transform t = this.m_Transform;
			while(t != null)
			{
				if(includeInactive || t.gameObject.activeInHierarchy)
				{
					t.gameObject.CollectComponents(type, list);
				}
				t = t.parent;
			}
			return list.ToArray();
		}

		public T[] GetComponentsInParent<T>()
		{
			return this.GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			this.GetComponentsInParent<T>(includeInactive, list);
			return list.ToArray();
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Component[] found = this.GetComponentsInParent(typeof(T), includeInactive);
			for(int i = 0; i < found.Length; i++)
			{
				results.Add((T)(object)found[i]);
			}
		}
		#endregion

		#region Find
		/// <summary>An active object by name, or by path ("Root/Child", "/Root" for a root).</summary>
		public static GameObject Find(string name)
		{
			if(name == null)
			{
				return null;
			}
			if(name.Contains("/"))
			{
				bool rootOnly = name.StartsWith("/");
				string path = rootOnly ? name.Substring(1) : name;
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				List<GameObject> all = EngineLoop.AllSceneObjects(false);
				for(int i = 0; i < all.Count; i++)
				{
					GameObject go = all[i];
					if(go.name == first && (!rootOnly || go.transform.parent == null))
					{
						if(rest == null)
						{
							return go;
						}
						Transform found = go.transform.Find(rest);
						if(found != null && found.gameObject.activeInHierarchy)
						{
							return found.gameObject;
						}
					}
				}
				return null;
			}
			List<GameObject> list = EngineLoop.AllSceneObjects(false);
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].name == name)
				{
					return list[i];
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// An unknown tag simply finds nothing here and gives null. Unity throws a UnityException
		/// when the tag is not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			List<GameObject> list = EngineLoop.AllSceneObjects(false);
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].CompareTag(tag))
				{
					return list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// An unknown tag gives an empty array here. Unity throws a UnityException when the tag is
		/// not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			List<GameObject> list = EngineLoop.AllSceneObjects(false);
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].CompareTag(tag))
				{
					result.Add(list[i]);
				}
			}
			return result.ToArray();
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName) { this.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { this.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { this.SendMessage(methodName, null, options); }

		/// <summary>Calls the named method on every script of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = this.DeliverMessage(methodName, value);
			if(!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string methodName) { this.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { this.SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { this.SendMessageUpwards(methodName, null, options); }

		/// <summary>Calls the named method on every script of this object and of its parents.</summary>
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			Transform t = this.m_Transform;
			while(t != null)
			{
				if(t.gameObject.DeliverMessage(methodName, value))
				{
					received = true;
				}
				t = t.parent;
			}
			if(!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName) { this.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { this.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { this.BroadcastMessage(methodName, null, options); }

		/// <summary>Calls the named method on every script of this object and of its active children.</summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = this.Broadcast(methodName, parameter, true);
			if(!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		private bool Broadcast(string methodName, object parameter, bool isStart)
		{
			if(!isStart && !this.activeInHierarchy)
			{
				return false;
			}
			bool received = this.DeliverMessage(methodName, parameter);
			Transform t = this.m_Transform;
			for(int i = 0; i < t.childCount; i++)
			{
				if(t.GetChild(i).gameObject.Broadcast(methodName, parameter, false))
				{
					received = true;
				}
			}
			return received;
		}

		private bool DeliverMessage(string methodName, object value)
		{
			bool received = false;
			Component[] components = this.m_Components.ToArray();
			for(int i = 0; i < components.Length; i++)
			{
				MonoBehaviour mb = components[i] as MonoBehaviour;
				if(mb != null && !mb.m_Destroyed && EngineLoop.InvokeMessage(mb, methodName, value))
				{
					received = true;
				}
			}
			return received;
		}
		#endregion
	}
}
