// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine keeps: a name, an instance ID and a destroyed state.
	/// A destroyed object compares equal to null and converts to false, as in Unity.
	/// </summary>
	public partial class Object
	{
		private static int nextInstanceID = 1;

		private int m_InstanceID;

		private string m_Name = "";

		internal bool m_Destroyed;

		/// <summary>Set by Destroy until the end of the frame removes the object.</summary>
		internal bool m_DestroyPending;

		public Object()
		{
			this.m_InstanceID = nextInstanceID++;
		}

		public string name
		{
			get { return this.GetObjectName(); }
			set { this.SetObjectName(value); }
		}

		internal virtual string GetObjectName()
		{
			return this.m_Name;
		}

		internal virtual void SetObjectName(string value)
		{
			this.m_Name = value ?? "";
		}

		public int GetInstanceID()
		{
			return this.m_InstanceID;
		}

		public override int GetHashCode()
		{
			return this.m_InstanceID;
		}

		public override bool Equals(object other)
		{
			if(other != null && !(other is Object))
			{
				return false;
			}
			return CompareBaseObjects(this, other as Object);
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		#region Null checks
		private static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = ReferenceEquals(lhs, null);
			bool rhsNull = ReferenceEquals(rhs, null);
			if(lhsNull && rhsNull)
			{
				return true;
			}
			if(rhsNull)
			{
				return lhs.m_Destroyed;
			}
			if(lhsNull)
			{
				return rhs.m_Destroyed;
			}
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !CompareBaseObjects(exists, null);
		}
		#endregion

		#region Instantiate
		public static Object Instantiate(Object original)
		{
			return ObjectCloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return ObjectCloner.Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return ObjectCloner.Clone(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return ObjectCloner.Clone(original, parent, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}
		#endregion

		#region Destroy
		/// <summary>Destroys the object at the end of the current frame (or t seconds of game time later).</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if(ReferenceEquals(obj, null) || obj.m_Destroyed)
			{
				return;
			}
			if(obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if(ReferenceEquals(obj, null) || obj.m_Destroyed)
			{
				return;
			}
			if(obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			// allowDestroyingAssets is ignored here: Unity refuses to destroy an asset unless it
			// is true, while this stub destroys any object passed.
			EngineLoop.DestroyNow(obj);
		}

		/// <summary>Called by the engine when the object is removed; subclasses send their messages and unlink.</summary>
		internal virtual void DestroyObject()
		{
			this.m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if(go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if(go != null)
			{
				// Unity keeps only root GameObjects, or components on them, and warns for any
				// other object. This stub instead moves the root of the target's hierarchy, taking
				// the whole hierarchy along.
				SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
			}
		}
		#endregion

		#region Find
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T), false);
		}

		public static T FindObjectOfType<T>(bool includeInactive) where T : Object
		{
			return (T)FindObjectOfType(typeof(T), includeInactive);
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectOfType(type, false);
		}

		public static Object FindObjectOfType(Type type, bool includeInactive)
		{
			List<Object> found = EngineLoop.FindObjects(type, includeInactive, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>(false);
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			List<Object> found = EngineLoop.FindObjects(typeof(T), includeInactive, false);
			T[] result = new T[found.Count];
			for(int i = 0; i < found.Count; i++)
			{
				result[i] = (T)found[i];
			}
			return result;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return FindObjectsOfType(type, false);
		}

		public static Object[] FindObjectsOfType(Type type, bool includeInactive)
		{
			return EngineLoop.FindObjects(type, includeInactive, false).ToArray();
		}
		#endregion
	}
}
