/*
 * Wraps a translatable text string with an optional list of asset references that can replace
 * codes in it. Casting to string runs each referenced asset's ReplaceTextCodes over the text in
 * list order; ToString returns the raw text. GetData saves only the references whose GUID appears
 * in the text, and SetData restores them from the stored Object dictionary.
 */
namespace VeldaRia.Makinom
{
	using System.Collections.Generic;
	using UI;
	using UnityEngine;

    public class TextContent : BaseData, ICustomVisualization
    {
		[EditorLanguageExport]
		public string text = "";
		private List<IMakinomGenericAsset> assets;

		public TextContent() { }
		public TextContent( string text ) { this.text = text; }

		public static implicit operator TextContent( string text )
		{
			return new TextContent( text );
		}
		public static implicit operator UIText( TextContent text )
		{
			// A null TextContent becomes an empty UIText instead of throwing.
			if( text == null )
				return new UIText();
			// Goes through the string cast, so text code replacements are applied before the
			// UIText is built.
			return new UIText( (string)text );
		}
		public static implicit operator string( TextContent textContent )
		{
			if( textContent != null )
			{
				string text = textContent.text;
				if (textContent.assets != null)
				{
					for (int i = 0; i < textContent.assets.Count; i++)
					{
						if( textContent.assets[ i ] != null )
							textContent.assets[i].ReplaceTextCodes( ref text );
					}
				}
				return text;
			}
			return "";
		}
		public override string ToString()
		{
			return text;
		}

        public override void SetData(DataObject data)
        {
            base.SetData(data);
			DataObject assetData = data.GetFile( "assets" );
			if (assetData != null)
			{
				// Entries that are not IMakinomGenericAsset are skipped. If no stored dictionary
				// exists or it is empty, assets keeps its previous value.
				Dictionary<string, Object> assetDictionary = assetData.GetData<Object>( typeof( Object ) );
				if (assetDictionary != null && assetDictionary.Count > 0)
				{
					assets = new List<IMakinomGenericAsset>();
					foreach (var assetObject in assetDictionary)
					{
						IMakinomGenericAsset asset = assetObject.Value as IMakinomGenericAsset;
						if( asset != null )
							assets.Add( asset );
					}
				}
			}
        }

        public override DataObject GetData()
        {
            DataObject data = base.GetData();
			if (assets != null && assets.Count > 0)
			{
				Dictionary<string, Object> assetDictionary = new Dictionary<string, Object>();
				for (int i = 0; i < assets.Count; i++)
				{
					// References whose GUID no longer appears in the text are not saved and are
					// lost on reload. Keys are list positions, e.g. "0" and "2" when the entry at
					// 1 was dropped.
					if( assets[ i ] != null && text.Contains( assets[ i ].EditorSettings.GUID ) )
						assetDictionary.Add( i.ToString(), assets[ i ] as Object );
				}
				if( assetDictionary.Count > 0 )
				{
					DataObject assetData = new DataObject();
					assetData.SetData( assetDictionary, typeof( Object ) );
		            data.Set( "assets", assetData );
				}
			}
            return data;
        }

		public void AddAssetReference( IMakinomGenericAsset asset )
		{
			if( assets == null )
				assets = new List<IMakinomGenericAsset>();
			// Adding an asset that is already listed has no effect.
			if( !assets.Contains( asset ) )
				assets.Add( asset );
		}
		public void ClearAssetReferences()
		{
			assets = null;
		}
    }
}
