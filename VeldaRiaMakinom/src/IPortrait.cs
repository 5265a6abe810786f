using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A portrait image with the settings the UI system shows it with.
	/// </summary>
	public interface IPortrait
	{
		Sprite Sprite { get; }
		Texture Texture { get; }
		BaseUIPortraitSettings UISystemPortrait { get; }
		void Init( );
		void Clear( );
	}
}
