using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Portrait content interface.
	/// </summary>
	public interface IPortraitContent
	{
		/// <summary>
		/// Gets the portrait descriptor.
		/// </summary>
		/// <returns>The portrait descriptor.</returns>
		/// <param name="portraitType">Portrait type.</param>
		IPortrait GetPortrait(PortraitTypeAsset portraitType);
	}
}
