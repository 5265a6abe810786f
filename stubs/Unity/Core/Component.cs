// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A part of a GameObject; forwards the usual look-ups to its GameObject.</summary>
	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return this.m_GameObject; } }

		public Transform transform { get { return this.m_GameObject != null ? this.m_GameObject.transform : null; } }

		public string tag
		{
			get { return this.m_GameObject != null ? this.m_GameObject.tag : "Untagged"; }
			set { if(this.m_GameObject != null) { this.m_GameObject.tag = value; } }
		}

		internal override string GetObjectName()
		{
			return this.m_GameObject != null ? this.m_GameObject.name : base.GetObjectName();
		}

		internal override void SetObjectName(string value)
		{
			if(this.m_GameObject != null)
			{
				this.m_GameObject.name = value;
			}
			else
			{
				base.SetObjectName(value);
			}
		}

		public bool CompareTag(string tag)
		{
			return this.m_GameObject != null && this.m_GameObject.CompareTag(tag);
		}

		#region GetComponent
		public Component GetComponent(Type type) { return this.m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return this.m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return this.m_GameObject.GetComponent(type); }
		public bool TryGetComponent<T>(out T component) { return this.m_GameObject.TryGetComponent<T>(out component); }
		public Component[] GetComponents(Type type) { return this.m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return this.m_GameObject.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { this.m_GameObject.GetComponents<T>(results); }
		public Component GetComponentInChildren(Type t) { return this.m_GameObject.GetComponentInChildren(t); }
		public Component GetComponentInChildren(Type t, bool includeInactive) { return this.m_GameObject.GetComponentInChildren(t, includeInactive); }
		public T GetComponentInChildren<T>() { return this.m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return this.m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t) { return this.m_GameObject.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return this.m_GameObject.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return this.m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return this.m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { this.m_GameObject.GetComponentsInChildren<T>(results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { this.m_GameObject.GetComponentsInChildren<T>(includeInactive, result); }
		public Component GetComponentInParent(Type t) { return this.m_GameObject.GetComponentInParent(t); }
		public Component GetComponentInParent(Type t, bool includeInactive) { return this.m_GameObject.GetComponentInParent(t, includeInactive); }
		public T GetComponentInParent<T>() { return this.m_GameObject.GetComponentInParent<T>(); }
		public T GetComponentInParent<T>(bool includeInactive) { return this.m_GameObject.GetComponentInParent<T>(includeInactive); }
		public Component[] GetComponentsInParent(Type t) { return this.m_GameObject.GetComponentsInParent(t); }
		public Component[] GetComponentsInParent(Type t, bool includeInactive) { return this.m_GameObject.GetComponentsInParent(t, includeInactive); }
		public T[] GetComponentsInParent<T>() { return this.m_GameObject.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return this.m_GameObject.GetComponentsInParent<T>(includeInactive); }
		public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { this.m_GameObject.GetComponentsInParent<T>(includeInactive, results); }
		#endregion

		#region Messages
		public void SendMessage(string methodName) { this.m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { this.m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { this.m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { this.m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { this.m_GameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { this.m_GameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { this.m_GameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { this.m_GameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { this.m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { this.m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { this.m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { this.m_GameObject.BroadcastMessage(methodName, parameter, options); }
		#endregion

		internal override void DestroyObject()
		{
			if(this.m_GameObject != null)
			{
				this.m_GameObject.RemoveComponentInternal(this);
			}
			base.DestroyObject();
		}
	}

	/// <summary>A component that can be switched on and off.</summary>
	public partial class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return this.m_Enabled; }
			set
			{
				if(this.m_Enabled != value)
				{
					this.m_Enabled = value;
					EngineLoop.EnabledChanged(this);
				}
			}
		}

		/// <summary>Sets enabled without messages (for objects being built).</summary>
		internal void SetEnabledInternal(bool value)
		{
			this.m_Enabled = value;
		}

		public bool isActiveAndEnabled
		{
			get { return this.m_Enabled && this.m_GameObject != null && this.m_GameObject.activeInHierarchy; }
		}
	}

	/// <summary>
	/// A script component: the engine finds Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate,
	/// OnDisable, OnDestroy and OnApplicationQuit by name (any access level) and calls them in Unity's order.
	/// </summary>
	public partial class MonoBehaviour : Behaviour
	{
		/// <summary>Awake has run.</summary>
		internal bool m_Awoken;

		/// <summary>OnEnable has run and OnDisable has not run since.</summary>
		internal bool m_EnableCalled;

		/// <summary>Start has run.</summary>
		internal bool m_Started;

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if(this.m_GameObject == null || !this.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if(routine != null)
			{
				EngineLoop.StopCoroutine(this, routine);
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if(routine != null)
			{
				EngineLoop.StopCoroutine(this, routine);
			}
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopAllCoroutines(this);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	/// <summary>A data object outside of scenes; CreateInstance runs Awake and OnEnable like Unity.</summary>
	public partial class ScriptableObject : Object
	{
		internal bool m_Awoken;

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.ScriptableObjectCreated(instance);
			return instance;
		}

		public static ScriptableObject CreateInstance(string className)
		{
			Type type = EngineLoop.FindTypeByName(className);
			if(type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Debug.LogWarning("Instance of " + className + " couldn't be created because there is no script with that name.");
				return null;
			}
			return CreateInstance(type);
		}

		internal override void DestroyObject()
		{
			EngineLoop.ScriptableObjectDestroyed(this);
			base.DestroyObject();
		}
	}
}
