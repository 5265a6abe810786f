using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Marks a game object spawned from a prefab and remembers the prefab, so a pooled spawn can
	/// be handed back to its pool (deactivated) instead of destroyed.
	/// </summary>
	[AddComponentMenu("")]
	public class SpawnedPrefabObject : MonoBehaviour
	{
		/// <summary>
		/// The prefab the game object was spawned from.
		/// </summary>
		public GameObject usedPrefab = null;

		/// <summary>
		/// The time left until the game object's active state is set, negative without a timed
		/// change.
		/// </summary>
		protected float activeTimeout = -1;

		protected bool activeState = false;

		/// <summary>
		/// Sets the game object's active state after a time.
		/// </summary>
		/// <param name="active">The active state.</param>
		/// <param name="time">The time in seconds, 0 or less sets it at once.</param>
		public virtual void SetActive(bool active, float time)
		{
			if(time > 0)
			{
				this.activeState = active;
				this.activeTimeout = time;
			}
			else
			{
				this.activeTimeout = -1;
				this.gameObject.SetActive(active);
			}
		}

		protected virtual void Update()
		{
			if(this.activeTimeout > 0)
			{
				this.activeTimeout -= Time.deltaTime;
				if(this.activeTimeout <= 0)
				{
					this.activeTimeout = -1;
					this.gameObject.SetActive(this.activeState);
				}
			}
		}
	}
}
