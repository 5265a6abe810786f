using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Text and icon content in the languages of the game: a main content (e.g. a message or a
	/// title) and additional content identified by content IDs, which UI boxes show in the
	/// content components with the same ID.
	/// </summary>
	public class Content : BaseData
	{
		[EditorHelp("Main Content", "The main content.", "")]
		public LanguageData<TextImageContent> mainContent = new LanguageData<TextImageContent>();

		[EditorArray("Add Additional Content", "Adds additional content, identified by a content ID.\nAdditional content is displayed by UI boxes in content components with matching IDs.", "", "Remove", "Removes this additional content.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Additional Content", "Additional content is displayed by UI boxes in content components with matching IDs.", "" })]
		public ContentID<LanguageData<TextImageContent>>[] additionalContent = new ContentID<LanguageData<TextImageContent>>[0];

		public Content()
		{

		}

		/// <summary>
		/// Creates content with an empty main content and one additional content.
		/// </summary>
		public Content(string contentID, string contentText)
		{
			additionalContent = new ContentID<LanguageData<TextImageContent>>[]
			{
				Content.CreateAdditional(contentID, contentText)
			};
		}

		/// <summary>
		/// Creates content with the main text and one additional content.
		/// </summary>
		public Content(string text, string contentID, string contentText) : this(contentID, contentText)
		{
			mainContent = new LanguageData<TextImageContent>(new TextImageContent(text));
		}

		/// <summary>
		/// Creates content with additional content for each content ID; missing texts are empty,
		/// extra texts are ignored.
		/// </summary>
		public Content(string[] contentID, string[] contentText)
		{
			additionalContent = new ContentID<LanguageData<TextImageContent>>[contentID.Length];
			for(int i = 0; i < additionalContent.Length; i++)
			{
				additionalContent[i] = Content.CreateAdditional(contentID[i], i < contentText.Length ? contentText[i] : "");
			}
		}

		private static ContentID<LanguageData<TextImageContent>> CreateAdditional(string contentID, string contentText)
		{
			return new ContentID<LanguageData<TextImageContent>>(contentID,
				new LanguageData<TextImageContent>(new TextImageContent(contentText)));
		}

		public override string ToString()
		{
			return mainContent.data.text.ToString();
		}


		/*
		============================================================================
		Content functions
		============================================================================
		*/
		/// <summary>
		/// The content in the game's language.
		/// </summary>
		public virtual UIContent GetContent()
		{
			return GetContent<UIContent>();
		}

		/// <summary>
		/// The content in the game's language, with the text codes of the schematic's actor and the
		/// variables replaced.
		/// </summary>
		/// <param name="schematic">The schematic that uses the content.</param>
		/// <param name="actorID">The ID of the schematic's actor, -1 for none.</param>
		/// <param name="handler">The variables; null uses the global variables.</param>
		public virtual UIContent GetContent(Schematic schematic, int actorID, VariableHandler handler)
		{
			return GetContent<UIContent>(schematic, actorID, handler);
		}

		/// <summary>
		/// The content in the game's language as content of the type V (e.g. a button input).
		/// </summary>
		public virtual V GetContent<V>() where V : UIContent, new()
		{
			V content = new V();
			UpdateContent(content);
			return content;
		}

		/// <summary>
		/// The content in the game's language as content of the type V, with the text codes of the
		/// schematic's actor and the variables replaced.
		/// </summary>
		public virtual V GetContent<V>(Schematic schematic, int actorID, VariableHandler handler) where V : UIContent, new()
		{
			V content = new V();
			UpdateContent(content, schematic, actorID, handler);
			return content;
		}

		/// <summary>
		/// Sets the main and additional content of an existing content to this content in the
		/// game's language.
		/// </summary>
		public virtual void UpdateContent(UIContent content)
		{
			content.mainContent = (UIText)mainContent.Current;
			for(int i = 0; i < additionalContent.Length; i++)
			{
				if(additionalContent[i] != null)
				{
					content.AddAdditionalContent(additionalContent[i].contentID,
						(UIText)additionalContent[i].content.Current);
				}
			}
		}

		/// <summary>
		/// Sets the main and additional content of an existing content to this content in the
		/// game's language, with the text codes of the schematic's actor and the variables
		/// replaced.
		/// </summary>
		public virtual void UpdateContent(UIContent content, Schematic schematic, int actorID, VariableHandler handler)
		{
			if(handler == null)
			{
				handler = Maki.Game.Variables;
			}
			content.mainContent = new UIText(mainContent.Current, schematic, actorID, handler);
			for(int i = 0; i < additionalContent.Length; i++)
			{
				if(additionalContent[i] != null)
				{
					content.AddAdditionalContent(additionalContent[i].contentID,
						new UIText(additionalContent[i].content.Current, schematic, actorID, handler));
				}
			}
		}
	}
}
