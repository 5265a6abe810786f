/*
 * Pairs text with an image, and wraps that pair in language variants with an optional HUD. Both
 * GetContent overloads use the content for the current language. When addHUD is on, they attach a
 * UIHUD built from the selected asset and the given HUD user. The second overload builds its
 * UIText with a schematic, an actor ID and a variable handler.
 */
namespace VeldaRia.Makinom
{
	using UI;

    public class TextImageContent : BaseData
    {
		[EditorHelp("Text", "The text of this content.", "")]
		public TextContent text = new TextContent();
		public ImageContent image = new ImageContent();

		public TextImageContent() { }
		public TextImageContent( string text ) { this.text = new TextContent( text ); }
    }

	public class TextImageContentWithHUD : BaseData
	{
		[EditorHelp("HUD", "Select the that will be added.\nSelect no HUD to only use the displaying UI's HUD.")]
		[EditorAutoInit]
		[EditorCondition("addHUD", true)]
		[EditorEndCondition]
		public AssetSelection<HUDAsset> hud;
		[EditorHelp("Add HUD", "Add a HUD to the displayed content.")]
		public bool addHUD = false;
		[EditorSeparator]
		public LanguageData<TextImageContent> content = new LanguageData<TextImageContent>();

		public TextImageContentWithHUD() { }
		public TextImageContentWithHUD(string text) { content = new LanguageData<TextImageContent>(new TextImageContent(text)); }

		public UIText GetContent( object hudUser )
		{
			TextImageContent textImageContent = (TextImageContent)content.Current;
			UIText text = textImageContent;
			if (addHUD)
				text.hud = new UIHUD( hud.StoredAsset, hudUser );
			return text;
		}
		public UIText GetContent( object hudUser, Schematics.Schematic schematic, int actorID, VariableHandler handler )
		{
			// A null handler falls back to Maki.Game.Variables.
			UIText text = new UIText( content.Current, schematic, actorID, handler ?? Maki.Game.Variables );
			if (addHUD)
				text.hud = new UIHUD( hud.StoredAsset, hudUser );
			return text;
		}
	}
}
