using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Shakes a UI's animation offset for a time: the offset of each axis follows Perlin noise
	/// between -intensity and intensity around the start offset, changing faster with a higher
	/// speed. At the end the offset is back at the start offset.
	/// </summary>
	public class UIShakeMover
	{
		protected Vector2 startOffset = Vector2.zero;

		protected float time = 0;

		protected float elapsed = 0;

		protected Vector2 intensity = Vector2.zero;

		protected float speed = 0;

		protected Vector2 seed = Vector2.zero;

		protected bool finished = false;

		/// <summary>
		/// Creates a shake.
		/// </summary>
		/// <param name="startOffset">The animation offset the shake starts from and ends at.</param>
		/// <param name="time">The time in seconds.</param>
		/// <param name="xIntensity">The X-axis intensity, 0 doesn't shake the axis.</param>
		/// <param name="yIntensity">The Y-axis intensity, 0 doesn't shake the axis.</param>
		/// <param name="speed">The speed of the shake.</param>
		public UIShakeMover(Vector2 startOffset, float time, float xIntensity, float yIntensity, float speed)
		{
			this.startOffset = startOffset;
			this.time = time;
			this.intensity = new Vector2(xIntensity, yIntensity);
			this.speed = speed;
			this.seed = new Vector2(UnityWrapper.Range(0.0f, 100.0f), UnityWrapper.Range(100.0f, 200.0f));
		}

		/// <summary>
		/// True once the time has passed and the offset is back at the start offset.
		/// </summary>
		public bool Finished
		{
			get { return this.finished; }
		}

		/// <summary>
		/// Advances the shake and sets the X and Y of the offset.
		/// </summary>
		/// <param name="delta">The time in seconds since the last tick.</param>
		/// <param name="offset">The animation offset that is changed.</param>
		public virtual void Tick(float delta, ref Vector3 offset)
		{
			this.elapsed += delta;
			if(this.elapsed >= this.time)
			{
				this.finished = true;
				offset.x = this.startOffset.x;
				offset.y = this.startOffset.y;
			}
			else
			{
				float t = this.elapsed * this.speed;
				offset.x = this.startOffset.x + this.intensity.x * (Mathf.PerlinNoise(this.seed.x + t, 0) * 2 - 1);
				offset.y = this.startOffset.y + this.intensity.y * (Mathf.PerlinNoise(this.seed.y + t, 0) * 2 - 1);
			}
		}
	}
}
