// Part of the stand-in for the Unity engine: physics (colliders, rigidbodies, collision data, Physics/Physics2D settings); no simulation runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	#region Enums
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = 3,
		FreezeAll = 7
	}

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	#endregion

	#region Physics settings
	/// <summary>Gravity and the ignore tables for 3D physics (kept in memory).</summary>
	public static partial class Physics
	{
		internal static readonly HashSet<long> ignoredLayers = new HashSet<long>();
		internal static readonly HashSet<Tuple<Collider, Collider>> ignoredColliders = new HashSet<Tuple<Collider, Collider>>();

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static long LayerKey(int layer1, int layer2)
		{
			return layer1 < layer2 ? ((long)layer1 << 32) | (uint)layer2 : ((long)layer2 << 32) | (uint)layer1;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if(layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
			{
				throw new ArgumentException("layer numbers must be between 0 and 31");
			}
			if(ignore)
			{
				ignoredLayers.Add(LayerKey(layer1, layer2));
			}
			else
			{
				ignoredLayers.Remove(LayerKey(layer1, layer2));
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains(LayerKey(layer1, layer2));
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if(collider1 == null || collider2 == null)
			{
				return;
			}
			if(ignore)
			{
				ignoredColliders.Add(Tuple.Create(collider1, collider2));
				ignoredColliders.Add(Tuple.Create(collider2, collider1));
			}
			else
			{
				ignoredColliders.Remove(Tuple.Create(collider1, collider2));
				ignoredColliders.Remove(Tuple.Create(collider2, collider1));
			}
		}

		public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
		{
			return collider1 != null && collider2 != null &&
				ignoredColliders.Contains(Tuple.Create(collider1, collider2));
		}

		/// <summary>True when the two colliders may touch: both enabled, not triggers, not ignored.</summary>
		internal static bool CanCollide(Collider a, Collider b)
		{
			return a != null && b != null && a != b &&
				a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy &&
				!a.isTrigger && !b.isTrigger &&
				!GetIgnoreCollision(a, b) &&
				!GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer);
		}
	}

	/// <summary>Gravity and the ignore tables for 2D physics (kept in memory).</summary>
	public static partial class Physics2D
	{
		internal static readonly HashSet<long> ignoredLayers = new HashSet<long>();
		internal static readonly HashSet<Tuple<Collider2D, Collider2D>> ignoredColliders = new HashSet<Tuple<Collider2D, Collider2D>>();

		public static Vector2 gravity = new Vector2(0, -9.81f);

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if(layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
			{
				throw new ArgumentException("layer numbers must be between 0 and 31");
			}
			if(ignore)
			{
				ignoredLayers.Add(Physics.LayerKey(layer1, layer2));
			}
			else
			{
				ignoredLayers.Remove(Physics.LayerKey(layer1, layer2));
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains(Physics.LayerKey(layer1, layer2));
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if(collider1 == null || collider2 == null)
			{
				return;
			}
			if(ignore)
			{
				ignoredColliders.Add(Tuple.Create(collider1, collider2));
				ignoredColliders.Add(Tuple.Create(collider2, collider1));
			}
			else
			{
				ignoredColliders.Remove(Tuple.Create(collider1, collider2));
				ignoredColliders.Remove(Tuple.Create(collider2, collider1));
			}
		}

		public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			return collider1 != null && collider2 != null &&
				ignoredColliders.Contains(Tuple.Create(collider1, collider2));
		}
	}
	#endregion

	#region Materials
	public class PhysicMaterial : Object
	{
	}

	public sealed class PhysicsMaterial2D : Object
	{
	}
	#endregion

	#region 3D colliders
	/// <summary>
	/// Base of the 3D colliders. The world bounds come from the transform and the collider's own
	/// size; the local box (center and size) is given by each kind of collider.
	/// </summary>
	public class Collider : Component
	{
		private bool m_Enabled = true;

		public bool isTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		/// <summary>The world box of the collider; a collider without a shape is a point at its transform.</summary>
		internal virtual Bounds ComputeBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		/// <summary>The world-space axis-aligned box around the collider.</summary>
		public Bounds bounds
		{
			get { return ComputeBounds(); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds ComputeBounds()
		{
			return ShapeMath.WorldBounds(transform, center, size);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds ComputeBounds()
		{
			// a sphere stays a sphere: its world radius uses the largest scale axis
			float d = radius * 2 * ShapeMath.MaxScale(transform);
			return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		/// <summary>The axis of the capsule: 0 = x, 1 = y, 2 = z.</summary>
		public int direction = 1;

		internal override Bounds ComputeBounds()
		{
			return ShapeMath.WorldBounds(transform, center, ShapeMath.CapsuleSize(radius, height, direction));
		}
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds ComputeBounds()
		{
			return ShapeMath.WorldBounds(transform, center, new Vector3(0, radius * 2, radius * 2));
		}
	}

	/// <summary>
	/// A character controller: Move moves the transform and stops on the top of a collider below
	/// (tested against bounds); isGrounded tells whether the last move ended standing on one.
	/// </summary>
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		public float skinWidth = 0.08f;

		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override Bounds ComputeBounds()
		{
			return ShapeMath.WorldBounds(transform, center, ShapeMath.CapsuleSize(radius, height, 1));
		}

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			transform.position = start + motion;

			CollisionFlags flags = CollisionFlags.None;
			if(motion.y <= 0)
			{
				Bounds own = bounds;
				float lift = 0;
				foreach(Collider other in Object.FindObjectsOfType<Collider>())
				{
					if(Physics.CanCollide(this, other))
					{
						Bounds ob = other.bounds;
						// standing on (or sunk into the top of) the other collider
						if(own.min.x < ob.max.x && own.max.x > ob.min.x &&
							own.min.z < ob.max.z && own.max.z > ob.min.z &&
							own.min.y <= ob.max.y + skinWidth && own.max.y > ob.max.y)
						{
							flags |= CollisionFlags.Below;
							lift = Mathf.Max(lift, ob.max.y - own.min.y);
						}
					}
				}
				if(lift > 0)
				{
					transform.position = transform.position + new Vector3(0, lift, 0);
				}
			}

			this.isGrounded = (flags & CollisionFlags.Below) != 0;
			float dt = Time.deltaTime;
			this.velocity = dt > 0 ? (transform.position - start) / dt : Vector3.zero;
			return flags;
		}
	}
	#endregion

	#region 2D colliders
	/// <summary>Base of the 2D colliders; bounds lie in the XY plane at the transform's z.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>The world box of the shape in the XY plane; a shape without size is a point.</summary>
		internal virtual Bounds ComputeBounds()
		{
			return Flat(ShapeMath.WorldBounds(transform, new Vector3(offset.x, offset.y, 0), Vector3.zero));
		}

		/// <summary>A 2D shape has no depth.</summary>
		internal static Bounds Flat(Bounds b)
		{
			return new Bounds(b.center, new Vector3(b.size.x, b.size.y, 0));
		}

		public Rigidbody2D attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		public Bounds bounds
		{
			get { return ComputeBounds(); }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Bounds ComputeBounds()
		{
			return Flat(ShapeMath.WorldBounds(transform, new Vector3(offset.x, offset.y, 0), new Vector3(size.x, size.y, 0)));
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Bounds ComputeBounds()
		{
			Vector3 scale = ShapeMath.ScaleOf(transform);
			float d = radius * 2 * Mathf.Max(scale.x, scale.y);
			return new Bounds(transform.TransformPoint(new Vector3(offset.x, offset.y, 0)), new Vector3(d, d, 0));
		}
	}

	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(0.5f, 1);

		internal override Bounds ComputeBounds()
		{
			return Flat(ShapeMath.WorldBounds(transform, new Vector3(offset.x, offset.y, 0), new Vector3(size.x, size.y, 0)));
		}
	}
	#endregion

	#region Rigidbodies
	/// <summary>
	/// A 3D rigidbody: holds its values; forces change the velocity at once (as one physics step of
	/// Time.fixedDeltaTime would); nothing moves it by itself. Position and rotation are the transform's.
	/// </summary>
	public class Rigidbody : Component
	{
		private Vector3 m_Velocity;

		public float mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if(isKinematic)
			{
				return;
			}
			Vector3 change;
			float step = Time.fixedDeltaTime;
			float m = mass > 0 ? mass : 1;
			switch(mode)
			{
				case ForceMode.Acceleration: change = force * step; break;
				case ForceMode.Impulse: change = force / m; break;
				case ForceMode.VelocityChange: change = force; break;
				default: change = force * step / m; break;
			}
			if((constraints & RigidbodyConstraints.FreezePositionX) != 0) change.x = 0;
			if((constraints & RigidbodyConstraints.FreezePositionY) != 0) change.y = 0;
			if((constraints & RigidbodyConstraints.FreezePositionZ) != 0) change.z = 0;
			m_Velocity = m_Velocity + change;
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		/// <summary>The torque part is not simulated; the force changes the velocity.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
		}
	}

	/// <summary>
	/// A 2D rigidbody: holds its values; forces change the velocity at once; nothing moves it by
	/// itself. Position and rotation are the transform's.
	/// </summary>
	public sealed class Rigidbody2D : Component
	{
		private Vector2 m_Velocity;

		public float mass = 1;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public Vector2 position
		{
			get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		/// <summary>The rotation around z in degrees.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}

		public void MovePosition(Vector2 position)
		{
			this.position = position;
		}

		public void MoveRotation(float angle)
		{
			this.rotation = angle;
		}

		public void MoveRotation(Quaternion rotation)
		{
			this.rotation = rotation.eulerAngles.z;
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if(bodyType != RigidbodyType2D.Dynamic)
			{
				return;
			}
			float m = mass > 0 ? mass : 1;
			Vector2 change = mode == ForceMode2D.Impulse ? force / m : force * (Time.fixedDeltaTime / m);
			if((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) change.x = 0;
			if((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) change.y = 0;
			m_Velocity = m_Velocity + change;
		}

		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
		{
			Vector3 world = transform.TransformDirection(new Vector3(relativeForce.x, relativeForce.y, 0));
			AddForce(new Vector2(world.x, world.y), mode);
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
		{
			AddForce(force, mode);
		}
	}
	#endregion

	#region Collision data
	/// <summary>A contact point of a collision.</summary>
	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	public struct ContactPoint2D
	{
		public ContactPoint2D(Vector2 point, Vector2 normal)
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector2 point { get; }
		public Vector2 normal { get; }
	}

	/// <summary>Information about a 3D collision, as given to OnCollisionEnter and the like (made by whoever reports the collision).</summary>
	public class Collision
	{
		private readonly ContactPoint[] m_Contacts;

		public Collision(Collider collider, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			m_Contacts = contacts ?? new ContactPoint[0];
		}

		public Collider collider { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get { return m_Contacts; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>Information about a 2D collision, as given to OnCollisionEnter2D and the like (made by whoever reports the collision).</summary>
	public class Collision2D
	{
		private readonly ContactPoint2D[] m_Contacts;

		public Collision2D(Collider2D collider, Vector2 relativeVelocity, ContactPoint2D[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			m_Contacts = contacts ?? new ContactPoint2D[0];
		}

		public Collider2D collider { get; }
		public Vector2 relativeVelocity { get; }
		public ContactPoint2D[] contacts { get { return m_Contacts; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>Information about a character controller hitting a collider while moving (made by whoever reports the hit).</summary>
	public class ControllerColliderHit
	{
		public ControllerColliderHit(CharacterController controller, Collider collider, Vector3 point, Vector3 normal)
		{
			this.controller = controller;
			this.collider = collider;
			this.point = point;
			this.normal = normal;
		}

		public CharacterController controller { get; }
		public Collider collider { get; }
		public Vector3 point { get; }
		public Vector3 normal { get; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
	#endregion

	/// <summary>Small geometry shared by the colliders and renderers of the stand-in.</summary>
	internal static class ShapeMath
	{
		/// <summary>The world box around a local box (center, full size) of the transform.</summary>
		internal static Bounds WorldBounds(Transform transform, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for(int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					(i & 1) == 0 ? -e.x : e.x,
					(i & 2) == 0 ? -e.y : e.y,
					(i & 4) == 0 ? -e.z : e.z);
				b.Encapsulate(transform.TransformPoint(center + corner));
			}
			return b;
		}

		/// <summary>The world length of the transform's unit axes (its lossy scale, unsigned).</summary>
		internal static Vector3 ScaleOf(Transform transform)
		{
			Vector3 o = transform.TransformPoint(Vector3.zero);
			return new Vector3(
				(transform.TransformPoint(Vector3.right) - o).magnitude,
				(transform.TransformPoint(Vector3.up) - o).magnitude,
				(transform.TransformPoint(Vector3.forward) - o).magnitude);
		}

		internal static float MaxScale(Transform transform)
		{
			Vector3 s = ScaleOf(transform);
			return Mathf.Max(s.x, Mathf.Max(s.y, s.z));
		}

		/// <summary>The local box of a capsule along the axis (0 = x, 1 = y, 2 = z).</summary>
		internal static Vector3 CapsuleSize(float radius, float height, int direction)
		{
			float d = radius * 2;
			float h = Mathf.Max(height, d);
			return direction == 0 ? new Vector3(h, d, d) : (direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d));
		}
	}
}
