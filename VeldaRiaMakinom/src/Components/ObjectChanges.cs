using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Measures how a game object's transform changes: position, rotation and scale changes,
	/// velocity, horizontal and vertical speed and the last move direction. The changes are kept
	/// separately for Update, LateUpdate and FixedUpdate, so a schematic reads the changes of its
	/// own update type. Added automatically (e.g. by speed values) when needed.
	/// </summary>
	[AddComponentMenu("Makinom/Object Changes")]
	public class ObjectChanges : MonoBehaviour
	{
		/// <summary>
		/// The changes of a transform between two calls of one update type.
		/// </summary>
		public class Changes
		{
			/// <summary>
			/// The position change in world space since the last update.
			/// </summary>
			public Vector3 positionChange = Vector3.zero;

			/// <summary>
			/// The rotation change (Euler angles, -180 to 180 per axis) since the last update.
			/// </summary>
			public Vector3 rotationChange = Vector3.zero;

			/// <summary>
			/// The local scale change since the last update.
			/// </summary>
			public Vector3 scaleChange = Vector3.zero;

			/// <summary>
			/// The local position change since the last update.
			/// </summary>
			public Vector3 localPositionChange = Vector3.zero;

			/// <summary>
			/// The local rotation change (Euler angles, -180 to 180 per axis) since the last update.
			/// </summary>
			public Vector3 localRotationChange = Vector3.zero;

			/// <summary>
			/// The normalized direction of the last real move in the object's local space. It's
			/// kept while the object doesn't move.
			/// </summary>
			public Vector3 localLastDirection = Vector3.zero;

			/// <summary>
			/// The velocity in world units per second.
			/// </summary>
			public Vector3 velocity = Vector3.zero;

			/// <summary>
			/// The speed on the horizontal plane (game settings) in world units per second.
			/// </summary>
			public float horizontalSpeed = 0;

			/// <summary>
			/// The speed along the vertical axis (Y, or Z on an XY plane) in world units per
			/// second, negative when moving down.
			/// </summary>
			public float verticalSpeed = 0;

			protected Vector3 lastPosition = Vector3.zero;

			protected Vector3 lastEulerAngles = Vector3.zero;

			protected Vector3 lastScale = Vector3.one;

			protected Vector3 lastLocalPosition = Vector3.zero;

			protected Vector3 lastLocalEulerAngles = Vector3.zero;

			public Changes()
			{
			}

			/// <summary>
			/// Stores the transform's current values as the start for the next changes.
			/// </summary>
			public virtual void Init(Transform transform)
			{
				this.lastPosition = transform.position;
				this.lastEulerAngles = transform.eulerAngles;
				this.lastScale = transform.localScale;
				this.lastLocalPosition = transform.localPosition;
				this.lastLocalEulerAngles = transform.localEulerAngles;
			}

			/// <summary>
			/// Finds the changes since the last call.
			/// </summary>
			/// <param name="transform">The transform.</param>
			/// <param name="delta">The time in seconds since the last call.</param>
			public virtual void Update(Transform transform, float delta)
			{
				this.positionChange = transform.position - this.lastPosition;
				this.rotationChange = DeltaAngles(this.lastEulerAngles, transform.eulerAngles);
				this.scaleChange = transform.localScale - this.lastScale;
				this.localPositionChange = transform.localPosition - this.lastLocalPosition;
				this.localRotationChange = DeltaAngles(this.lastLocalEulerAngles, transform.localEulerAngles);

				if(this.positionChange != Vector3.zero)
				{
					this.localLastDirection = transform.InverseTransformDirection(this.positionChange).normalized;
				}

				if(delta > 0)
				{
					this.velocity = this.positionChange / delta;
					if(Maki.Initialized && HorizontalPlaneType.XY == Maki.GameSettings.horizontalPlane)
					{
						this.horizontalSpeed = new Vector2(this.velocity.x, this.velocity.y).magnitude;
						this.verticalSpeed = this.velocity.z;
					}
					else
					{
						this.horizontalSpeed = new Vector2(this.velocity.x, this.velocity.z).magnitude;
						this.verticalSpeed = this.velocity.y;
					}
				}
				this.Init(transform);
			}

			protected static Vector3 DeltaAngles(Vector3 from, Vector3 to)
			{
				return new Vector3(
					Mathf.DeltaAngle(from.x, to.x),
					Mathf.DeltaAngle(from.y, to.y),
					Mathf.DeltaAngle(from.z, to.z));
			}
		}

		protected Changes updateChanges = new Changes();

		protected Changes lateUpdateChanges = new Changes();

		protected Changes fixedUpdateChanges = new Changes();

		protected virtual void Awake()
		{
			this.updateChanges.Init(this.transform);
			this.lateUpdateChanges.Init(this.transform);
			this.fixedUpdateChanges.Init(this.transform);
		}

		protected virtual void Update()
		{
			this.updateChanges.Update(this.transform, Time.deltaTime);
		}

		protected virtual void LateUpdate()
		{
			this.lateUpdateChanges.Update(this.transform, Time.deltaTime);
		}

		protected virtual void FixedUpdate()
		{
			this.fixedUpdateChanges.Update(this.transform, Time.fixedDeltaTime);
		}

		/// <summary>
		/// The changes measured in an update type.
		/// </summary>
		/// <param name="updateType">The update type (e.g. a schematic's update type).</param>
		public virtual Changes GetChanges(MachineUpdateType updateType)
		{
			if(MachineUpdateType.LateUpdate == updateType)
			{
				return this.lateUpdateChanges;
			}
			else if(MachineUpdateType.FixedUpdate == updateType)
			{
				return this.fixedUpdateChanges;
			}
			return this.updateChanges;
		}

		/*
		============================================================================
		Default changes (Update)
		============================================================================
		*/
		public virtual Vector3 PositionChange
		{
			get { return this.updateChanges.positionChange; }
		}

		public virtual Vector3 RotationChange
		{
			get { return this.updateChanges.rotationChange; }
		}

		public virtual Vector3 ScaleChange
		{
			get { return this.updateChanges.scaleChange; }
		}

		public virtual Vector3 LocalPositionChange
		{
			get { return this.updateChanges.localPositionChange; }
		}

		public virtual Vector3 LocalRotationChange
		{
			get { return this.updateChanges.localRotationChange; }
		}

		/// <summary>
		/// The local direction of the last move. Setting it sets it for all update types.
		/// </summary>
		public virtual Vector3 LocalLastDirection
		{
			get { return this.updateChanges.localLastDirection; }
			set
			{
				this.updateChanges.localLastDirection = value;
				this.lateUpdateChanges.localLastDirection = value;
				this.fixedUpdateChanges.localLastDirection = value;
			}
		}

		public virtual Vector3 Velocity
		{
			get { return this.updateChanges.velocity; }
		}

		public virtual float HorizontalSpeed
		{
			get { return this.updateChanges.horizontalSpeed; }
		}

		public virtual float VerticalSpeed
		{
			get { return this.updateChanges.verticalSpeed; }
		}
	}
}
