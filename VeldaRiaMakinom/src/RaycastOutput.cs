using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The result of a raycast or shapecast, taken from a 3D (RaycastHit) or 2D (RaycastHit2D) hit.
	/// </summary>
	public class RaycastOutput
	{
		/// <summary>
		/// The transform of the hit collider.
		/// </summary>
		public Transform transform;

		/// <summary>
		/// The hit point in world space.
		/// </summary>
		public Vector3 point = Vector3.zero;

		/// <summary>
		/// The distance from the ray's origin to the hit point.
		/// </summary>
		public float distance = 0;

		/// <summary>
		/// The normal of the hit surface.
		/// </summary>
		public Vector3 normal = Vector3.zero;

		/// <summary>
		/// True if the hit comes from a 2D cast: centroid and fraction are set.
		/// Otherwise barycentric coordinate, lightmap/texture coordinates and triangle index are set
		/// (if requested).
		/// </summary>
		public bool is2D = false;

		// 3D only
		public Vector3 barycentricCoord = Vector3.zero;
		public Vector3 lightmapCoord = Vector3.zero;
		public Vector3 textureCoord = Vector3.zero;
		public Vector3 textureCoord2 = Vector3.zero;
		public int triangleIndex = -1;

		// 2D only
		public Vector3 centroid = Vector3.zero;
		public float fraction = 0;

		/// <summary>
		/// Creates the output of a 3D hit.
		/// </summary>
		/// <param name="hit">The hit.</param>
		/// <param name="storeCoords">Also take the barycentric, lightmap and texture coordinates and the
		/// triangle index (only available for mesh colliders).</param>
		public RaycastOutput(RaycastHit hit, bool storeCoords)
		{
			this.transform = hit.transform;
			this.point = hit.point;
			this.distance = hit.distance;
			this.normal = hit.normal;
			this.is2D = false;

			if(storeCoords)
			{
				this.barycentricCoord = hit.barycentricCoord;
				this.lightmapCoord = hit.lightmapCoord;
				this.textureCoord = hit.textureCoord;
				this.textureCoord2 = hit.textureCoord2;
				this.triangleIndex = hit.triangleIndex;
			}
		}

		/// <summary>
		/// Creates the output of a 2D hit.
		/// </summary>
		/// <param name="hit">The hit.</param>
		public RaycastOutput(RaycastHit2D hit)
		{
			this.transform = hit.transform;
			this.point = hit.point;
			this.distance = hit.distance;
			this.normal = hit.normal;
			this.centroid = hit.centroid;
			this.fraction = hit.fraction;
			this.is2D = true;
		}
	}
}
