using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Raycasts using 3D and/or 2D physics, depending on the raycast type.
	/// </summary>
	public static class RaycastHelper
	{
		/// <summary>
		/// Casts a ray and gets the first hit.
		/// 2D raycasts only use the X and Y axes of the origin and direction.
		/// </summary>
		/// <param name="type">The raycast type, e.g. only 3D or 2D first.</param>
		/// <param name="origin">The origin of the ray.</param>
		/// <param name="direction">The direction of the ray.</param>
		/// <param name="output">The hit, null if nothing was hit.</param>
		/// <param name="distance">The maximum distance of the ray.</param>
		/// <param name="layerMask">The layers that can be hit.</param>
		/// <returns>True if something was hit.</returns>
		public static bool Raycast(RaycastType type, Vector3 origin, Vector3 direction, out RaycastOutput output, float distance, int layerMask)
		{
			return Raycast(type, origin, direction, out output, distance, layerMask, false);
		}

		/// <summary>
		/// Casts a ray and gets the first hit, optionally with texture coordinates of 3D hits.
		/// </summary>
		public static bool Raycast(RaycastType type, Vector3 origin, Vector3 direction, out RaycastOutput output, float distance, int layerMask, bool storeCoords)
		{
			output = null;
			if(RaycastType.Only3D == type)
			{
				return Raycast3D(origin, direction, out output, distance, layerMask, storeCoords);
			}
			else if(RaycastType.Only2D == type)
			{
				return Raycast2D(origin, direction, out output, distance, layerMask);
			}
			else if(RaycastType.First3D == type)
			{
				return Raycast3D(origin, direction, out output, distance, layerMask, storeCoords) ||
					Raycast2D(origin, direction, out output, distance, layerMask);
			}
			else if(RaycastType.First2D == type)
			{
				return Raycast2D(origin, direction, out output, distance, layerMask) ||
					Raycast3D(origin, direction, out output, distance, layerMask, storeCoords);
			}
			return false;
		}

		/// <summary>
		/// Casts a ray and gets all hits, ordered by distance. With a 'first' raycast type, the 2nd
		/// physics are only used if the 1st didn't hit anything.
		/// </summary>
		/// <returns>A new list of the hits, empty if nothing was hit.</returns>
		public static List<RaycastOutput> RaycastAll(RaycastType type, Vector3 origin, Vector3 direction, float distance, int layerMask, bool storeCoords)
		{
			List<RaycastOutput> list = new List<RaycastOutput>();
			if(RaycastType.Only3D == type)
			{
				RaycastAll3D(list, origin, direction, distance, layerMask, storeCoords);
			}
			else if(RaycastType.Only2D == type)
			{
				RaycastAll2D(list, origin, direction, distance, layerMask);
			}
			else if(RaycastType.First3D == type)
			{
				RaycastAll3D(list, origin, direction, distance, layerMask, storeCoords);
				if(list.Count == 0)
				{
					RaycastAll2D(list, origin, direction, distance, layerMask);
				}
			}
			else if(RaycastType.First2D == type)
			{
				RaycastAll2D(list, origin, direction, distance, layerMask);
				if(list.Count == 0)
				{
					RaycastAll3D(list, origin, direction, distance, layerMask, storeCoords);
				}
			}
			list.Sort(CompareDistance);
			return list;
		}

		private static bool Raycast3D(Vector3 origin, Vector3 direction, out RaycastOutput output, float distance, int layerMask, bool storeCoords)
		{
			RaycastHit hit;
			if(Physics.Raycast(origin, direction, out hit, distance, layerMask))
			{
				output = new RaycastOutput(hit, storeCoords);
				return true;
			}
			output = null;
			return false;
		}

		private static bool Raycast2D(Vector3 origin, Vector3 direction, out RaycastOutput output, float distance, int layerMask)
		{
			RaycastHit2D hit = Physics2D.Raycast(origin, direction, distance, layerMask);
			if(hit.collider != null)
			{
				output = new RaycastOutput(hit);
				return true;
			}
			output = null;
			return false;
		}

		private static void RaycastAll3D(List<RaycastOutput> list, Vector3 origin, Vector3 direction, float distance, int layerMask, bool storeCoords)
		{
			RaycastHit[] hits = Physics.RaycastAll(origin, direction, distance, layerMask);
			for(int i = 0; i < hits.Length; i++)
			{
				list.Add(new RaycastOutput(hits[i], storeCoords));
			}
		}

		private static void RaycastAll2D(List<RaycastOutput> list, Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit2D[] hits = Physics2D.RaycastAll(origin, direction, distance, layerMask);
			for(int i = 0; i < hits.Length; i++)
			{
				if(hits[i].collider != null)
				{
					list.Add(new RaycastOutput(hits[i]));
				}
			}
		}

		private static int CompareDistance(RaycastOutput x, RaycastOutput y)
		{
			return x.distance.CompareTo(y.distance);
		}
	}
}
