using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Vector functions: distances (optionally ignoring axes and radii), angles and orientations on the
	/// horizontal plane, screen and terrain space conversions and shot velocities.
	/// Angles on the horizontal plane are measured clockwise from the forward direction: along +Z
	/// (rotating around Y) on the XZ plane, along +Y (rotating around -Z) on the XY plane.
	/// </summary>
	public static class VectorHelper
	{
		/*
		============================================================================
		Distance
		============================================================================
		*/
		/// <summary>
		/// The distance between two positions. Axes enabled in the ignore settings don't count,
		/// e.g. ignoring Y gives the distance on the XZ plane.
		/// </summary>
		public static float Distance(Vector3 position, Vector3 position2, AxisBool ignore)
		{
			Vector3 difference = position2 - position;
			if(ignore != null)
			{
				if(ignore.x)
				{
					difference.x = 0;
				}
				if(ignore.y)
				{
					difference.y = 0;
				}
				if(ignore.z)
				{
					difference.z = 0;
				}
			}
			return difference.magnitude;
		}

		/// <summary>
		/// The distance between two game objects. Unless radii are ignored, the radii of both game
		/// objects (see 'Radius' component) are subtracted, the result is at least 0.
		/// </summary>
		public static float Distance(GameObject gameObject, GameObject gameObject2, AxisBool ignore, bool ignoreRadius)
		{
			if(gameObject == null || gameObject2 == null)
			{
				return Mathf.Infinity;
			}
			float distance = Distance(gameObject.transform.position, gameObject2.transform.position, ignore);
			if(!ignoreRadius)
			{
				distance = Mathf.Max(0, distance - RadiusComponent.GetRadius(gameObject) - RadiusComponent.GetRadius(gameObject2));
			}
			return distance;
		}

		/// <summary>
		/// The distance between a game object and a position. Unless the radius is ignored, the game
		/// object's radius (see 'Radius' component) is subtracted, the result is at least 0.
		/// </summary>
		public static float Distance(GameObject gameObject, Vector3 position, AxisBool ignore, bool ignoreRadius)
		{
			if(gameObject == null)
			{
				return Mathf.Infinity;
			}
			float distance = Distance(gameObject.transform.position, position, ignore);
			if(!ignoreRadius)
			{
				distance = Mathf.Max(0, distance - RadiusComponent.GetRadius(gameObject));
			}
			return distance;
		}


		/*
		============================================================================
		Directions and angles
		============================================================================
		*/
		/// <summary>
		/// The normalized direction from a position to a position, zero for the same positions.
		/// </summary>
		public static Vector3 GetDirection(Vector3 from, Vector3 to)
		{
			return (to - from).normalized;
		}

		/// <summary>
		/// The angle of a direction on the horizontal plane, i.e. the Y rotation (XZ plane) or the Z
		/// rotation (XY plane) that turns the forward direction (+Z on XZ, +Y on XY) into the direction.
		/// </summary>
		public static float DirectionToAngle(Vector3 direction, HorizontalPlaneType horizontalPlane)
		{
			if(HorizontalPlaneType.XY == horizontalPlane)
			{
				return -Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
			}
			return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// The clockwise angle of a direction on the horizontal plane, measured from the forward axis.
		/// </summary>
		private static float PlaneAngle(Vector3 direction, HorizontalPlaneType horizontalPlane)
		{
			if(HorizontalPlaneType.XY == horizontalPlane)
			{
				return Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
			}
			return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// The forward direction of a transform on the horizontal plane: forward (XZ) or up (XY).
		/// </summary>
		private static Vector3 PlaneForward(Transform transform, HorizontalPlaneType horizontalPlane)
		{
			return HorizontalPlaneType.XY == horizontalPlane ? transform.up : transform.forward;
		}

		/// <summary>
		/// The angle on the horizontal plane between a transform's forward direction and the direction
		/// to a position, between -180 and 180. E.g. 0 if the transform looks directly at the position,
		/// 90 if the position is to its right, -180/180 if it's behind.
		/// </summary>
		public static float HorizontalAngle(Transform from, Vector3 position, HorizontalPlaneType horizontalPlane)
		{
			return Mathf.DeltaAngle(
				PlaneAngle(PlaneForward(from, horizontalPlane), horizontalPlane),
				PlaneAngle(position - from.position, horizontalPlane));
		}

		/// <summary>
		/// The angle on the horizontal plane between a transform's forward direction and the direction
		/// to another transform, between -180 and 180.
		/// </summary>
		public static float HorizontalAngle(Transform from, Transform to, HorizontalPlaneType horizontalPlane)
		{
			return HorizontalAngle(from, to.position, horizontalPlane);
		}

		/// <summary>
		/// The angle on the horizontal plane between the forward directions of two transforms, between
		/// -180 and 180. E.g. 0 if both look into the same direction, -180/180 if they look into opposite
		/// directions.
		/// </summary>
		public static float HorizontalDirectionAngle(Transform from, Transform to, HorizontalPlaneType horizontalPlane)
		{
			return Mathf.DeltaAngle(
				PlaneAngle(PlaneForward(from, horizontalPlane), horizontalPlane),
				PlaneAngle(PlaneForward(to, horizontalPlane), horizontalPlane));
		}

		/// <summary>
		/// Where a transform is seen from another transform on the horizontal plane: in front (within
		/// 45 degrees of the forward direction), in the back (within 45 degrees of the back direction),
		/// right or left. None if both are at the same position.
		/// </summary>
		public static Orientation GetOrientation(Transform from, Transform to, HorizontalPlaneType horizontalPlane)
		{
			Vector3 difference = to.position - from.position;
			if(HorizontalPlaneType.XY == horizontalPlane)
			{
				difference.z = 0;
			}
			else
			{
				difference.y = 0;
			}
			if(difference.sqrMagnitude < 0.000001f)
			{
				return Orientation.None;
			}

			float angle = HorizontalAngle(from, to.position, horizontalPlane);
			if(Mathf.Abs(angle) <= 45)
			{
				return Orientation.Front;
			}
			else if(Mathf.Abs(angle) >= 135)
			{
				return Orientation.Back;
			}
			else if(angle > 0)
			{
				return Orientation.Right;
			}
			return Orientation.Left;
		}

		/// <summary>
		/// A position on a circle, the angle measured from the circle's +Y axis towards +X.
		/// E.g. with a GUI's Y axis pointing down, an angle of 180 gives the top of the circle.
		/// </summary>
		public static Vector2 CirclePosition(Vector2 center, float radius, float angle)
		{
			float radians = angle * Mathf.Deg2Rad;
			return new Vector2(
				center.x + radius * Mathf.Sin(radians),
				center.y + radius * Mathf.Cos(radians));
		}

		/// <summary>
		/// Brings each axis of a vector into a range by adding or subtracting a value, e.g. with -180,
		/// 180 and 360, an angle of 350 becomes -10.
		/// </summary>
		public static void SecureVector(ref Vector3 vector, float min, float max, float add)
		{
			vector.x = SecureValue(vector.x, min, max, add);
			vector.y = SecureValue(vector.y, min, max, add);
			vector.z = SecureValue(vector.z, min, max, add);
		}

		private static float SecureValue(float value, float min, float max, float add)
		{
			if(add > 0)
			{
				while(value < min)
				{
					value += add;
				}
				while(value > max)
				{
					value -= add;
				}
			}
			return value;
		}

		/// <summary>
		/// Checks if each axis of a vector is between the axes of a minimum and maximum (inclusive).
		/// </summary>
		public static bool IsWithin(Vector3 vector, Vector3 min, Vector3 max)
		{
			return vector.x >= min.x && vector.x <= max.x &&
				vector.y >= min.y && vector.y <= max.y &&
				vector.z >= min.z && vector.z <= max.z;
		}


		/*
		============================================================================
		Movement
		============================================================================
		*/
		/// <summary>
		/// The position of an object moving at a velocity after a time.
		/// </summary>
		public static Vector3 PredictPosition(Vector3 position, Vector3 velocity, float time)
		{
			return position + velocity * time;
		}

		/// <summary>
		/// The velocity to shoot from an origin to hit a target at a speed, under the physics gravity.
		/// - Most Direct: straight at the target, gravity isn't taken into account.
		/// - Highest/Lowest: the high or low arc reaching the target.
		/// - Random: an arc between the lowest and highest arc.
		/// A target out of reach at the speed uses the arc with the farthest reach (45 degrees).
		/// </summary>
		public static Vector3 GetVelocity(VelocityShotType shotType, Vector3 origin, Vector3 target, float speed)
		{
			Vector3 difference = target - origin;
			Vector3 gravity = Physics.gravity;
			float g = gravity.magnitude;
			if(VelocityShotType.MostDirect == shotType || g <= 0 || speed <= 0)
			{
				return difference.normalized * speed;
			}

			Vector3 up = -gravity / g;
			float height = Vector3.Dot(difference, up);
			Vector3 horizontal = difference - up * height;
			float distance = horizontal.magnitude;
			if(distance < 0.0001f)
			{
				return (height >= 0 ? up : -up) * speed;
			}

			float speed2 = speed * speed;
			float discriminant = speed2 * speed2 - g * (g * distance * distance + 2 * height * speed2);
			float low = 45 * Mathf.Deg2Rad;
			float high = low;
			if(discriminant >= 0)
			{
				float root = Mathf.Sqrt(discriminant);
				low = Mathf.Atan((speed2 - root) / (g * distance));
				high = Mathf.Atan((speed2 + root) / (g * distance));
			}

			float angle = low;
			if(VelocityShotType.Highest == shotType)
			{
				angle = high;
			}
			else if(VelocityShotType.Random == shotType)
			{
				angle = Random.Range(low, high);
			}
			return (horizontal / distance * Mathf.Cos(angle) + up * Mathf.Sin(angle)) * speed;
		}

		/// <summary>
		/// Transforms a vector with a game object's transform, e.g. from local to world space.
		/// Without a game object the vector is returned unchanged.
		/// </summary>
		public static Vector3 UseTransformChange(Vector3 vector, TransformChange transformChange, GameObject gameObject)
		{
			if(gameObject != null)
			{
				if(TransformChange.TransformPoint == transformChange)
				{
					return gameObject.transform.TransformPoint(vector);
				}
				else if(TransformChange.TransformDirection == transformChange)
				{
					return gameObject.transform.TransformDirection(vector);
				}
				else if(TransformChange.InverseTransformPoint == transformChange)
				{
					return gameObject.transform.InverseTransformPoint(vector);
				}
				else if(TransformChange.InverseTransformDirection == transformChange)
				{
					return gameObject.transform.InverseTransformDirection(vector);
				}
			}
			return vector;
		}


		/*
		============================================================================
		Screen
		============================================================================
		*/
		/// <summary>
		/// The current mouse position (screen space, in pixels) with an offset added.
		/// </summary>
		public static Vector3 GetMousePosition(Vector3 offset)
		{
			return Input.mousePosition + offset;
		}

		/// <summary>
		/// Converts a screen position (Y axis up) to a GUI position (Y axis down).
		/// </summary>
		public static Vector3 ScreenToGUI(Vector3 position)
		{
			return new Vector3(position.x, Screen.height - position.y, position.z);
		}

		/// <summary>
		/// The position in the scene at a screen position: the first hit of a raycast from the camera
		/// through the screen position, or the point at the distance along the ray if nothing was hit.
		/// Without a camera (the game's camera is used if none is passed), zero is returned.
		/// </summary>
		public static Vector3 ScreenToScenePosition(Vector3 screenPosition, float distance, RaycastType raycastType, int layerMask, Camera camera)
		{
			if(camera == null)
			{
				camera = Maki.Game.Camera;
			}
			if(camera != null)
			{
				Ray ray = camera.ScreenPointToRay(screenPosition);
				RaycastOutput output;
				if(RaycastHelper.Raycast(raycastType, ray.origin, ray.direction, out output, distance, layerMask))
				{
					return output.point;
				}
				return ray.GetPoint(distance);
			}
			return Vector3.zero;
		}


		/*
		============================================================================
		Terrain
		============================================================================
		*/
		/// <summary>
		/// Transforms a position between world space, terrain space (0 to 1 on each axis within the
		/// terrain), alpha map and height map positions (only X and Z, Y is 0).
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="terrain">The terrain.</param>
		/// <param name="sourceType">The type the position is defined in.</param>
		/// <param name="targetType">The type the position is transformed to.</param>
		/// <param name="forceIntoBounds">Keep the position within the terrain's space.</param>
		public static Vector3 TransformTerrainSpace(Vector3 position, Terrain terrain, TerrainPositionType sourceType, TerrainPositionType targetType, bool forceIntoBounds)
		{
			if(terrain == null || terrain.terrainData == null)
			{
				return position;
			}
			TerrainData data = terrain.terrainData;
			Vector3 size = data.size;
			int heightmapMax = Mathf.Max(1, data.heightmapResolution - 1);

			// to terrain space
			Vector3 terrainSpace = position;
			if(TerrainPositionType.WorldSpace == sourceType)
			{
				Vector3 local = position - terrain.transform.position;
				terrainSpace = new Vector3(
					size.x != 0 ? local.x / size.x : 0,
					size.y != 0 ? local.y / size.y : 0,
					size.z != 0 ? local.z / size.z : 0);
			}
			else if(TerrainPositionType.AlphaMap == sourceType)
			{
				terrainSpace = new Vector3(
					data.alphamapWidth > 0 ? position.x / data.alphamapWidth : 0, 0,
					data.alphamapHeight > 0 ? position.z / data.alphamapHeight : 0);
			}
			else if(TerrainPositionType.HeightMap == sourceType)
			{
				terrainSpace = new Vector3(position.x / heightmapMax, 0, position.z / heightmapMax);
			}

			if(forceIntoBounds)
			{
				terrainSpace.x = Mathf.Clamp01(terrainSpace.x);
				terrainSpace.y = Mathf.Clamp01(terrainSpace.y);
				terrainSpace.z = Mathf.Clamp01(terrainSpace.z);
			}

			// to target
			if(TerrainPositionType.WorldSpace == targetType)
			{
				return terrain.transform.position + Vector3.Scale(terrainSpace, size);
			}
			else if(TerrainPositionType.AlphaMap == targetType)
			{
				Vector3 map = new Vector3(terrainSpace.x * data.alphamapWidth, 0, terrainSpace.z * data.alphamapHeight);
				if(forceIntoBounds)
				{
					map.x = Mathf.Clamp(map.x, 0, Mathf.Max(0, data.alphamapWidth - 1));
					map.z = Mathf.Clamp(map.z, 0, Mathf.Max(0, data.alphamapHeight - 1));
				}
				return map;
			}
			else if(TerrainPositionType.HeightMap == targetType)
			{
				return new Vector3(terrainSpace.x * heightmapMax, 0, terrainSpace.z * heightmapMax);
			}
			return terrainSpace;
		}
	}
}
