using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Defines a shapecast: a shape cast from a game object into a direction.
	/// Sphere and capsule shapes use 3D physics ('Collider' components), box and circle shapes use
	/// 2D physics ('Collider2D' components, only the X and Y axes are used).
	/// </summary>
	public class ShapecastSetting<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The cast shape.
		/// </summary>
		public enum Shape
		{
			Sphere = 0,
			Capsule,
			Box,
			Circle
		}

		[EditorHelp("Shape", "Select the shape that will be cast:\n" +
			"- Sphere: A sphere (3D), uses 'Radius'.\n" +
			"- Capsule: A capsule (3D) along the game object's up axis, uses 'Radius' and 'Height'.\n" +
			"- Box: A box (2D), uses X and Y of 'Size', rotated by the game object's Z rotation.\n" +
			"- Circle: A circle (2D), uses 'Radius'.", "")]
		public Shape shape = Shape.Sphere;

		[EditorHelp("Radius", "The radius of the sphere, capsule or circle.", "")]
		public FloatValue<T> radius = new FloatValue<T>(0.5f);

		[EditorHelp("Height", "The height of the capsule (including both half-spheres).", "")]
		public FloatValue<T> height = new FloatValue<T>(2.0f);

		[EditorSeparator]
		[EditorTitleLabel("Box Size")]
		[EditorLabel("The size of the box, only X and Y are used.")]
		public Vector3Value<T> size = new Vector3Value<T>(Vector3.one);

		[EditorHelp("Distance", "The distance the shape will be cast.\nIf nothing is hit within this distance, no target will be found.", "")]
		[EditorSeparator]
		public FloatValue<T> distance = new FloatValue<T>(100.0f);

		[EditorHelp("Layer Mask", "Select the layers the shapecast will use.\nOnly objects on these layers can be hit.", "")]
		public LayerMask layerMask = -1;

		[EditorSeparator]
		[EditorTitleLabel("Cast Origin")]
		public T castObject = new T();

		[EditorSeparator]
		[EditorTitleLabel("Origin Offset")]
		[EditorLabel("The offset added to the game object's position.")]
		public Vector3Value<T> originOffset = new Vector3Value<T>();

		public LocalSpace originSpace = new LocalSpace();

		[EditorSeparator]
		[EditorTitleLabel("Cast Direction")]
		public Vector3Value<T> direction = new Vector3Value<T>(Vector3.forward);

		[EditorHelp("Local Direction", "The direction is in the local space of the game object.\nIf disabled, the direction is in world space.", "")]
		public bool localDirection = true;

		public ShapecastSetting()
		{

		}

		/// <summary>
		/// Gets the game object the shape is cast from, the origin and the direction.
		/// </summary>
		private GameObject GetCast(IDataCall call, out Vector3 origin, out Vector3 castDirection)
		{
			origin = Vector3.zero;
			castDirection = Vector3.forward;
			GameObject gameObject = this.castObject != null ? this.castObject.GetObject(call) : null;
			if(gameObject != null)
			{
				Vector3 offset = this.originOffset.GetValue(call);
				origin = this.originSpace != null ?
					this.originSpace.GetOffsetPosition(gameObject.transform, offset) :
					gameObject.transform.position + offset;
				castDirection = this.direction.GetValue(call);
				if(this.localDirection)
				{
					castDirection = gameObject.transform.TransformDirection(castDirection);
				}
			}
			return gameObject;
		}

		/// <summary>
		/// The end points of the capsule's center line, along the game object's up axis.
		/// </summary>
		private void GetCapsulePoints(GameObject gameObject, Vector3 origin, float radius, IDataCall call, out Vector3 point1, out Vector3 point2)
		{
			float half = Mathf.Max(0, this.height.GetValue(call) * 0.5f - radius);
			Vector3 up = gameObject.transform.up * half;
			point1 = origin + up;
			point2 = origin - up;
		}

		/// <summary>
		/// Casts the shape and gets the first hit.
		/// </summary>
		/// <param name="output">The hit, null if nothing was hit.</param>
		/// <param name="call">The call the values are taken from, e.g. a schematic.</param>
		/// <param name="storeCoords">Also take texture coordinates of 3D hits.</param>
		/// <returns>True if something was hit.</returns>
		public bool CastSingle(out RaycastOutput output, IDataCall call, bool storeCoords)
		{
			output = null;
			Vector3 origin;
			Vector3 castDirection;
			GameObject gameObject = this.GetCast(call, out origin, out castDirection);
			if(gameObject != null)
			{
				float castDistance = this.distance.GetValue(call);
				float castRadius = this.radius.GetValue(call);
				if(Shape.Sphere == this.shape)
				{
					RaycastHit hit;
					if(Physics.SphereCast(origin, castRadius, castDirection, out hit, castDistance, this.layerMask))
					{
						output = new RaycastOutput(hit, storeCoords);
					}
				}
				else if(Shape.Capsule == this.shape)
				{
					Vector3 point1;
					Vector3 point2;
					this.GetCapsulePoints(gameObject, origin, castRadius, call, out point1, out point2);
					RaycastHit hit;
					if(Physics.CapsuleCast(point1, point2, castRadius, castDirection, out hit, castDistance, this.layerMask))
					{
						output = new RaycastOutput(hit, storeCoords);
					}
				}
				else if(Shape.Box == this.shape)
				{
					RaycastHit2D hit = Physics2D.BoxCast(origin, this.size.GetValue(call),
						gameObject.transform.eulerAngles.z, castDirection, castDistance, this.layerMask);
					if(hit.collider != null)
					{
						output = new RaycastOutput(hit);
					}
				}
				else if(Shape.Circle == this.shape)
				{
					RaycastHit2D hit = Physics2D.CircleCast(origin, castRadius, castDirection, castDistance, this.layerMask);
					if(hit.collider != null)
					{
						output = new RaycastOutput(hit);
					}
				}
			}
			return output != null;
		}

		/// <summary>
		/// Casts the shape and gets all hits, ordered by distance.
		/// </summary>
		/// <param name="call">The call the values are taken from, e.g. a schematic.</param>
		/// <param name="storeCoords">Also take texture coordinates of 3D hits.</param>
		/// <returns>The hits, an empty array if nothing was hit.</returns>
		public RaycastOutput[] CastAll(IDataCall call, bool storeCoords)
		{
			List<RaycastOutput> list = new List<RaycastOutput>();
			Vector3 origin;
			Vector3 castDirection;
			GameObject gameObject = this.GetCast(call, out origin, out castDirection);
			if(gameObject != null)
			{
				float castDistance = this.distance.GetValue(call);
				float castRadius = this.radius.GetValue(call);
				if(Shape.Sphere == this.shape || Shape.Capsule == this.shape)
				{
					RaycastHit[] hits;
					if(Shape.Sphere == this.shape)
					{
						hits = Physics.SphereCastAll(origin, castRadius, castDirection, castDistance, this.layerMask);
					}
					else
					{
						Vector3 point1;
						Vector3 point2;
						this.GetCapsulePoints(gameObject, origin, castRadius, call, out point1, out point2);
						hits = Physics.CapsuleCastAll(point1, point2, castRadius, castDirection, castDistance, this.layerMask);
					}
					for(int i = 0; i < hits.Length; i++)
					{
						list.Add(new RaycastOutput(hits[i], storeCoords));
					}
				}
				else
				{
					RaycastHit2D[] hits = Shape.Box == this.shape ?
						Physics2D.BoxCastAll(origin, this.size.GetValue(call), gameObject.transform.eulerAngles.z,
							castDirection, castDistance, this.layerMask) :
						Physics2D.CircleCastAll(origin, castRadius, castDirection, castDistance, this.layerMask);
					for(int i = 0; i < hits.Length; i++)
					{
						if(hits[i].collider != null)
						{
							list.Add(new RaycastOutput(hits[i]));
						}
					}
				}
			}
			list.Sort((x, y) => x.distance.CompareTo(y.distance));
			return list.ToArray();
		}

		public override string ToString()
		{
			return this.shape.ToString() + " (" + this.distance.ToString() + ")";
		}
	}
}
