using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Keeps adding forces to 3D or 2D rigidbodies in each FixedUpdate, for a time or until
	/// stopped. Several forces can run at once; the time is counted with the delta time source.
	/// </summary>
	[AddComponentMenu("")]
	public class RigidbodyMoverComponent : BaseMoverComponent
	{
		/// <summary>
		/// One running force.
		/// </summary>
		protected class Force
		{
			public Rigidbody rigidbody;

			public Rigidbody2D rigidbody2D;

			public Vector3 force;

			public ForceMode mode;

			public ForceMode2D mode2D;

			public bool relative;

			public bool atPosition;

			public Vector3 position;

			/// <summary>
			/// The time left in seconds, negative until stopped.
			/// </summary>
			public float time;

			public bool unlimited;

			public void Apply()
			{
				if(this.rigidbody != null)
				{
					if(this.atPosition)
					{
						this.rigidbody.AddForceAtPosition(this.force, this.position, this.mode);
					}
					else if(this.relative)
					{
						this.rigidbody.AddRelativeForce(this.force, this.mode);
					}
					else
					{
						this.rigidbody.AddForce(this.force, this.mode);
					}
				}
				else if(this.rigidbody2D != null)
				{
					if(this.atPosition)
					{
						this.rigidbody2D.AddForceAtPosition((Vector2)this.force, (Vector2)this.position, this.mode2D);
					}
					else if(this.relative)
					{
						this.rigidbody2D.AddRelativeForce((Vector2)this.force, this.mode2D);
					}
					else
					{
						this.rigidbody2D.AddForce((Vector2)this.force, this.mode2D);
					}
				}
			}

			public bool Valid
			{
				get { return (this.rigidbody != null || this.rigidbody2D != null) && (this.unlimited || this.time > 0); }
			}
		}

		protected List<Force> forces = new List<Force>();

		/// <summary>
		/// Adds a force to a rigidbody in each FixedUpdate.
		/// </summary>
		/// <param name="rigidbody">The rigidbody.</param>
		/// <param name="force">The force.</param>
		/// <param name="mode">The force mode.</param>
		/// <param name="relative">The force is in the rigidbody's local space (AddRelativeForce).</param>
		/// <param name="time">The time in seconds, negative until stopped.</param>
		/// <param name="deltaTime">The delta time source counting the time.</param>
		/// <param name="inPause">Also adds the force while the game is paused.</param>
		public virtual void AddForce(Rigidbody rigidbody, Vector3 force, ForceMode mode, bool relative, float time, GetFloat deltaTime, bool inPause)
		{
			Force add = this.Create(time, deltaTime, inPause);
			add.rigidbody = rigidbody;
			add.force = force;
			add.mode = mode;
			add.relative = relative;
		}

		/// <summary>
		/// Adds a force to a 2D rigidbody in each FixedUpdate (the force's Z-axis isn't used).
		/// </summary>
		/// <param name="rigidbody2D">The 2D rigidbody.</param>
		/// <param name="force">The force.</param>
		/// <param name="mode">The force mode.</param>
		/// <param name="relative">The force is in the rigidbody's local space (AddRelativeForce).</param>
		/// <param name="time">The time in seconds, negative until stopped.</param>
		/// <param name="deltaTime">The delta time source counting the time.</param>
		/// <param name="inPause">Also adds the force while the game is paused.</param>
		public virtual void AddForce2D(Rigidbody2D rigidbody2D, Vector3 force, ForceMode2D mode, bool relative, float time, GetFloat deltaTime, bool inPause)
		{
			Force add = this.Create(time, deltaTime, inPause);
			add.rigidbody2D = rigidbody2D;
			add.force = force;
			add.mode2D = mode;
			add.relative = relative;
		}

		/// <summary>
		/// Adds a force at a position to a rigidbody in each FixedUpdate.
		/// </summary>
		/// <param name="rigidbody">The rigidbody.</param>
		/// <param name="force">The force.</param>
		/// <param name="position">The position in world space.</param>
		/// <param name="mode">The force mode.</param>
		/// <param name="time">The time in seconds, negative until stopped.</param>
		/// <param name="deltaTime">The delta time source counting the time.</param>
		/// <param name="inPause">Also adds the force while the game is paused.</param>
		public virtual void AddForceAtPosition(Rigidbody rigidbody, Vector3 force, Vector3 position, ForceMode mode, float time, GetFloat deltaTime, bool inPause)
		{
			Force add = this.Create(time, deltaTime, inPause);
			add.rigidbody = rigidbody;
			add.force = force;
			add.mode = mode;
			add.atPosition = true;
			add.position = position;
		}

		/// <summary>
		/// Adds a force at a position to a 2D rigidbody in each FixedUpdate (the Z-axis isn't used).
		/// </summary>
		/// <param name="rigidbody2D">The 2D rigidbody.</param>
		/// <param name="force">The force.</param>
		/// <param name="mode">The force mode.</param>
		/// <param name="position">The position in world space.</param>
		/// <param name="time">The time in seconds, negative until stopped.</param>
		/// <param name="deltaTime">The delta time source counting the time.</param>
		/// <param name="inPause">Also adds the force while the game is paused.</param>
		public virtual void AddForceAtPosition2D(Rigidbody2D rigidbody2D, Vector3 force, ForceMode2D mode, Vector3 position, float time, GetFloat deltaTime, bool inPause)
		{
			Force add = this.Create(time, deltaTime, inPause);
			add.rigidbody2D = rigidbody2D;
			add.force = force;
			add.mode2D = mode;
			add.atPosition = true;
			add.position = position;
		}

		/// <summary>
		/// Stops all running forces.
		/// </summary>
		public virtual void Stop()
		{
			this.forces.Clear();
		}

		protected virtual Force Create(float time, GetFloat deltaTime, bool inPause)
		{
			this.InitChange(deltaTime, inPause, null);
			Force force = new Force();
			force.time = time;
			force.unlimited = time < 0;
			this.forces.Add(force);
			return force;
		}

		protected virtual void Update()
		{
			if(this.forces.Count > 0)
			{
				float delta = this.GetDelta();
				for(int i = this.forces.Count - 1; i >= 0; i--)
				{
					if(!this.forces[i].unlimited)
					{
						this.forces[i].time -= delta;
					}
					if(!this.forces[i].Valid)
					{
						this.forces.RemoveAt(i);
					}
				}
			}
		}

		protected virtual void FixedUpdate()
		{
			if(this.forces.Count > 0 && this.CanTick)
			{
				for(int i = 0; i < this.forces.Count; i++)
				{
					this.forces[i].Apply();
				}
			}
		}
	}
}
