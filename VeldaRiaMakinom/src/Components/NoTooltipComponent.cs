using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Game objects with this component (and their children) cause no tooltips when the cursor is
	/// over them in the scene.
	/// </summary>
	[AddComponentMenu("Makinom/UI/No Tooltip")]
	public class NoTooltipComponent : MonoBehaviour
	{
	}
}
