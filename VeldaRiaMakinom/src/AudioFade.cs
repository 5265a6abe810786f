namespace VeldaRia.Makinom
{
	/// <summary>
	/// A volume fade from a start to an end value over a time, using an interpolation (linear
	/// without one).
	/// </summary>
	public class AudioFade
	{
		private Interpolation.FloatInstance instance;

		private float start;

		private float end;

		private float time;

		private float elapsed = 0;

		private bool finished = false;

		public AudioFade(float start, float end, Interpolation interpolation, float time)
		{
			this.start = start;
			this.end = end;
			this.time = time;
			if(time <= 0)
			{
				finished = true;
			}
			else if(interpolation != null)
			{
				instance = interpolation.CreateFloat(start, end, time);
			}
		}

		/// <summary>
		/// True once the end value is reached.
		/// </summary>
		public bool Finished
		{
			get { return finished; }
		}

		/// <summary>
		/// Advances the fade by the time in seconds and returns the current value.
		/// </summary>
		public float Tick(float delta)
		{
			if(finished)
			{
				return end;
			}
			if(instance != null)
			{
				float value = instance.Tick(delta);
				if(instance.Finished)
				{
					finished = true;
					return end;
				}
				return value;
			}
			elapsed += delta;
			if(elapsed >= time)
			{
				finished = true;
				return end;
			}
			return start + (end - start) * (elapsed / time);
		}
	}
}
