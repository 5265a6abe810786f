using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Defines a shape check: finds the colliders within a shape placed at a game object.
	/// Sphere, box and capsule shapes use 3D physics ('Collider' components), circle and 2D box
	/// shapes use 2D physics ('Collider2D' components, only the X and Y axes are used).
	/// </summary>
	public class ShapecheckSetting<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The checked shape.
		/// </summary>
		public enum Shape
		{
			Sphere = 0,
			Box,
			Capsule,
			Circle,
			Box2D
		}

		[EditorHelp("Shape", "Select the shape that will be checked:\n" +
			"- Sphere: A sphere (3D), uses 'Radius'.\n" +
			"- Box: A box (3D), uses 'Size', rotated like the game object.\n" +
			"- Capsule: A capsule (3D) along the game object's up axis, uses 'Radius' and 'Height'.\n" +
			"- Circle: A circle (2D), uses 'Radius'.\n" +
			"- Box 2D: A box (2D), uses X and Y of 'Size', rotated by the game object's Z rotation.", "")]
		public Shape shape = Shape.Sphere;

		[EditorHelp("Radius", "The radius of the sphere, capsule or circle.", "")]
		public FloatValue<T> radius = new FloatValue<T>(0.5f);

		[EditorHelp("Height", "The height of the capsule (including both half-spheres).", "")]
		public FloatValue<T> height = new FloatValue<T>(2.0f);

		[EditorSeparator]
		[EditorTitleLabel("Box Size")]
		[EditorLabel("The size of the box, 2D boxes only use X and Y.")]
		public Vector3Value<T> size = new Vector3Value<T>(Vector3.one);

		[EditorHelp("Layer Mask", "Select the layers that will be checked.\nOnly objects on these layers can be found.", "")]
		[EditorSeparator]
		public LayerMask layerMask = -1;

		[EditorSeparator]
		[EditorTitleLabel("Check Position")]
		public T checkObject = new T();

		[EditorSeparator]
		[EditorTitleLabel("Position Offset")]
		[EditorLabel("The offset added to the game object's position.")]
		public Vector3Value<T> offset = new Vector3Value<T>();

		public LocalSpace offsetSpace = new LocalSpace();

		public ShapecheckSetting()
		{

		}

		/// <summary>
		/// True for the 2D shapes (circle and 2D box).
		/// </summary>
		public bool Is2D
		{
			get { return Shape.Circle == this.shape || Shape.Box2D == this.shape; }
		}

		/// <summary>
		/// Gets the game object the shape is placed at and the shape's center.
		/// </summary>
		private GameObject GetCenter(IDataCall call, out Vector3 center)
		{
			center = Vector3.zero;
			GameObject gameObject = this.checkObject != null ? this.checkObject.GetObject(call) : null;
			if(gameObject != null)
			{
				Vector3 value = this.offset.GetValue(call);
				center = this.offsetSpace != null ?
					this.offsetSpace.GetOffsetPosition(gameObject.transform, value) :
					gameObject.transform.position + value;
			}
			return gameObject;
		}

		/// <summary>
		/// The end points of the capsule's center line, along the game object's up axis.
		/// </summary>
		private void GetCapsulePoints(GameObject gameObject, Vector3 center, float checkRadius, IDataCall call, out Vector3 point1, out Vector3 point2)
		{
			float half = Mathf.Max(0, this.height.GetValue(call) * 0.5f - checkRadius);
			Vector3 up = gameObject.transform.up * half;
			point1 = center + up;
			point2 = center - up;
		}

		/// <summary>
		/// Checks if any collider is within the shape.
		/// </summary>
		public bool Check(IDataCall call)
		{
			if(this.Is2D)
			{
				return this.Overlap2D(call) != null;
			}
			Vector3 center;
			GameObject gameObject = this.GetCenter(call, out center);
			if(gameObject != null)
			{
				float checkRadius = this.radius.GetValue(call);
				if(Shape.Sphere == this.shape)
				{
					return Physics.CheckSphere(center, checkRadius, this.layerMask);
				}
				else if(Shape.Box == this.shape)
				{
					return Physics.CheckBox(center, this.size.GetValue(call) * 0.5f, gameObject.transform.rotation, this.layerMask);
				}
				else if(Shape.Capsule == this.shape)
				{
					Vector3 point1;
					Vector3 point2;
					this.GetCapsulePoints(gameObject, center, checkRadius, call, out point1, out point2);
					return Physics.CheckCapsule(point1, point2, checkRadius, this.layerMask);
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the first collider within a 3D shape, or null.
		/// </summary>
		public Collider Overlap(IDataCall call)
		{
			Collider[] colliders = this.OverlapAll(call);
			return colliders.Length > 0 ? colliders[0] : null;
		}

		/// <summary>
		/// Gets all colliders within a 3D shape.
		/// </summary>
		/// <returns>The colliders, an empty array for 2D shapes or without a game object.</returns>
		public Collider[] OverlapAll(IDataCall call)
		{
			Vector3 center;
			GameObject gameObject = this.GetCenter(call, out center);
			if(gameObject != null)
			{
				float checkRadius = this.radius.GetValue(call);
				if(Shape.Sphere == this.shape)
				{
					return Physics.OverlapSphere(center, checkRadius, this.layerMask);
				}
				else if(Shape.Box == this.shape)
				{
					return Physics.OverlapBox(center, this.size.GetValue(call) * 0.5f, gameObject.transform.rotation, this.layerMask);
				}
				else if(Shape.Capsule == this.shape)
				{
					Vector3 point1;
					Vector3 point2;
					this.GetCapsulePoints(gameObject, center, checkRadius, call, out point1, out point2);
					return Physics.OverlapCapsule(point1, point2, checkRadius, this.layerMask);
				}
			}
			return new Collider[0];
		}

		/// <summary>
		/// Gets the first 2D collider within a 2D shape, or null.
		/// </summary>
		public Collider2D Overlap2D(IDataCall call)
		{
			Vector3 center;
			GameObject gameObject = this.GetCenter(call, out center);
			if(gameObject != null)
			{
				if(Shape.Circle == this.shape)
				{
					return Physics2D.OverlapCircle(center, this.radius.GetValue(call), this.layerMask);
				}
				else if(Shape.Box2D == this.shape)
				{
					return Physics2D.OverlapBox(center, this.size.GetValue(call), gameObject.transform.eulerAngles.z, this.layerMask);
				}
			}
			return null;
		}

		/// <summary>
		/// Gets all 2D colliders within a 2D shape.
		/// </summary>
		/// <returns>The colliders, an empty array for 3D shapes or without a game object.</returns>
		public Collider2D[] OverlapAll2D(IDataCall call)
		{
			Vector3 center;
			GameObject gameObject = this.GetCenter(call, out center);
			if(gameObject != null)
			{
				if(Shape.Circle == this.shape)
				{
					return Physics2D.OverlapCircleAll(center, this.radius.GetValue(call), this.layerMask);
				}
				else if(Shape.Box2D == this.shape)
				{
					return Physics2D.OverlapBoxAll(center, this.size.GetValue(call), gameObject.transform.eulerAngles.z, this.layerMask);
				}
			}
			return new Collider2D[0];
		}

		public override string ToString()
		{
			return this.shape.ToString() + (this.checkObject != null ? " (" + this.checkObject.ToString() + ")" : "");
		}
	}
}
