/*
 * Builds UIButtonInputContent for buttons from three parts: a main content layout, additional
 * layouts keyed by content ID, and custom input settings. The generic class can take either path.
 * It can create new button content from an IContent source, or update an existing
 * UIButtonInputContent in place, adding a text box for any content ID the button lacks. The
 * non-generic subclass fixes the layout type to ContentLayout. Its constructors fill the
 * additional layouts from content ID and text pairs.
 */
namespace VeldaRia.Makinom
{
	using UI;

    public class ButtonContentLayout : ButtonContentLayout<ContentLayout>
	{
		public ButtonContentLayout() { }
		/// <summary>
		/// Creates exactly one additional layout for the given ID and text; the main layout keeps
		/// its default.
		/// </summary>
		public ButtonContentLayout( string contentID, string contentText )
		{
			additionalContent = new ContentID<ContentLayout>[]
			{
				new ContentID<ContentLayout>( contentID, new ContentLayout( contentText ) )
			};
		}
        /// <summary>
        /// The ID array sets the count. For example, IDs {a, b, c} with texts {x} give x, "", "".
        /// Extra entries in a longer text array are ignored.
        /// </summary>
        public ButtonContentLayout( string[] contentID, string[] contentText )
        {
			additionalContent = new ContentID<ContentLayout>[contentID.Length];
            for (int i = 0; i < additionalContent.Length; i++)
            {
				additionalContent[ i ] = new ContentID<ContentLayout>( contentID[ i ], new ContentLayout( i < contentText.Length ? contentText[i] : "" ) );
            }
        }
    }

	public class ButtonContentLayout<T> : BaseData where T : IBaseData, IContentLayout, new()
	{
		public UICustomInputSettings customInput = new UICustomInputSettings();
		[EditorSeparator]
		[EditorTitleLabel( "Main Content" )]
		public T mainContentLayout = new T();
		[EditorArray("Add Additional Content Layout", "Adds an additional content layout, identified by a content ID.\nAdditional content is displayed by UI boxes in content components with matching IDs.", "", "Remove", "Removes this additional content layout.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Additional Content Layout", "Additional content is displayed by UI boxes in content components with matching IDs.", "" })]
		public ContentID<T>[] additionalContent = new ContentID<T>[0];

		public ButtonContentLayout() { }

		/// <summary>
		/// Updates the content first, then applies this layout's custom input only if the content
		/// has none, so an existing custom input is kept.
		/// </summary>
		public virtual UIButtonInputContent GetContent( UIButtonInputContent content )
		{
			UpdateContent( content );
			if( content.CustomInput == null )
				customInput.Use( content );
			return content;
		}

		public virtual void UpdateContent( UIButtonInputContent content )
		{
			// A null main content is left unchanged rather than updated.
			if( content.mainContent != null )
				mainContentLayout.UpdateContent( content.mainContent );
			if( additionalContent.Length > 0 )
			{
				for (int i = 0; i < additionalContent.Length; i++)
				{
					// If the content has no additional dictionary yet, or lacks this ID, a new
					// UIText built from the main content is added under that ID before the layout
					// updates it.
					if( content.additionalContent == null || !content.additionalContent.TryGetValue( additionalContent[ i ].contentID, out UIText box ) )
					{
						box = new UIText( content.mainContent );
						content.AddAdditionalContent( additionalContent[ i ].contentID, box );
					}
					additionalContent[ i ].content.UpdateContent( box );
				}
			}
		}

		public virtual UIButtonInputContent GetContent( IContent content )
		{
			// The same inherited content is passed, together with the source content, to the main
			// layout and to every additional layout.
			IContent inheritedContent = TypeContentHelper.Get( content );
			UIButtonInputContent contentLayout = new UIButtonInputContent( mainContentLayout.GetContent( content, inheritedContent ), (UIText)content.GetDescription() );
			// Unlike GetContent(UIButtonInputContent), custom input is applied unconditionally
			// here, because the button content was just created.
			customInput.Use( contentLayout );
			for (int i = 0; i < additionalContent.Length; i++)
			{
				contentLayout.AddAdditionalContent( additionalContent[ i ].contentID, additionalContent[ i ].content.GetContent( content, inheritedContent ) );
			}
		    return contentLayout;
		}
	}
}
