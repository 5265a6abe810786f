using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A path of waypoints that game objects follow (see the 'Follow Path' node). The waypoints
	/// are the set transforms, or the child objects when none are set.
	/// </summary>
	[AddComponentMenu("Makinom/Waypoint Path")]
	public class WaypointPathComponent : MonoBehaviour
	{
		[Tooltip("The waypoints of the path in order.\nIf none are set, the child objects are used.")]
		public Transform[] waypoint = new Transform[0];

		[Tooltip("The path is closed, i.e. after the last waypoint it goes on to the first waypoint.\nObjects following a closed path keep following it.")]
		public bool loop = false;

		/// <summary>
		/// The number of waypoints.
		/// </summary>
		public virtual int Count
		{
			get { return this.waypoint.Length > 0 ? this.waypoint.Length : this.transform.childCount; }
		}

		/// <summary>
		/// The position of a waypoint.
		/// </summary>
		/// <param name="index">The index of the waypoint.</param>
		public virtual Vector3 GetPosition(int index)
		{
			Transform point = this.waypoint.Length > 0 ? this.waypoint[index] : this.transform.GetChild(index);
			return point != null ? point.position : this.transform.position;
		}

		/// <summary>
		/// The index of the waypoint nearest to a position, -1 without waypoints.
		/// </summary>
		/// <param name="position">The position.</param>
		public virtual int FindNearestIndex(Vector3 position)
		{
			int index = -1;
			float distance = Mathf.Infinity;
			for(int i = 0; i < this.Count; i++)
			{
				float check = Vector3.Distance(position, this.GetPosition(i));
				if(check < distance)
				{
					distance = check;
					index = i;
				}
			}
			return index;
		}

		/// <summary>
		/// The position on the path (on the lines between the waypoints) nearest to a position.
		/// Without waypoints it's the path object's position.
		/// </summary>
		/// <param name="position">The position.</param>
		public virtual Vector3 FindNearestPosition(Vector3 position)
		{
			int count = this.Count;
			if(count == 0)
			{
				return this.transform.position;
			}
			else if(count == 1)
			{
				return this.GetPosition(0);
			}

			Vector3 nearest = this.GetPosition(0);
			float distance = Mathf.Infinity;
			int segments = this.loop ? count : count - 1;
			for(int i = 0; i < segments; i++)
			{
				Vector3 start = this.GetPosition(i);
				Vector3 end = this.GetPosition((i + 1) % count);
				Vector3 line = end - start;
				float t = line.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(position - start, line) / line.sqrMagnitude) : 0;
				Vector3 point = start + line * t;
				float check = Vector3.Distance(position, point);
				if(check < distance)
				{
					distance = check;
					nearest = point;
				}
			}
			return nearest;
		}
	}
}
