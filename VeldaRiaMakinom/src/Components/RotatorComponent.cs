using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Rotates a game object over several frames through its rotate component settings: by a
	/// rotation speed, by a rotation amount, along animation curves or to look at a position.
	/// One rotation runs at a time, a new one replaces it. Rigidbody rotators rotate in
	/// FixedUpdate, all others in Update.
	/// </summary>
	[AddComponentMenu("")]
	public class RotatorComponent : BaseMoverComponent
	{
		/// <summary>
		/// The kind of the running rotation.
		/// </summary>
		protected enum RotateMode { None, Speed, Amount, Curve, LookAt, Angle2D }

		protected RotateMode mode = RotateMode.None;

		protected RotateComponentSettings.Instance rotator = null;

		/// <summary>
		/// The rotation time in seconds and the time already rotated.
		/// </summary>
		protected float time = 0;

		protected float elapsed = 0;

		/// <summary>
		/// Speed: the Euler angles per second.
		/// Amount: the Euler angles rotated over the whole time.
		/// </summary>
		protected Vector3 rotation = Vector3.zero;

		/// <summary>
		/// The eased progress (0 to 1) of amount, look at and 2D rotations.
		/// </summary>
		protected Interpolation.FloatInstance progress = null;

		protected float lastProgress = 0;

		protected Quaternion startRotation = Quaternion.identity;

		protected Quaternion targetRotation = Quaternion.identity;

		protected float startAngle = 0;

		protected float targetAngle = 0;

		protected AnimationCurve xCurve = null;

		protected AnimationCurve yCurve = null;

		protected AnimationCurve zCurve = null;

		/// <summary>
		/// The curve angles reached in the last frame.
		/// </summary>
		protected Vector3 lastCurveValue = Vector3.zero;

		/// <summary>
		/// Rotates by a speed for a time, e.g. Y = 90 for 2 seconds rotates by 180 degrees.
		/// </summary>
		/// <param name="rotator">The rotate component used to change the rotation.</param>
		/// <param name="time">The time in seconds.</param>
		/// <param name="rotation">The Euler angles rotated per second.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also rotates while the game is paused.</param>
		/// <param name="notifyFinished">Called when the rotation ends.</param>
		public virtual void Rotation(RotateComponentSettings.Instance rotator, float time, Vector3 rotation,
			GetFloat deltaTime, bool inPause, params Notify[] notifyFinished)
		{
			this.Init(rotator, time, deltaTime, inPause, notifyFinished);
			this.rotation = rotation;
			this.mode = RotateMode.Speed;
			this.CheckEnd();
		}

		/// <summary>
		/// Rotates by an amount over a time, following the interpolation.
		/// </summary>
		/// <param name="rotator">The rotate component used to change the rotation.</param>
		/// <param name="time">The time in seconds, 0 rotates at once.</param>
		/// <param name="rotation">The Euler angles rotated over the whole time.</param>
		/// <param name="interpolation">The interpolation (linear without one).</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also rotates while the game is paused.</param>
		public virtual void Rotation(RotateComponentSettings.Instance rotator, float time, Vector3 rotation,
			Interpolation interpolation, GetFloat deltaTime, bool inPause)
		{
			this.Init(rotator, time, deltaTime, inPause, null);
			this.rotation = rotation;
			this.progress = new Interpolation.FloatInstance(interpolation, 0, 1, time);
			this.mode = RotateMode.Amount;
			this.CheckEnd();
		}

		/// <summary>
		/// Rotates along animation curves: each axis' curve gives the angle added to the start
		/// rotation at a time. A null curve doesn't rotate its axis.
		/// </summary>
		/// <param name="rotator">The rotate component used to change the rotation.</param>
		/// <param name="xCurve">The X-axis curve.</param>
		/// <param name="yCurve">The Y-axis curve.</param>
		/// <param name="zCurve">The Z-axis curve.</param>
		/// <param name="time">The time in seconds (the length of the curves).</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also rotates while the game is paused.</param>
		public virtual void RotateByCurve(RotateComponentSettings.Instance rotator, AnimationCurve xCurve, AnimationCurve yCurve, AnimationCurve zCurve,
			float time, GetFloat deltaTime, bool inPause)
		{
			this.Init(rotator, time, deltaTime, inPause, null);
			this.xCurve = xCurve;
			this.yCurve = yCurve;
			this.zCurve = zCurve;
			this.lastCurveValue = this.EvaluateCurves(0);
			this.mode = RotateMode.Curve;
			this.CheckEnd();
		}

		/// <summary>
		/// Rotates to look at a position over a time, following the interpolation.
		/// </summary>
		/// <param name="rotator">The rotate component used to change the rotation.</param>
		/// <param name="position">The position to look at.</param>
		/// <param name="upward">The upward direction.</param>
		/// <param name="interpolation">The interpolation (linear without one).</param>
		/// <param name="time">The time in seconds, 0 rotates at once.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also rotates while the game is paused.</param>
		public virtual void RotateToPosition(RotateComponentSettings.Instance rotator, Vector3 position, Vector3 upward,
			Interpolation interpolation, float time, GetFloat deltaTime, bool inPause)
		{
			this.Init(rotator, time, deltaTime, inPause, null);
			this.startRotation = this.transform.rotation;
			Vector3 direction = position - this.transform.position;
			this.targetRotation = direction != Vector3.zero ?
				Quaternion.LookRotation(direction, upward) : this.startRotation;
			this.progress = new Interpolation.FloatInstance(interpolation, 0, 1, time);
			this.mode = RotateMode.LookAt;
			this.CheckEnd();
		}

		/// <summary>
		/// Rotates the Z-axis to an angle over a time (2D), the shortest way, following the
		/// interpolation.
		/// </summary>
		/// <param name="rotator">The rotate component used to change the rotation.</param>
		/// <param name="angle">The Z angle in degrees.</param>
		/// <param name="interpolation">The interpolation (linear without one).</param>
		/// <param name="time">The time in seconds, 0 rotates at once.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also rotates while the game is paused.</param>
		public virtual void RotateToPosition2D(RotateComponentSettings.Instance rotator, float angle,
			Interpolation interpolation, float time, GetFloat deltaTime, bool inPause)
		{
			this.Init(rotator, time, deltaTime, inPause, null);
			this.startAngle = this.transform.eulerAngles.z;
			this.targetAngle = this.startAngle + Mathf.DeltaAngle(this.startAngle, angle);
			this.progress = new Interpolation.FloatInstance(interpolation, 0, 1, time);
			this.mode = RotateMode.Angle2D;
			this.CheckEnd();
		}

		protected virtual void Init(RotateComponentSettings.Instance rotator, float time, GetFloat deltaTime, bool inPause, Notify[] notifyFinished)
		{
			this.mode = RotateMode.None;
			this.InitChange(deltaTime, inPause, notifyFinished);
			this.rotator = rotator;
			this.time = time;
			this.elapsed = 0;
			this.progress = null;
			this.lastProgress = 0;
		}

		/// <summary>
		/// A rotation without time is done at once.
		/// </summary>
		protected virtual void CheckEnd()
		{
			if(this.time <= 0)
			{
				this.Rotate(0);
			}
		}

		protected virtual void Clear()
		{
			this.mode = RotateMode.None;
			this.progress = null;
			this.rotator = null;
			this.FireFinished();
		}

		protected virtual void Update()
		{
			if(this.mode != RotateMode.None &&
				(this.rotator == null || !this.rotator.IsRigidbody()))
			{
				this.Rotate(this.GetDelta());
			}
		}

		protected virtual void FixedUpdate()
		{
			if(this.mode != RotateMode.None &&
				this.rotator != null && this.rotator.IsRigidbody() &&
				this.CanTick)
			{
				this.Rotate(Time.fixedDeltaTime);
			}
		}

		/// <summary>
		/// Rotates by one step of the delta time and ends the rotation once its time has passed.
		/// </summary>
		/// <param name="delta">The time in seconds since the last step.</param>
		protected virtual void Rotate(float delta)
		{
			if(this.elapsed + delta > this.time)
			{
				delta = Mathf.Max(0, this.time - this.elapsed);
			}
			this.elapsed += delta;

			if(RotateMode.Speed == this.mode)
			{
				this.ChangeRotation(this.rotation * delta);
			}
			else if(RotateMode.Amount == this.mode)
			{
				float t = this.progress.Tick(delta);
				this.ChangeRotation(this.rotation * (t - this.lastProgress));
				this.lastProgress = t;
			}
			else if(RotateMode.Curve == this.mode)
			{
				Vector3 value = this.EvaluateCurves(this.elapsed);
				this.ChangeRotation(value - this.lastCurveValue);
				this.lastCurveValue = value;
			}
			else if(RotateMode.LookAt == this.mode)
			{
				float t = this.progress.Tick(delta);
				this.SetRotation(Quaternion.SlerpUnclamped(this.startRotation, this.targetRotation, t).eulerAngles);
			}
			else if(RotateMode.Angle2D == this.mode)
			{
				float t = this.progress.Tick(delta);
				Vector3 euler = this.transform.eulerAngles;
				euler.z = Mathf.LerpUnclamped(this.startAngle, this.targetAngle, t);
				this.SetRotation(euler);
			}

			if(this.elapsed >= this.time)
			{
				this.Clear();
			}
		}

		protected virtual void ChangeRotation(Vector3 change)
		{
			if(change != Vector3.zero)
			{
				if(this.rotator != null)
				{
					this.rotator.ChangeRotation(change);
				}
				else
				{
					this.transform.Rotate(change);
				}
			}
		}

		protected virtual void SetRotation(Vector3 rotation)
		{
			if(this.rotator != null)
			{
				this.rotator.SetRotation(rotation);
			}
			else
			{
				this.transform.eulerAngles = rotation;
			}
		}

		/// <summary>
		/// The curve angles at a time.
		/// </summary>
		protected virtual Vector3 EvaluateCurves(float time)
		{
			return new Vector3(
				this.xCurve != null ? this.xCurve.Evaluate(time) : 0,
				this.yCurve != null ? this.yCurve.Evaluate(time) : 0,
				this.zCurve != null ? this.zCurve.Evaluate(time) : 0);
		}
	}
}
