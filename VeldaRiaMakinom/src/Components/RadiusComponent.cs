using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Gives a game object a radius, which range checks add to the distance between objects
	/// (unless they ignore the radius).
	/// </summary>
	[AddComponentMenu("Makinom/Radius")]
	public class RadiusComponent : MonoBehaviour
	{
		[Tooltip("The radius of the game object in world units.")]
		public float radius = 0.5f;

		/// <summary>
		/// The radius set up on the component, used when resetting the radius.
		/// </summary>
		protected float originalRadius = 0.5f;

		/// <summary>
		/// The component was added by a schematic, resetting the radius removes it.
		/// </summary>
		protected bool schematicAdded = false;

		protected virtual void Awake()
		{
			this.originalRadius = this.radius;
		}

		/// <summary>
		/// The radius of the game object in world units.
		/// </summary>
		public virtual float Radius
		{
			get { return this.radius; }
			set { this.radius = value; }
		}

		/// <summary>
		/// The component was added by a schematic (e.g. 'Change Radius'), resetting the radius
		/// removes it.
		/// </summary>
		public virtual bool SchematicAdded
		{
			get { return this.schematicAdded; }
			set { this.schematicAdded = value; }
		}

		/// <summary>
		/// Resets the radius to the radius set up on the component. A component added by a
		/// schematic is removed instead.
		/// </summary>
		public virtual void ResetRadius()
		{
			if(this.schematicAdded)
			{
				Object.Destroy(this);
			}
			else
			{
				this.radius = this.originalRadius;
			}
		}

		/// <summary>
		/// The radius of a game object: the radius of the first enabled radius component on it,
		/// 0 without one.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		public static float GetRadius(GameObject gameObject)
		{
			if(gameObject != null)
			{
				RadiusComponent[] components = gameObject.GetComponents<RadiusComponent>();
				for(int i = 0; i < components.Length; i++)
				{
					if(components[i] != null && components[i].enabled)
					{
						return components[i].Radius;
					}
				}
			}
			return 0;
		}
	}
}
