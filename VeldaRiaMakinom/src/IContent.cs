using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Content with a name, short name, description and icon, as UI boxes and HUDs show it.
	/// </summary>
	public interface IContent
	{
		int ID { get; }
		string GetName( );
		string GetShortName( );
		string GetDescription( );
		Sprite GetIconSprite( );
		Texture GetIconTexture( );
		string GetIconTextCode( );
		string GetCustomContent( string contentKey );
	}
}
