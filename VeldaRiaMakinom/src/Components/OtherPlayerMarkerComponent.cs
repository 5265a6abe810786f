using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Marks a game object that was added as another player (PlayerHandler.AddOtherPlayer), so it
	/// can be recognized by its component. The marker stays when the object is removed again.
	/// </summary>
	[AddComponentMenu("")]
	public class OtherPlayerMarkerComponent : MonoBehaviour
	{
	}
}
