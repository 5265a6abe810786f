using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Moves a game object along the waypoints of a waypoint path, in a time or at a speed,
	/// optionally waiting at each waypoint. An open path is followed once to its end; a closed
	/// (looping) path is followed until a new path is followed. The finish callback is called when
	/// the path was followed one time. The move can be paused and reversed while it runs.
	/// </summary>
	[AddComponentMenu("")]
	public class WaypointPathMover : BaseMoverComponent
	{
		protected WaypointPathComponent path = null;

		protected MoveComponentSettings.Instance mover = null;

		/// <summary>
		/// The speed in world units per second.
		/// </summary>
		protected float speed = 0;

		protected float pointTimeout = 0;

		protected GravityType gravityType = GravityType.None;

		protected PathRotationSettings rotationSettings = null;

		protected Transform lookAt = null;

		protected Vector3 rotation = Vector3.zero;

		protected float smooth = 0;

		protected bool following = false;

		protected bool reverse = false;

		protected bool pause = false;

		/// <summary>
		/// The index of the waypoint the object moves to.
		/// </summary>
		protected int targetIndex = 0;

		/// <summary>
		/// The time left waiting at the reached waypoint.
		/// </summary>
		protected float waitTime = 0;

		/// <summary>
		/// The waypoints left to reach until the path was followed one time.
		/// </summary>
		protected int passPoints = 0;

		/// <summary>
		/// Pauses or resumes following the path.
		/// </summary>
		public virtual bool Pause
		{
			get { return this.pause; }
			set { this.pause = value; }
		}

		/// <summary>
		/// Follows the path in reverse order (last to first waypoint). Changing it while following
		/// turns the object back to the waypoint it came from.
		/// </summary>
		public virtual bool Reverse
		{
			get { return this.reverse; }
			set
			{
				if(this.reverse != value)
				{
					this.reverse = value;
					if(this.following && this.path != null)
					{
						int back = this.NextIndex(this.targetIndex);
						if(back >= 0)
						{
							this.targetIndex = back;
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows a path in a time: the speed is the length of one pass (from the object's
		/// position over the waypoints) divided by the time.
		/// </summary>
		/// <param name="path">The waypoint path.</param>
		/// <param name="mover">The move component used to change the position.</param>
		/// <param name="startSettings">Where the object starts following the path.</param>
		/// <param name="time">The time in seconds.</param>
		/// <param name="pointTimeout">The time in seconds waited at each waypoint.</param>
		/// <param name="gravityType">The gravity added to the move.</param>
		/// <param name="rotationSettings">How the object is rotated, null doesn't rotate it.</param>
		/// <param name="lookAt">The object looked at (rotation type 'Look At Object').</param>
		/// <param name="rotation">The rotation (rotation type 'Value').</param>
		/// <param name="smooth">Smooths rotation changes when above 0 (higher is faster).</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also moves while the game is paused.</param>
		/// <param name="notifyFinished">Called when the path was followed one time.</param>
		public virtual void FollowTime(WaypointPathComponent path, MoveComponentSettings.Instance mover, PathStartSettings startSettings,
			float time, float pointTimeout, GravityType gravityType, PathRotationSettings rotationSettings, Transform lookAt,
			Vector3 rotation, float smooth, GetFloat deltaTime, bool inPause, Notify notifyFinished)
		{
			if(this.Init(path, mover, startSettings, pointTimeout, gravityType, rotationSettings, lookAt, rotation, smooth, deltaTime, inPause, notifyFinished))
			{
				this.speed = time > 0 ? this.GetPassLength() / time : Mathf.Infinity;
			}
		}

		/// <summary>
		/// Follows a path at a speed.
		/// </summary>
		/// <param name="path">The waypoint path.</param>
		/// <param name="mover">The move component used to change the position.</param>
		/// <param name="startSettings">Where the object starts following the path.</param>
		/// <param name="speed">The speed in world units per second.</param>
		/// <param name="pointTimeout">The time in seconds waited at each waypoint.</param>
		/// <param name="gravityType">The gravity added to the move.</param>
		/// <param name="rotationSettings">How the object is rotated, null doesn't rotate it.</param>
		/// <param name="lookAt">The object looked at (rotation type 'Look At Object').</param>
		/// <param name="rotation">The rotation (rotation type 'Value').</param>
		/// <param name="smooth">Smooths rotation changes when above 0 (higher is faster).</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also moves while the game is paused.</param>
		/// <param name="notifyFinished">Called when the path was followed one time.</param>
		public virtual void FollowSpeed(WaypointPathComponent path, MoveComponentSettings.Instance mover, PathStartSettings startSettings,
			float speed, float pointTimeout, GravityType gravityType, PathRotationSettings rotationSettings, Transform lookAt,
			Vector3 rotation, float smooth, GetFloat deltaTime, bool inPause, Notify notifyFinished)
		{
			if(this.Init(path, mover, startSettings, pointTimeout, gravityType, rotationSettings, lookAt, rotation, smooth, deltaTime, inPause, notifyFinished))
			{
				this.speed = Mathf.Max(0, speed);
			}
		}

		protected virtual bool Init(WaypointPathComponent path, MoveComponentSettings.Instance mover, PathStartSettings startSettings,
			float pointTimeout, GravityType gravityType, PathRotationSettings rotationSettings, Transform lookAt,
			Vector3 rotation, float smooth, GetFloat deltaTime, bool inPause, Notify notifyFinished)
		{
			this.following = false;
			this.InitChange(deltaTime, inPause, notifyFinished != null ? new Notify[] { notifyFinished } : null);
			if(path == null || path.Count == 0)
			{
				this.FireFinished();
				return false;
			}

			this.path = path;
			this.mover = mover;
			this.pointTimeout = pointTimeout;
			this.gravityType = gravityType;
			this.rotationSettings = rotationSettings;
			this.lookAt = lookAt;
			this.rotation = rotation;
			this.smooth = smooth;
			this.pause = false;
			this.waitTime = 0;

			this.reverse = startSettings != null && startSettings.reverse;
			if(startSettings != null && startSettings.startNearest)
			{
				this.targetIndex = path.FindNearestIndex(this.transform.position);
			}
			else
			{
				this.targetIndex = Mathf.Clamp(startSettings != null ? startSettings.startIndex : 0, 0, path.Count - 1);
			}

			// a closed path is followed once when the start waypoint is reached again
			if(path.loop)
			{
				this.passPoints = path.Count + 1;
			}
			else
			{
				this.passPoints = this.reverse ? this.targetIndex + 1 : path.Count - this.targetIndex;
			}
			this.following = true;
			return true;
		}

		/// <summary>
		/// The index after a waypoint in the current direction, -1 past the end of an open path.
		/// </summary>
		protected virtual int NextIndex(int index)
		{
			int count = this.path.Count;
			index += this.reverse ? -1 : 1;
			if(this.path.loop)
			{
				return (index + count) % count;
			}
			return index >= 0 && index < count ? index : -1;
		}

		/// <summary>
		/// The length of one pass from the object's position over the waypoints left in the pass.
		/// </summary>
		protected virtual float GetPassLength()
		{
			float length = 0;
			Vector3 position = this.transform.position;
			int index = this.targetIndex;
			for(int i = 0; i < this.passPoints && index >= 0; i++)
			{
				Vector3 point = this.path.GetPosition(index);
				length += Vector3.Distance(position, point);
				position = point;
				index = this.NextIndex(index);
			}
			return length;
		}

		/// <summary>
		/// The gravity added to the move per second (GravityType only names 'None' so far; any
		/// other type adds the physics gravity).
		/// </summary>
		protected virtual Vector3 GetGravity()
		{
			return GravityType.None == this.gravityType ? Vector3.zero : Physics.gravity;
		}

		protected virtual void Update()
		{
			if(this.following && !this.pause)
			{
				if(this.path == null)
				{
					this.following = false;
					return;
				}
				float delta = this.GetDelta();
				if(delta > 0)
				{
					this.Move(delta);
				}
			}
		}

		/// <summary>
		/// Moves toward the target waypoint by one step of the delta time.
		/// </summary>
		protected virtual void Move(float delta)
		{
			if(this.waitTime > 0)
			{
				this.waitTime -= delta;
				this.Rotate(delta);
				return;
			}

			Vector3 gravity = this.GetGravity();
			Vector3 position = this.transform.position;
			Vector3 direction = this.path.GetPosition(this.targetIndex) - position;
			// with gravity the height is left to the gravity, only the horizontal distance counts
			if(gravity != Vector3.zero)
			{
				direction -= Vector3.Project(direction, gravity);
			}
			float distance = direction.magnitude;
			float step = this.speed * delta;

			Vector3 change = distance > 0 ? direction / distance * Mathf.Min(step, distance) : Vector3.zero;
			change += gravity * delta;
			if(change != Vector3.zero)
			{
				if(this.mover != null)
				{
					this.mover.ChangePosition(change);
				}
				else
				{
					this.transform.position += change;
				}
			}
			this.Rotate(delta);

			if(step >= distance)
			{
				this.WaypointReached();
			}
		}

		/// <summary>
		/// Goes on to the next waypoint, waits at the waypoint, and tells when the path was
		/// followed one time.
		/// </summary>
		protected virtual void WaypointReached()
		{
			this.waitTime = this.pointTimeout;
			this.passPoints--;
			int next = this.NextIndex(this.targetIndex);
			if(this.passPoints == 0 || next < 0)
			{
				this.passPoints = -1;
				this.FireFinished();
				if(!this.path.loop)
				{
					this.following = false;
					return;
				}
			}
			if(next >= 0)
			{
				this.targetIndex = next;
			}
		}

		/// <summary>
		/// Rotates the object to the rotation value or to look at the look at object, smoothed
		/// when the smooth value is above 0.
		/// </summary>
		protected virtual void Rotate(float delta)
		{
			if(this.rotationSettings != null)
			{
				Quaternion target = this.transform.rotation;
				if(PathRotationType.Value == this.rotationSettings.type)
				{
					target = Quaternion.Euler(this.rotation);
				}
				else if(PathRotationType.LookAtObject == this.rotationSettings.type && this.lookAt != null)
				{
					Vector3 look = this.lookAt.position - this.transform.position;
					if(look != Vector3.zero)
					{
						target = Quaternion.LookRotation(look, Vector3.up);
					}
				}
				this.transform.rotation = this.smooth > 0 ?
					Quaternion.Slerp(this.transform.rotation, target, this.smooth * delta) :
					target;
			}
		}
	}
}
