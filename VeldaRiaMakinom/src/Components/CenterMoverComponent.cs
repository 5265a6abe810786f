using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Keeps its game object at the center of a list of game objects for a time, e.g. a helper
	/// object that schematic nodes use as the target of several objects.
	/// The center is placed so that the offset, added from the center in the same space, lands on
	/// the average of the offset positions of the objects.
	/// </summary>
	[AddComponentMenu("")]
	public class CenterMoverComponent : BaseMoverComponent
	{
		/// <summary>
		/// The objects the center is taken from (a copy of the list passed to SetCenter).
		/// </summary>
		protected List<GameObject> objects = new List<GameObject>();

		protected bool localSpace = false;

		protected Vector3 offset = Vector3.zero;

		/// <summary>
		/// The time the center is kept up to date, -1 until the object is destroyed.
		/// </summary>
		protected float time = 0;

		protected float elapsed = 0;

		protected bool following = false;

		/// <summary>
		/// Places the object at the center of the game objects and keeps it there for a time.
		/// </summary>
		/// <param name="list">The game objects, null entries are ignored.</param>
		/// <param name="localSpace">The offset is in local space of the objects; the center takes
		/// the rotation of the first object.</param>
		/// <param name="offset">The offset the center's user adds to the center.</param>
		/// <param name="time">The time in seconds the center follows the objects, a negative time
		/// follows until the object is destroyed.</param>
		/// <param name="deltaTime">The delta time source.</param>
		/// <param name="inPause">Also follows while the game is paused.</param>
		public virtual void SetCenter(List<GameObject> list, bool localSpace, Vector3 offset, float time, GetFloat deltaTime, bool inPause)
		{
			this.InitChange(deltaTime, inPause, null);
			this.objects.Clear();
			if(list != null)
			{
				this.objects.AddRange(list);
			}
			this.localSpace = localSpace;
			this.offset = offset;
			this.time = time;
			this.elapsed = 0;
			this.following = true;
			this.UpdateCenter();
		}

		protected virtual void LateUpdate()
		{
			if(this.following)
			{
				this.elapsed += this.GetDelta();
				this.UpdateCenter();
				if(this.time >= 0 && this.elapsed >= this.time)
				{
					this.following = false;
				}
			}
		}

		/// <summary>
		/// Moves the object to the center of the objects that still exist.
		/// </summary>
		protected virtual void UpdateCenter()
		{
			Vector3 sum = Vector3.zero;
			int count = 0;
			Transform first = null;
			for(int i = 0; i < this.objects.Count; i++)
			{
				if(this.objects[i] != null)
				{
					Transform objectTransform = this.objects[i].transform;
					if(first == null)
					{
						first = objectTransform;
					}
					sum += this.localSpace ?
						objectTransform.position + objectTransform.rotation * this.offset :
						objectTransform.position + this.offset;
					count++;
				}
			}
			if(count > 0)
			{
				Quaternion rotation = this.localSpace ? first.rotation : Quaternion.identity;
				if(this.localSpace)
				{
					this.transform.rotation = rotation;
				}
				this.transform.position = sum / count - rotation * this.offset;
			}
		}
	}
}
