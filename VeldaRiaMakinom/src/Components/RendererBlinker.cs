using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Blinks a game object visible and invisible by enabling and disabling its Renderer and
	/// Projector components. Each blink is one state (visible or invisible) held for its time;
	/// after the blinks the components get back the enabled state they had before.
	/// </summary>
	[AddComponentMenu("")]
	public class RendererBlinker : BaseMoverComponent
	{
		protected List<Renderer> renderers = new List<Renderer>();

		protected List<bool> rendererEnabled = new List<bool>();

		protected List<Projector> projectors = new List<Projector>();

		protected List<bool> projectorEnabled = new List<bool>();

		/// <summary>
		/// The blinks left, including the current one.
		/// </summary>
		protected int count = 0;

		protected bool visible = false;

		protected float visibleTime = 0;

		protected float invisibleTime = 0;

		/// <summary>
		/// The time left in the current blink.
		/// </summary>
		protected float timeout = 0;

		/// <summary>
		/// Starts blinking; a running blink ends first.
		/// </summary>
		/// <param name="startVisible">The first blink is visible, otherwise invisible.</param>
		/// <param name="count">The number of blinks (state changes), 0 or less doesn't blink.</param>
		/// <param name="visibleTime">The time in seconds of a visible blink.</param>
		/// <param name="invisibleTime">The time in seconds of an invisible blink.</param>
		/// <param name="scope">The scope of the components on the game object.</param>
		/// <param name="deltaTime">The delta time source.</param>
		public virtual void Blink(bool startVisible, int count, float visibleTime, float invisibleTime, ComponentScope scope, GetFloat deltaTime)
		{
			this.StopBlink();
			this.InitChange(deltaTime, false, null);
			if(count > 0)
			{
				this.Collect(scope);
				this.count = count;
				this.visibleTime = visibleTime;
				this.invisibleTime = invisibleTime;
				this.SetVisible(startVisible);
			}
		}

		protected virtual void Update()
		{
			if(this.count > 0)
			{
				this.timeout -= this.GetDelta();
				if(this.timeout <= 0)
				{
					this.count--;
					if(this.count > 0)
					{
						this.SetVisible(!this.visible);
					}
					else
					{
						this.StopBlink();
					}
				}
			}
		}

		/// <summary>
		/// Starts a blink with a visible state.
		/// </summary>
		protected virtual void SetVisible(bool visible)
		{
			this.visible = visible;
			this.timeout = visible ? this.visibleTime : this.invisibleTime;
			for(int i = 0; i < this.renderers.Count; i++)
			{
				if(this.renderers[i] != null)
				{
					this.renderers[i].enabled = visible;
				}
			}
			for(int i = 0; i < this.projectors.Count; i++)
			{
				if(this.projectors[i] != null)
				{
					this.projectors[i].enabled = visible;
				}
			}
		}

		/// <summary>
		/// Ends blinking and restores the enabled states.
		/// </summary>
		protected virtual void StopBlink()
		{
			for(int i = 0; i < this.renderers.Count; i++)
			{
				if(this.renderers[i] != null)
				{
					this.renderers[i].enabled = this.rendererEnabled[i];
				}
			}
			for(int i = 0; i < this.projectors.Count; i++)
			{
				if(this.projectors[i] != null)
				{
					this.projectors[i].enabled = this.projectorEnabled[i];
				}
			}
			this.renderers.Clear();
			this.rendererEnabled.Clear();
			this.projectors.Clear();
			this.projectorEnabled.Clear();
			this.count = 0;
		}

		/// <summary>
		/// Finds the renderers and projectors in the scope and remembers their enabled states.
		/// </summary>
		protected virtual void Collect(ComponentScope scope)
		{
			if(scope.IsSingleScope())
			{
				Renderer renderer = this.gameObject.GetSingle<Renderer>(scope);
				if(renderer != null)
				{
					this.renderers.Add(renderer);
				}
				Projector projector = this.gameObject.GetSingle<Projector>(scope);
				if(projector != null)
				{
					this.projectors.Add(projector);
				}
			}
			else
			{
				Renderer[] renderers = this.gameObject.GetAll<Renderer>(scope);
				if(renderers != null)
				{
					this.renderers.AddRange(renderers);
				}
				Projector[] projectors = this.gameObject.GetAll<Projector>(scope);
				if(projectors != null)
				{
					this.projectors.AddRange(projectors);
				}
			}
			for(int i = 0; i < this.renderers.Count; i++)
			{
				this.rendererEnabled.Add(this.renderers[i].enabled);
			}
			for(int i = 0; i < this.projectors.Count; i++)
			{
				this.projectorEnabled.Add(this.projectors[i].enabled);
			}
		}
	}
}
