using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Defines a raycast: either from the camera through the mouse/touch position or from a game
	/// object into a direction, with the raycast type, distance and layer mask.
	/// </summary>
	public class RaycastSetting<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Distance", "The distance the raycast will use.\nIf nothing is hit within this distance, no target will be found.", "")]
		public FloatValue<T> distance = new FloatValue<T>(100.0f);

		[EditorHelp("Layer Mask", "Select the layers the raycast will use.\nOnly objects on these layers can be hit by the raycast.", "")]
		public LayerMask layerMask = -1;

		public RaycastTypeOverride raycastType = new RaycastTypeOverride();

		[EditorHelp("Use Mouse Position", "The raycast is fired from the camera through the current mouse/touch position.\nIf disabled, the raycast is fired from a game object into a defined direction.", "")]
		[EditorSeparator]
		public bool useMousePosition = false;

		[EditorSeparator]
		[EditorTitleLabel("Mouse Offset")]
		[EditorLabel("The offset added to the mouse/touch position (in pixels).")]
		[EditorCondition("useMousePosition", true)]
		[EditorAutoInit]
		public Vector3Value<T> mouseOffset;

		[EditorSeparator]
		[EditorTitleLabel("Ray Origin")]
		[EditorElseCondition]
		public T rayObject = new T();

		[EditorSeparator]
		[EditorTitleLabel("Origin Offset")]
		[EditorLabel("The offset added to the game object's position.")]
		public Vector3Value<T> originOffset = new Vector3Value<T>();

		public LocalSpace originSpace = new LocalSpace();

		[EditorSeparator]
		[EditorTitleLabel("Ray Direction")]
		public Vector3Value<T> direction = new Vector3Value<T>(Vector3.forward);

		[EditorHelp("Local Direction", "The direction is in the local space of the game object.\nIf disabled, the direction is in world space.", "")]
		[EditorEndCondition]
		public bool localDirection = true;

		public RaycastSetting()
		{

		}

		/// <summary>
		/// Gets the ray from the mouse position or the game object.
		/// </summary>
		/// <returns>False if there's no camera (mouse position) or no game object.</returns>
		protected virtual bool GetRay(IDataCall call, Camera camera, out Vector3 origin, out Vector3 rayDirection)
		{
			origin = Vector3.zero;
			rayDirection = Vector3.forward;
			if(this.useMousePosition)
			{
				if(camera == null)
				{
					camera = Maki.Game.Camera;
				}
				if(camera != null)
				{
					Ray ray = camera.ScreenPointToRay(VectorHelper.GetMousePosition(
						this.mouseOffset != null ? this.mouseOffset.GetValue(call) : Vector3.zero));
					origin = ray.origin;
					rayDirection = ray.direction;
					return true;
				}
			}
			else if(this.rayObject != null)
			{
				GameObject gameObject = this.rayObject.GetObject(call);
				if(gameObject != null)
				{
					Vector3 offset = this.originOffset != null ? this.originOffset.GetValue(call) : Vector3.zero;
					origin = this.originSpace != null ?
						this.originSpace.GetOffsetPosition(gameObject.transform, offset) :
						gameObject.transform.position + offset;
					rayDirection = this.direction != null ? this.direction.GetValue(call) : Vector3.forward;
					if(this.localDirection)
					{
						rayDirection = gameObject.transform.TransformDirection(rayDirection);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Fires the raycast and gets the first hit.
		/// </summary>
		/// <param name="call">The call the values are taken from, e.g. a schematic.</param>
		/// <param name="camera">The camera used for mouse position raycasts, the game's camera if null.</param>
		/// <param name="storeCoords">Also take texture coordinates of 3D hits.</param>
		/// <returns>The hit, or null if nothing was hit.</returns>
		public RaycastOutput Raycast(IDataCall call, Camera camera, bool storeCoords)
		{
			Vector3 origin;
			Vector3 rayDirection;
			RaycastOutput output = null;
			if(this.GetRay(call, camera, out origin, out rayDirection))
			{
				RaycastHelper.Raycast(this.raycastType, origin, rayDirection, out output,
					this.distance.GetValue(call), this.layerMask, storeCoords);
			}
			return output;
		}

		/// <summary>
		/// Fires the raycast and gets all hits, ordered by distance.
		/// </summary>
		/// <param name="call">The call the values are taken from, e.g. a schematic.</param>
		/// <param name="camera">The camera used for mouse position raycasts, the game's camera if null.</param>
		/// <param name="storeCoords">Also take texture coordinates of 3D hits.</param>
		/// <returns>The hits, an empty list if nothing was hit.</returns>
		public List<RaycastOutput> RaycastAll(IDataCall call, Camera camera, bool storeCoords)
		{
			Vector3 origin;
			Vector3 rayDirection;
			if(this.GetRay(call, camera, out origin, out rayDirection))
			{
				return RaycastHelper.RaycastAll(this.raycastType, origin, rayDirection,
					this.distance.GetValue(call), this.layerMask, storeCoords);
			}
			return new List<RaycastOutput>();
		}

		public override string ToString()
		{
			return (this.useMousePosition ? "Mouse" : (this.rayObject != null ? this.rayObject.ToString() : "")) +
				" (" + this.distance.ToString() + ")";
		}
	}
}
