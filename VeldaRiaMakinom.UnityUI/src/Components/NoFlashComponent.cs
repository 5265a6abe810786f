using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The canvas renderer of this game object isn't flashed by a 'UI Color Changer'.
	/// </summary>
	[AddComponentMenu("Makinom/UI/No Flash")]
	public class NoFlashComponent : MonoBehaviour
	{
	}
}
