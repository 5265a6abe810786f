using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A place in the scene where the player or prefabs are spawned, found by its spawn ID (e.g.
	/// the spawn ID of a scene change's target).
	/// </summary>
	[AddComponentMenu("Makinom/Spawn Point")]
	public class SpawnPoint : MonoBehaviour
	{
		/// <summary>
		/// The enabled spawn points of the loaded scenes.
		/// </summary>
		protected static List<SpawnPoint> available = new List<SpawnPoint>();

		[Tooltip("The ID of this spawn point.")]
		public int spawnID = 0;

		[Tooltip("Spawned objects are rotated like the spawn point.\nIf disabled, they keep their own rotation.")]
		public bool setRotation = true;

		[Tooltip("Spawned objects are set to the defined scale.\nIf disabled, they keep their own scale.")]
		public bool setScale = false;

		[Tooltip("The scale spawned objects are set to.")]
		public Vector3 scale = Vector3.one;

		protected virtual void OnEnable()
		{
			if(!available.Contains(this))
			{
				available.Add(this);
			}
		}

		protected virtual void OnDisable()
		{
			available.Remove(this);
		}

		/// <summary>
		/// The first enabled spawn point with the spawn ID, null if none is found.
		/// </summary>
		/// <param name="spawnID">The spawn ID.</param>
		public static SpawnPoint GetSpawnPoint(int spawnID)
		{
			for(int i = 0; i < available.Count; i++)
			{
				if(available[i] != null && available[i].spawnID == spawnID)
				{
					return available[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Sets the position, rotation and scale a spawned object gets. The position is always
		/// set; rotation and scale only when the spawn point sets them, otherwise they're kept.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="rotation">The rotation (Euler angles).</param>
		/// <param name="scale">The scale.</param>
		public virtual void GetVector3s(ref Vector3 position, ref Vector3 rotation, ref Vector3 scale)
		{
			position = this.transform.position;
			if(this.setRotation)
			{
				rotation = this.transform.eulerAngles;
			}
			this.GetScale(ref scale);
		}

		/// <summary>
		/// Sets the scale a spawned object gets, if the spawn point sets the scale.
		/// </summary>
		/// <param name="scale">The scale.</param>
		public virtual void GetScale(ref Vector3 scale)
		{
			if(this.setScale)
			{
				scale = this.scale;
			}
		}

		/// <summary>
		/// Places a game object at the spawn point.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <param name="offset">The offset added to the position.</param>
		public virtual void Spawn(GameObject gameObject, Vector3 offset)
		{
			if(gameObject != null)
			{
				Vector3 position = gameObject.transform.position;
				Vector3 rotation = gameObject.transform.eulerAngles;
				Vector3 scale = gameObject.transform.localScale;
				this.GetVector3s(ref position, ref rotation, ref scale);
				gameObject.transform.SetPositionAndRotation(position + offset, Quaternion.Euler(rotation));
				gameObject.transform.localScale = scale;
			}
		}
	}
}
