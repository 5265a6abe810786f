// Part of the stand-in for the Unity engine: physics queries (raycasts, shape casts, overlaps), tested against the bounds of the enabled colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
	public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

	/// <summary>A hit of a 3D query. The collider's box stands for its shape, so mesh coordinates stay zero.</summary>
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Vector3 barycentricCoord { get; set; }
		/// <summary>
		/// Fixed at -1 for every hit in this stub; Unity gives the index of the triangle that was
		/// hit when the collider is a MeshCollider, and -1 only for other colliders.
		/// </summary>
		public int triangleIndex { get { return -1; } }
		public Vector2 textureCoord { get { return Vector2.zero; } }
		public Vector2 textureCoord2 { get { return Vector2.zero; } }
		public Vector2 lightmapCoord { get { return Vector2.zero; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	/// <summary>A hit of a 2D query; true when something was hit.</summary>
	public struct RaycastHit2D
	{
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public Vector2 centroid { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static partial class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool queriesHitTriggers = true;

		#region Colliders
		/// <summary>The colliders a query may find: enabled, on an active object, in the mask, triggers as asked.</summary>
		private static List<Collider> Candidates(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			bool triggers = queryTriggerInteraction == QueryTriggerInteraction.Collide ||
				(queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			List<Collider> list = new List<Collider>();
			foreach(Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if(collider != null && collider.enabled && collider.gameObject.activeInHierarchy &&
					(layerMask & (1 << collider.gameObject.layer)) != 0 &&
					(triggers || !collider.isTrigger))
				{
					list.Add(collider);
				}
			}
			return list;
		}

		/// <summary>
		/// Where a ray enters the box grown by halfExtents (the swept shape), with the face normal.
		/// A ray starting inside the box finds nothing, as with Unity's colliders.
		/// </summary>
		internal static bool CastBox(Bounds box, Vector3 halfExtents, Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.zero;
			Vector3 min = box.min - halfExtents;
			Vector3 max = box.max + halfExtents;
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for(int i = 0; i < 3; i++)
			{
				float o = origin[i], d = direction[i], lo = min[i], hi = max[i];
				if(Mathf.Abs(d) < 1e-8f)
				{
					if(o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				float s = -1;
				if(t1 > t2)
				{
					float tmp = t1; t1 = t2; t2 = tmp;
					s = 1;
				}
				if(t1 > tEnter)
				{
					tEnter = t1;
					axis = i;
					sign = s;
				}
				tExit = Mathf.Min(tExit, t2);
				if(tEnter > tExit)
				{
					return false;
				}
			}
			if(axis < 0 || tEnter < 0 || tEnter > maxDistance)
			{
				return false;
			}
			distance = tEnter;
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			normal = n;
			return true;
		}

		private static List<RaycastHit> Cast(Vector3 origin, Vector3 halfExtents, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if(dir == Vector3.zero)
			{
				return hits;
			}
			foreach(Collider collider in Candidates(layerMask, queryTriggerInteraction))
			{
				float distance;
				Vector3 normal;
				// A ray that passes a sphere or capsule collider but crosses a corner of its
				// bounds counts as a hit here, whereas Unity tests the collider's real shape and
				// would report nothing.
				Bounds b = collider.bounds;
				if(CastBox(b, halfExtents, origin, dir, maxDistance, out distance, out normal))
				{
					RaycastHit hit = new RaycastHit();
					hit.collider = collider;
					hit.distance = distance;
					hit.normal = normal;
					// the touching point lies on the collider's box
					hit.point = b.ClosestPoint(origin + dir * distance);
					hits.Add(hit);
				}
			}
			// Hits come back nearest first in this stub; Unity leaves the order of the RaycastAll
			// and other cast-all results undefined, so code that depends on this order may behave
			// differently there.
			hits.Sort((a, c) => a.distance.CompareTo(c.distance));
			return hits;
		}

		private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		/// <summary>The axis-aligned box around a box of the given half size and rotation.</summary>
		private static Vector3 RotatedHalfExtents(Vector3 halfExtents, Quaternion orientation)
		{
			Vector3 x = orientation * new Vector3(halfExtents.x, 0, 0);
			Vector3 y = orientation * new Vector3(0, halfExtents.y, 0);
			Vector3 z = orientation * new Vector3(0, 0, halfExtents.z);
			return new Vector3(
				Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x),
				Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y),
				Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
		}
		#endregion

		#region Raycast
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return First(Cast(origin, Vector3.zero, direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, Vector3.zero, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 dir = end - start;
			return Raycast(start, dir, out hitInfo, dir.magnitude, layerMask, queryTriggerInteraction);
		}
		#endregion

		#region Shape casts
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			// The sphere is swept as a cube whose half size is the radius, so the cube's corners
			// can touch colliders that Unity's swept sphere would miss.
			return First(Cast(origin, new Vector3(radius, radius, radius), direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, new Vector3(radius, radius, radius), direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			// The oriented box is swept as the axis-aligned box around it, which Unity does not
			// do. For example, a cube of half size 1 turned 45 degrees about y is swept with x and
			// z half sizes of about 1.41 instead of 1.
			return First(Cast(center, RotatedHalfExtents(halfExtents, orientation), direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(center, RotatedHalfExtents(halfExtents, orientation), direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		/// <summary>The capsule is swept as the box around it (centred between its two points).</summary>
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 half = CapsuleHalfExtents(point1, point2, radius);
			return First(Cast((point1 + point2) * 0.5f, half, direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 half = CapsuleHalfExtents(point1, point2, radius);
			return Cast((point1 + point2) * 0.5f, half, direction, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		private static Vector3 CapsuleHalfExtents(Vector3 point1, Vector3 point2, float radius)
		{
			Vector3 d = point2 - point1;
			return new Vector3(Mathf.Abs(d.x) * 0.5f + radius, Mathf.Abs(d.y) * 0.5f + radius, Mathf.Abs(d.z) * 0.5f + radius);
		}
		#endregion

		#region Overlaps
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> result = new List<Collider>();
			foreach(Collider collider in Candidates(layerMask, queryTriggerInteraction))
			{
				// The test uses the distance to the collider's bounds, not to its shape as in
				// Unity, so a sphere can overlap the empty corner of a round collider's bounds and
				// still be reported.
				if(collider.bounds.SqrDistance(position) <= radius * radius)
				{
					result.Add(collider);
				}
			}
			return result.ToArray();
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapBounds(new Bounds(center, RotatedHalfExtents(halfExtents, orientation) * 2), layerMask, queryTriggerInteraction);
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
		{
			return OverlapBox(center, halfExtents, Quaternion.identity);
		}

		public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapBounds(new Bounds((point0 + point1) * 0.5f, CapsuleHalfExtents(point0, point1, radius) * 2), layerMask, queryTriggerInteraction);
		}

		private static Collider[] OverlapBounds(Bounds area, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			List<Collider> result = new List<Collider>();
			foreach(Collider collider in Candidates(layerMask, queryTriggerInteraction))
			{
				if(collider.bounds.Intersects(area))
				{
					result.Add(collider);
				}
			}
			return result.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
		}

		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapBox(center, halfExtents, orientation, layerMask, queryTriggerInteraction).Length > 0;
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return OverlapCapsule(start, end, radius, layerMask, queryTriggerInteraction).Length > 0;
		}
		#endregion
	}

	public static partial class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool queriesHitTriggers = true;
		public static bool queriesStartInColliders = true;

		#region Colliders
		private static List<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach(Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if(collider != null && collider.isActiveAndEnabled &&
					(layerMask & (1 << collider.gameObject.layer)) != 0 &&
					(queriesHitTriggers || !collider.isTrigger))
				{
					float z = collider.transform.position.z;
					if(z >= minDepth && z <= maxDepth)
					{
						list.Add(collider);
					}
				}
			}
			return list;
		}

		/// <summary>Where a 2D ray enters the rect grown by the swept shape's half size, with the edge normal.</summary>
		private static bool CastRect(Bounds box, Vector2 half, Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0;
			normal = Vector2.zero;
			Vector2 min = new Vector2(box.min.x - half.x, box.min.y - half.y);
			Vector2 max = new Vector2(box.max.x + half.x, box.max.y + half.y);
			if(origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y)
			{
				// starting inside: a hit at the start when queries start in colliders
				if(!queriesStartInColliders)
				{
					return false;
				}
				normal = -direction;
				return true;
			}
			// the rect as a flat box: the 3D slab test on the plane z = 0
			Vector3 normal3;
			Bounds flat = new Bounds(new Vector3(box.center.x, box.center.y, 0), new Vector3(box.size.x, box.size.y, 0));
			bool hit = Physics.CastBox(flat, new Vector3(half.x, half.y, 0), origin, direction, maxDistance, out distance, out normal3);
			normal = normal3;
			return hit;
		}

		private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			if(dir == Vector2.zero)
			{
				return hits;
			}
			foreach(Collider2D collider in Candidates(layerMask, minDepth, maxDepth))
			{
				float d;
				Vector2 normal;
				Bounds b = collider.bounds;
				if(CastRect(b, half, origin, dir, distance, out d, out normal))
				{
					RaycastHit2D hit = new RaycastHit2D();
					hit.collider = collider;
					hit.distance = d;
					hit.fraction = float.IsInfinity(distance) || distance <= 0 ? 0 : d / distance;
					hit.normal = normal;
					hit.centroid = origin + dir * d;
					Vector3 p = b.ClosestPoint(new Vector3(hit.centroid.x, hit.centroid.y, b.center.z));
					hit.point = new Vector2(p.x, p.y);
					hits.Add(hit);
				}
			}
			hits.Sort((a, c) => a.distance.CompareTo(c.distance));
			return hits;
		}

		private static RaycastHit2D First(List<RaycastHit2D> hits)
		{
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		private static Vector2 RotatedHalf(Vector2 size, float angle)
		{
			float rad = angle * Mathf.Deg2Rad;
			float c = Mathf.Abs(Mathf.Cos(rad)), s = Mathf.Abs(Mathf.Sin(rad));
			return new Vector2((size.x * c + size.y * s) * 0.5f, (size.x * s + size.y * c) * 0.5f);
		}
		#endregion

		#region Casts
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return First(Cast(origin, Vector2.zero, direction, distance, layerMask, minDepth, maxDepth));
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Cast(origin, Vector2.zero, direction, distance, layerMask, minDepth, maxDepth).ToArray();
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			Vector2 dir = end - start;
			return Raycast(start, dir, dir.magnitude, layerMask, minDepth, maxDepth);
		}

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			// The circle is swept as a square whose half size is the radius; Unity sweeps the
			// circle itself, so near a corner this can report hits that Unity would not.
			return First(Cast(origin, new Vector2(radius, radius), direction, distance, layerMask, minDepth, maxDepth));
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Cast(origin, new Vector2(radius, radius), direction, distance, layerMask, minDepth, maxDepth).ToArray();
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return First(Cast(origin, RotatedHalf(size, angle), direction, distance, layerMask, minDepth, maxDepth));
		}

		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Cast(origin, RotatedHalf(size, angle), direction, distance, layerMask, minDepth, maxDepth).ToArray();
		}

		/// <summary>The capsule is swept as the box around it.</summary>
		public static RaycastHit2D CapsuleCast(Vector2 origin, Vector2 size, CapsuleDirection2D capsuleDirection, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			// capsuleDirection is ignored in this stub; in Unity it decides along which axis of
			// size the capsule has its rounded ends.
			return BoxCast(origin, size, angle, direction, distance, layerMask, minDepth, maxDepth);
		}

		public static RaycastHit2D[] CapsuleCastAll(Vector2 origin, Vector2 size, CapsuleDirection2D capsuleDirection, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return BoxCastAll(origin, size, angle, direction, distance, layerMask, minDepth, maxDepth);
		}
		#endregion

		#region Overlaps
		private static List<Collider2D> OverlapRect(Vector2 min, Vector2 max, int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> result = new List<Collider2D>();
			foreach(Collider2D collider in Candidates(layerMask, minDepth, maxDepth))
			{
				Bounds b = collider.bounds;
				if(b.min.x <= max.x && b.max.x >= min.x && b.min.y <= max.y && b.max.y >= min.y)
				{
					result.Add(collider);
				}
			}
			return result;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			List<Collider2D> result = new List<Collider2D>();
			foreach(Collider2D collider in Candidates(layerMask, minDepth, maxDepth))
			{
				Bounds b = collider.bounds;
				float dx = Mathf.Max(b.min.x - point.x, 0, point.x - b.max.x);
				float dy = Mathf.Max(b.min.y - point.y, 0, point.y - b.max.y);
				if(dx * dx + dy * dy <= radius * radius)
				{
					result.Add(collider);
				}
			}
			return result.ToArray();
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			Collider2D[] all = OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			Vector2 half = RotatedHalf(size, angle);
			return OverlapRect(point - half, point + half, layerMask, minDepth, maxDepth).ToArray();
		}

		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapCapsuleAll(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			// direction is ignored here, as in CapsuleCast, and the capsule is tested as its box
			// turned by angle; Unity tests the capsule shape.
			return OverlapBoxAll(point, size, angle, layerMask, minDepth, maxDepth);
		}

		public static Collider2D OverlapCapsule(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return OverlapBox(point, size, angle, layerMask, minDepth, maxDepth);
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return OverlapRect(Vector2.Min(pointA, pointB), Vector2.Max(pointA, pointB), layerMask, minDepth, maxDepth).ToArray();
		}

		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			Collider2D[] all = OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return OverlapRect(point, point, layerMask, minDepth, maxDepth).ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			Collider2D[] all = OverlapPointAll(point, layerMask, minDepth, maxDepth);
			return all.Length > 0 ? all[0] : null;
		}
		#endregion
	}
}
