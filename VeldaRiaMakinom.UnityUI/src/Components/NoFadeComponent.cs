using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The canvas renderer of this game object isn't faded by a 'UI Color Changer'.
	/// </summary>
	[AddComponentMenu("Makinom/UI/No Fade")]
	public class NoFadeComponent : MonoBehaviour
	{
	}
}
