// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale of a GameObject and its place in the hierarchy; world values are composed from the parents.</summary>
	public partial class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;

		internal Quaternion m_LocalRotation = Quaternion.identity;

		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform m_Parent;

		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		public bool hasChanged { get; set; }

		#region Local values
		public Vector3 localPosition
		{
			get { return this.GetLocalPosition(); }
			set { this.SetLocalPosition(value); }
		}

		internal virtual Vector3 GetLocalPosition()
		{
			return this.m_LocalPosition;
		}

		internal virtual void SetLocalPosition(Vector3 value)
		{
			this.m_LocalPosition = value;
			// Only this transform's flag is set; children whose world values move with it keep
			// theirs, unlike Unity, which marks them as changed too.
			this.hasChanged = true;
		}

		public Quaternion localRotation
		{
			get { return this.m_LocalRotation; }
			set
			{
				this.m_LocalRotation = Quaternion.Normalize(value);
				this.hasChanged = true;
			}
		}

		public Vector3 localScale
		{
			get { return this.m_LocalScale; }
			set
			{
				this.m_LocalScale = value;
				this.hasChanged = true;
			}
		}

		public Vector3 localEulerAngles
		{
			get { return this.m_LocalRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}
		#endregion

		#region World values
		public Vector3 position
		{
			get { return this.m_Parent == null ? this.localPosition : this.m_Parent.localToWorldMatrix.MultiplyPoint3x4(this.localPosition); }
			set { this.localPosition = this.m_Parent == null ? value : this.m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return this.m_Parent == null ? this.m_LocalRotation : this.m_Parent.rotation * this.m_LocalRotation; }
			set { this.localRotation = this.m_Parent == null ? value : Quaternion.Inverse(this.m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		/// <summary>The world scale (exact without rotated non-uniform parents).</summary>
		public Vector3 lossyScale
		{
			get { return this.m_Parent == null ? this.m_LocalScale : Vector3.Scale(this.m_Parent.lossyScale, this.m_LocalScale); }
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
			set { this.rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(this.localPosition, this.m_LocalRotation, this.m_LocalScale);
				return this.m_Parent == null ? local : this.m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return this.localToWorldMatrix.inverse; }
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation)
		{
			this.localPosition = localPosition;
			this.localRotation = localRotation;
		}
		#endregion

		#region Transform points and directions
		public Vector3 TransformPoint(Vector3 position)
		{
			return this.localToWorldMatrix.MultiplyPoint3x4(position);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return this.TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return this.worldToLocalMatrix.MultiplyPoint3x4(position);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return this.InverseTransformPoint(new Vector3(x, y, z));
		}

		/// <summary>Rotation only, no scale.</summary>
		public Vector3 TransformDirection(Vector3 direction)
		{
			return this.rotation * direction;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return this.TransformDirection(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(this.rotation) * direction;
		}

		public Vector3 InverseTransformDirection(float x, float y, float z)
		{
			return this.InverseTransformDirection(new Vector3(x, y, z));
		}

		/// <summary>Rotation and scale, no translation.</summary>
		public Vector3 TransformVector(Vector3 vector)
		{
			return this.localToWorldMatrix.MultiplyVector(vector);
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			return this.worldToLocalMatrix.MultiplyVector(vector);
		}
		#endregion

		#region Move and rotate
		public void Translate(Vector3 translation)
		{
			this.Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if(relativeTo == Space.World)
			{
				this.position += translation;
			}
			else
			{
				this.position += this.TransformDirection(translation);
			}
		}

		public void Translate(float x, float y, float z)
		{
			this.Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			this.Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if(relativeTo != null)
			{
				this.position += relativeTo.TransformDirection(translation);
			}
			else
			{
				this.position += translation;
			}
		}

		public void Rotate(Vector3 eulers)
		{
			this.Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			if(relativeTo == Space.Self)
			{
				this.localRotation = this.m_LocalRotation * q;
			}
			else
			{
				this.rotation = q * this.rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			this.Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if(relativeTo == Space.Self)
			{
				this.localRotation = this.m_LocalRotation * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			this.position = point + q * (this.position - point);
			this.rotation = q * this.rotation;
		}

		public void LookAt(Transform target)
		{
			if(target != null)
			{
				this.LookAt(target.position, Vector3.up);
			}
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			if(target != null)
			{
				this.LookAt(target.position, worldUp);
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			this.LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - this.position;
			if(direction.sqrMagnitude > 1E-10f)
			{
				this.rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}
		#endregion

		#region Hierarchy
		public Transform parent
		{
			get { return this.m_Parent; }
			set { this.SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while(t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return this.m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			if(index < 0 || index >= this.m_Children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return this.m_Children[index];
		}

		public void SetParent(Transform parent)
		{
			this.SetParent(parent, true);
		}

		/// <summary>Moves this object under the parent (null: a root in its scene), keeping the world values if worldPositionStays.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if(parent == this.m_Parent || this.m_Destroyed)
			{
				return;
			}
			if(parent != null && parent.IsChildOf(this))
			{
				Debug.LogError("Can't set the parent of '" + this.name + "' to one of its own children.");
				return;
			}
			Vector3 worldPos = this.position;
			Quaternion worldRot = this.rotation;
			Vector3 worldScale = this.lossyScale;
			bool wasLive = EngineLoop.IsLive(this.gameObject);
			SceneManagement.SceneData oldScene = this.root.gameObject.m_Scene;

			Transform oldParent = this.m_Parent;
			if(this.m_Parent != null)
			{
				this.m_Parent.m_Children.Remove(this);
			}
			else if(this.gameObject.m_Scene != null)
			{
				this.gameObject.m_Scene.roots.Remove(this.gameObject);
				this.gameObject.m_Scene = null;
			}

			this.m_Parent = parent;
			if(parent != null)
			{
				parent.m_Children.Add(this);
			}
			else if(oldScene != null)
			{
				oldScene.roots.Add(this.gameObject);
				this.gameObject.m_Scene = oldScene;
			}

			if(worldPositionStays)
			{
				this.rotation = worldRot;
				this.position = worldPos;
				Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
				this.m_LocalScale = new Vector3(
					parentScale.x != 0 ? worldScale.x / parentScale.x : 0,
					parentScale.y != 0 ? worldScale.y / parentScale.y : 0,
					parentScale.z != 0 ? worldScale.z / parentScale.z : 0);
			}
			this.hasChanged = true;
			this.OnParentChanged();
			EngineLoop.LiveStateChanged(this.gameObject, wasLive);
			if(oldParent != null)
			{
				EngineLoop.SendIfLive(oldParent.gameObject, "OnTransformChildrenChanged");
			}
			if(parent != null)
			{
				EngineLoop.SendIfLive(parent.gameObject, "OnTransformChildrenChanged");
			}
		}

		/// <summary>Called after the parent changed (RectTransform sends its dimension change).</summary>
		internal virtual void OnParentChanged()
		{
		}

		public Transform Find(string n)
		{
			if(n == null)
			{
				return null;
			}
			Transform current = this;
			string[] parts = n.Split('/');
			for(int p = 0; p < parts.Length; p++)
			{
				if(parts[p].Length == 0)
				{
					continue;
				}
				Transform next = null;
				for(int i = 0; i < current.m_Children.Count; i++)
				{
					if(current.m_Children[i].name == parts[p])
					{
						next = current.m_Children[i];
						break;
					}
				}
				if(next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public bool IsChildOf(Transform parent)
		{
			if(parent == null)
			{
				return false;
			}
			Transform t = this;
			while(t != null)
			{
				if(ReferenceEquals(t, parent))
				{
					return true;
				}
				t = t.m_Parent;
			}
			return false;
		}

		private List<Transform> SiblingList()
		{
			if(this.m_Parent != null)
			{
				return this.m_Parent.m_Children;
			}
			return null;
		}

		public int GetSiblingIndex()
		{
			if(this.m_Parent != null)
			{
				return this.m_Parent.m_Children.IndexOf(this);
			}
			SceneManagement.SceneData scene = this.gameObject.m_Scene;
			return scene != null ? scene.roots.IndexOf(this.gameObject) : 0;
		}

		public void SetSiblingIndex(int index)
		{
			if(this.m_Parent != null)
			{
				List<Transform> list = this.m_Parent.m_Children;
				list.Remove(this);
				list.Insert(Mathf.Clamp(index, 0, list.Count), this);
			}
			else if(this.gameObject.m_Scene != null)
			{
				List<GameObject> list = this.gameObject.m_Scene.roots;
				list.Remove(this.gameObject);
				list.Insert(Mathf.Clamp(index, 0, list.Count), this.gameObject);
			}
		}

		public void SetAsFirstSibling()
		{
			this.SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			this.SetSiblingIndex(int.MaxValue);
		}

		public void DetachChildren()
		{
			Transform[] children = this.m_Children.ToArray();
			for(int i = 0; i < children.Length; i++)
			{
				children[i].SetParent(null, true);
			}
		}

		/// <summary>The children in order.</summary>
		public IEnumerator GetEnumerator()
		{
			// Walks a copy of the child list, so children added, removed or reordered during the
			// loop do not change what is visited, whereas Unity's enumerator reads the live
			// children by index.
			Transform[] children = this.m_Children.ToArray();
			for(int i = 0; i < children.Length; i++)
			{
				yield return children[i];
			}
		}
		#endregion

		/// <summary>Takes the local values, the parent and the children of the Transform it replaces.</summary>
		internal virtual void TakeOver(Transform old)
		{
			this.m_LocalPosition = old.m_LocalPosition;
			this.m_LocalRotation = old.m_LocalRotation;
			this.m_LocalScale = old.m_LocalScale;
			this.m_Parent = old.m_Parent;
			if(old.m_Parent != null)
			{
				int index = old.m_Parent.m_Children.IndexOf(old);
				old.m_Parent.m_Children[index] = this;
			}
			for(int i = 0; i < old.m_Children.Count; i++)
			{
				this.m_Children.Add(old.m_Children[i]);
				old.m_Children[i].m_Parent = this;
			}
			old.m_Children.Clear();
			old.m_Parent = null;
		}

		/// <summary>Copies the local values of another transform (used by Instantiate).</summary>
		internal virtual void CopyLocalValues(Transform source)
		{
			this.m_LocalPosition = source.m_LocalPosition;
			this.m_LocalRotation = source.m_LocalRotation;
			this.m_LocalScale = source.m_LocalScale;
		}
	}

	public enum Space { World = 0, Self = 1 }

	/// <summary>An error raised by the engine.</summary>
	public partial class UnityException : Exception
	{
		public UnityException() : base() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}
}
