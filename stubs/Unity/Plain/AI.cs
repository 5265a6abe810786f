// Part of the stand-in for the Unity engine: UnityEngine.AI (NavMesh, NavMeshAgent, NavMeshPath); no nav mesh is baked, paths are straight lines.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0,
		LowQualityObstacleAvoidance = 1,
		MedQualityObstacleAvoidance = 2,
		GoodQualityObstacleAvoidance = 3,
		HighQualityObstacleAvoidance = 4
	}

	/// <summary>The result of a nav mesh query.</summary>
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	/// <summary>A path: its corner points and status.</summary>
	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		internal NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

		public NavMeshPath()
		{
		}

		public Vector3[] corners
		{
			get { return (Vector3[])m_Corners.Clone(); }
		}

		public NavMeshPathStatus status
		{
			get { return m_Status; }
		}

		/// <summary>The straight path between two points (no nav mesh, nothing in the way).</summary>
		internal void SetStraight(Vector3 from, Vector3 to)
		{
			m_Corners = new Vector3[] { from, to };
			m_Status = NavMeshPathStatus.PathComplete;
		}
	}

	/// <summary>
	/// Nav mesh queries. No nav mesh data exists in the stand-in, so sampling finds nothing.
	/// </summary>
	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			hit.distance = float.PositiveInfinity;
			return false;
		}
	}

	/// <summary>
	/// A nav mesh agent: holds its settings, destination and path. Paths are the straight line
	/// to the destination; the agent does not move by itself (Move and Warp move the transform).
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		private NavMeshPath m_Path = new NavMeshPath();
		private readonly Dictionary<int, float> areaCosts = new Dictionary<int, float>();
		private Vector3 m_Destination;

		public float speed = 3.5f;
		public float angularSpeed = 120;
		public float acceleration = 8;
		public float stoppingDistance;
		public float radius = 0.5f;
		public float height = 2;
		public float baseOffset;
		public int avoidancePriority = 50;
		public int areaMask = NavMesh.AllAreas;
		public bool isStopped;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

		/// <summary>Everywhere counts as walkable: an enabled agent on an active object is on the nav mesh.</summary>
		public bool isOnNavMesh
		{
			get { return isActiveAndEnabled; }
		}

		/// <summary>There are no off-mesh links.</summary>
		public bool isOnOffMeshLink
		{
			get { return false; }
		}

		public bool hasPath
		{
			get { return m_Path.m_Status != NavMeshPathStatus.PathInvalid && m_Path.m_Corners.Length > 0; }
		}

		public NavMeshPathStatus pathStatus
		{
			get { return m_Path.m_Status; }
		}

		public NavMeshPath path
		{
			get
			{
				NavMeshPath copy = new NavMeshPath();
				copy.m_Corners = (Vector3[])m_Path.m_Corners.Clone();
				copy.m_Status = m_Path.m_Status;
				return copy;
			}
			set { SetPath(value); }
		}

		public Vector3 destination
		{
			get { return m_Destination; }
			set { SetDestination(value); }
		}

		/// <summary>The distance from the agent along the rest of the path (straight: to the last corner).</summary>
		public float remainingDistance
		{
			get
			{
				if(!hasPath)
				{
					return 0;
				}
				return Vector3.Distance(transform.position, m_Path.m_Corners[m_Path.m_Corners.Length - 1]);
			}
		}

		public bool SetDestination(Vector3 target)
		{
			if(!isOnNavMesh)
			{
				return false;
			}
			m_Destination = target;
			m_Path.SetStraight(transform.position, target);
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			if(path == null || !isOnNavMesh)
			{
				return false;
			}
			path.SetStraight(transform.position, targetPosition);
			return true;
		}

		public bool SetPath(NavMeshPath path)
		{
			if(path == null || path.m_Corners.Length == 0 || !isOnNavMesh)
			{
				ResetPath();
				return false;
			}
			m_Path = new NavMeshPath();
			m_Path.m_Corners = (Vector3[])path.m_Corners.Clone();
			m_Path.m_Status = path.m_Status;
			m_Destination = m_Path.m_Corners[m_Path.m_Corners.Length - 1];
			return true;
		}

		public void ResetPath()
		{
			m_Path = new NavMeshPath();
		}

		public void Move(Vector3 offset)
		{
			transform.position = transform.position + offset;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		/// <summary>Nothing is in the way: the ray reaches the target, so nothing is hit.</summary>
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			hit = new NavMeshHit();
			hit.position = targetPosition;
			hit.distance = Vector3.Distance(transform.position, targetPosition);
			return false;
		}

		/// <summary>No nav mesh: no edge is found.</summary>
		public bool FindClosestEdge(out NavMeshHit hit)
		{
			hit = new NavMeshHit();
			hit.position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			hit.distance = float.PositiveInfinity;
			return false;
		}

		public float GetAreaCost(int areaIndex)
		{
			float cost;
			return this.areaCosts.TryGetValue(areaIndex, out cost) ? cost : 1;
		}

		public void SetAreaCost(int areaIndex, float areaCost)
		{
			this.areaCosts[areaIndex] = areaCost;
		}

		public void ActivateCurrentOffMeshLink(bool activated)
		{
		}

		public void CompleteOffMeshLink()
		{
		}
	}
}
