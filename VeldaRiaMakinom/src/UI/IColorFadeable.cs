/*
 * Settable Color and TintColor, extended by IUIBase, IHUD, IUIBox, IUIBackground and
 * IUIFlyingText.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public interface IColorFadeable
	{
		Color Color { get; set; }
		Color TintColor { get; set; }
	}
}
