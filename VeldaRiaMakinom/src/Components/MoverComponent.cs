using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Moves a game object over several frames through its move component settings: into a
	/// direction, to a position or along animation curves. One movement runs at a time, a new one
	/// replaces it. Rigidbody movers move in FixedUpdate, all others in Update.
	/// </summary>
	[AddComponentMenu("")]
	public class MoverComponent : BaseMoverComponent
	{
		/// <summary>
		/// The kind of the running movement.
		/// </summary>
		protected enum MoveMode { None, Direction, Position, Curve }

		protected MoveMode mode = MoveMode.None;

		protected MoveComponentSettings.Instance mover = null;

		protected RotateComponentSettings.Instance rotator = null;

		protected bool faceDirection = false;

		/// <summary>
		/// The movement time in seconds and the time already moved.
		/// </summary>
		protected float time = 0;

		protected float elapsed = 0;

		#region Direction
		/// <summary>
		/// The horizontal move per second (speed included) and the vertical move per second (e.g.
		/// gravity), split by the game's horizontal plane.
		/// </summary>
		protected Vector3 horizontalMove = Vector3.zero;

		protected Vector3 verticalMove = Vector3.zero;
		#endregion

		#region Position
		protected Vector3 startPosition = Vector3.zero;

		protected Vector3 targetPosition = Vector3.zero;

		protected Interpolation.FloatInstance progress = null;
		#endregion

		#region Curve
		protected AnimationCurve xCurve = null;

		protected AnimationCurve yCurve = null;

		protected AnimationCurve zCurve = null;

		protected Vector3 multiply = Vector3.one;

		protected bool localSpace = false;

		protected Quaternion startRotation = Quaternion.identity;

		/// <summary>
		/// The length of the curves in seconds; the curves are played over the movement time.
		/// </summary>
		protected float curveTime = 0;

		/// <summary>
		/// The curve offset reached in the last frame.
		/// </summary>
		protected Vector3 lastCurveValue = Vector3.zero;
		#endregion

		/// <summary>
		/// Moves into a direction for a time. The direction's horizontal part (on the game's
		/// horizontal plane) is normalized and moved at the speed, its vertical part is moved as
		/// it is per second (e.g. Y = -9.81 for gravity).
		/// </summary>
		/// <param name="mover">The move component used to change the position.</param>
		/// <param name="direction">The direction in world space.</param>
		/// <param name="faceDirection">The object looks into the direction before moving.</param>
		/// <param name="rotator">The rotate component used to face the direction.</param>
		/// <param name="speed">The speed in world units per second.</param>
		/// <param name="time">The time in seconds.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also moves while the game is paused.</param>
		public virtual void MoveToDirection(MoveComponentSettings.Instance mover, Vector3 direction, bool faceDirection,
			RotateComponentSettings.Instance rotator, float speed, float time, GetFloat deltaTime, bool inPause)
		{
			this.Init(mover, faceDirection, rotator, time, deltaTime, inPause, null);

			this.verticalMove = Maki.Initialized && HorizontalPlaneType.XY == Maki.GameSettings.horizontalPlane ?
				new Vector3(0, 0, direction.z) : new Vector3(0, direction.y, 0);
			this.horizontalMove = (direction - this.verticalMove).normalized * speed;

			if(this.faceDirection && this.rotator != null && this.horizontalMove != Vector3.zero)
			{
				this.rotator.LookAt(this.transform.position + this.horizontalMove, Vector3.up);
			}
			this.mode = MoveMode.Direction;
			this.CheckEnd();
		}

		/// <summary>
		/// Moves to a position in a time, following the interpolation.
		/// </summary>
		/// <param name="mover">The move component used to change the position.</param>
		/// <param name="faceDirection">The object looks at the position before moving.</param>
		/// <param name="ignoreHeight">The object keeps its height (the vertical axis of the game's
		/// horizontal plane), only the horizontal position changes.</param>
		/// <param name="rotator">The rotate component used to face the position.</param>
		/// <param name="position">The target position in world space.</param>
		/// <param name="interpolation">The interpolation (linear without one).</param>
		/// <param name="time">The time in seconds, 0 moves at once.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also moves while the game is paused.</param>
		/// <param name="notifyFinished">Called when the movement ends.</param>
		public virtual void MoveToPosition(MoveComponentSettings.Instance mover, bool faceDirection, bool ignoreHeight,
			RotateComponentSettings.Instance rotator, Vector3 position, Interpolation interpolation, float time,
			GetFloat deltaTime, bool inPause, params Notify[] notifyFinished)
		{
			this.Init(mover, faceDirection, rotator, time, deltaTime, inPause, notifyFinished);

			this.startPosition = this.transform.position;
			if(ignoreHeight)
			{
				if(Maki.Initialized && HorizontalPlaneType.XY == Maki.GameSettings.horizontalPlane)
				{
					position.z = this.startPosition.z;
				}
				else
				{
					position.y = this.startPosition.y;
				}
			}
			this.targetPosition = this.mover != null ? this.mover.settings.GetLocked(position, this.transform) : position;
			this.progress = new Interpolation.FloatInstance(interpolation, 0, 1, this.time);

			if(this.faceDirection && this.rotator != null)
			{
				this.rotator.LookAt(this.targetPosition, Vector3.up);
			}
			this.mode = MoveMode.Position;
			this.CheckEnd();
		}

		/// <summary>
		/// Moves along animation curves: each axis' curve gives the offset from the start position
		/// at a curve time, multiplied by the axis' factor. A null curve doesn't move its axis.
		/// The curves are played over the movement time, e.g. curves of 2 seconds in a movement
		/// time of 4 seconds play at half speed.
		/// </summary>
		/// <param name="mover">The move component used to change the position.</param>
		/// <param name="faceDirection">The object looks into the direction it moves.</param>
		/// <param name="rotator">The rotate component used to face the direction.</param>
		/// <param name="xCurve">The X-axis curve.</param>
		/// <param name="xMultiply">The X-axis factor.</param>
		/// <param name="yCurve">The Y-axis curve.</param>
		/// <param name="yMultiply">The Y-axis factor.</param>
		/// <param name="zCurve">The Z-axis curve.</param>
		/// <param name="zMultiply">The Z-axis factor.</param>
		/// <param name="localSpace">The offsets are in the object's local space (its rotation at the start).</param>
		/// <param name="time">The movement time in seconds.</param>
		/// <param name="curveTime">The length of the curves in seconds.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also moves while the game is paused.</param>
		public virtual void MoveByCurve(MoveComponentSettings.Instance mover, bool faceDirection, RotateComponentSettings.Instance rotator,
			AnimationCurve xCurve, float xMultiply, AnimationCurve yCurve, float yMultiply, AnimationCurve zCurve, float zMultiply,
			bool localSpace, float time, float curveTime, GetFloat deltaTime, bool inPause)
		{
			this.Init(mover, faceDirection, rotator, time, deltaTime, inPause, null);

			this.xCurve = xCurve;
			this.yCurve = yCurve;
			this.zCurve = zCurve;
			this.multiply = new Vector3(xMultiply, yMultiply, zMultiply);
			this.localSpace = localSpace;
			this.startRotation = this.transform.rotation;
			this.curveTime = curveTime;
			this.lastCurveValue = this.EvaluateCurves(0);
			this.mode = MoveMode.Curve;
			this.CheckEnd();
		}

		/// <summary>
		/// Stops the running movement; its finish callbacks are called.
		/// </summary>
		public virtual void StopMoving()
		{
			if(this.mode != MoveMode.None)
			{
				if(this.mover != null)
				{
					this.mover.ZeroMove();
				}
				this.Clear();
			}
		}

		/// <summary>
		/// Ends a running movement and stores the settings of a new one.
		/// </summary>
		protected virtual void Init(MoveComponentSettings.Instance mover, bool faceDirection, RotateComponentSettings.Instance rotator,
			float time, GetFloat deltaTime, bool inPause, Notify[] notifyFinished)
		{
			this.mode = MoveMode.None;
			this.InitChange(deltaTime, inPause, notifyFinished);
			this.mover = mover;
			this.rotator = rotator;
			this.faceDirection = faceDirection;
			this.time = time;
			this.elapsed = 0;
			this.progress = null;
		}

		/// <summary>
		/// A movement without time is done at once.
		/// </summary>
		protected virtual void CheckEnd()
		{
			if(this.time <= 0)
			{
				this.Move(0);
			}
		}

		protected virtual void Clear()
		{
			this.mode = MoveMode.None;
			this.progress = null;
			this.mover = null;
			this.rotator = null;
			this.FireFinished();
		}

		protected virtual void Update()
		{
			if(this.mode != MoveMode.None &&
				(this.mover == null || !this.mover.IsRigidbody()))
			{
				this.Move(this.GetDelta());
			}
		}

		protected virtual void FixedUpdate()
		{
			if(this.mode != MoveMode.None &&
				this.mover != null && this.mover.IsRigidbody() &&
				this.CanTick)
			{
				this.Move(Time.fixedDeltaTime);
			}
		}

		/// <summary>
		/// Moves by one step of the delta time and ends the movement once its time has passed.
		/// </summary>
		/// <param name="delta">The time in seconds since the last step.</param>
		protected virtual void Move(float delta)
		{
			// the last step only uses the time that is left
			if(this.elapsed + delta > this.time)
			{
				delta = Mathf.Max(0, this.time - this.elapsed);
			}
			this.elapsed += delta;
			Vector3 change = Vector3.zero;

			if(MoveMode.Direction == this.mode)
			{
				change = (this.horizontalMove + this.verticalMove) * delta;
			}
			else if(MoveMode.Position == this.mode)
			{
				float t = this.progress.Tick(delta);
				Vector3 position = this.progress.Finished ? this.targetPosition :
					Vector3.LerpUnclamped(this.startPosition, this.targetPosition, t);
				change = position - this.transform.position;
			}
			else if(MoveMode.Curve == this.mode)
			{
				Vector3 value = this.EvaluateCurves(this.time > 0 ?
					this.elapsed / this.time * this.curveTime : this.curveTime);
				change = value - this.lastCurveValue;
				this.lastCurveValue = value;
				if(this.localSpace)
				{
					change = this.startRotation * change;
				}
				if(this.faceDirection && this.rotator != null && change != Vector3.zero)
				{
					this.rotator.LookAt(this.transform.position + change, Vector3.up);
				}
			}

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

			if(this.elapsed >= this.time)
			{
				this.Clear();
			}
		}

		/// <summary>
		/// The curve offsets at a curve time, multiplied by the axis factors.
		/// </summary>
		protected virtual Vector3 EvaluateCurves(float curveTime)
		{
			return new Vector3(
				this.xCurve != null ? this.xCurve.Evaluate(curveTime) * this.multiply.x : 0,
				this.yCurve != null ? this.yCurve.Evaluate(curveTime) * this.multiply.y : 0,
				this.zCurve != null ? this.zCurve.Evaluate(curveTime) * this.multiply.z : 0);
		}
	}
}
