using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// For objects with different stages, use this to define to which scene ID this object belongs.
	/// </summary>
	public abstract class SceneID : MonoBehaviour
	{
		/// <summary>
		/// Whether to use the scene ID.
		/// </summary>
		public bool useSceneID = true;

		/// <summary>
		/// The scene ID for which this object exists.
		/// </summary>
		public int sceneID = -1;
	}
}
