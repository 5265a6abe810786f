using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// The content of a content button.
    /// </summary>
    public class ContentButtonLayout : BaseData
    {
        /// <summary>
        /// Custom input settings
        /// </summary>
        public UICustomInputSettings customInput = new UICustomInputSettings();

        /// <summary>
        /// The main content layout.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Main Content")]
        public ContentLayout mainContentLayout = new ContentLayout();

        /// <summary>
        /// The additional content with IDs and layouts.
        /// </summary>
        [EditorArray("Add Content Layout", "Adds an additional content layout, identified by a content ID.\n" +
            "Additional content is displayed by UI boxes in content components with matching IDs.", "",
            "Remove", "Removes this additional content layout.", "",
            isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {
                "Additional Content Layout",
                "Additional content is displayed by UI boxes in content components with matching IDs.", "" })]
        public ContentID<ContentLayout>[] additionalContent = new ContentID<ContentLayout>[0] { };

        /// <summary>
        /// Constructs a new default content button layout.
        /// </summary>
        public ContentButtonLayout() { }

        /// <summary>
        /// Constructs a new content button layout.
        /// </summary>
        /// <param name="type">The type of content, e.g. to only show a name, an icon, etc.</param>
        public ContentButtonLayout(ContentLayoutType type)
        {
            // Only the main layout's type is set here; additional content stays empty.
            mainContentLayout.type = type;

            // Only the Custom type gets its own new custom text content; other types keep the
            // layout's default customContent.
            if (ContentLayoutType.Custom == type)
            {
                mainContentLayout.customContent = new LanguageData<TextContent>();
            }
        }

        /// <summary>
        /// Retrieves the button input content with content from a content button.
        /// </summary>
        public UIButtonInputContent GetContent(ContentButton content)
        {
            UIButtonInputContent inputContent = content.GetContent();

            // The layout is applied before the custom input settings, so those settings see the
            // updated content.
            UpdateContent(inputContent);
            customInput.Use(inputContent);
            return inputContent;
        }

        /// <summary>
        /// Retrieves the button input content with content from a custom content button.
        /// </summary>
        public UIButtonInputContent GetContent(CustomContentButton content)
        {
            UIButtonInputContent inputContent = content.GetContent();

            UpdateContent(inputContent);
            // The button's own custom input is applied first. The layout's settings are a
            // fallback, used only when the button left CustomInput unset.
            content.customInput.Use(inputContent);
            if (inputContent.CustomInput == null)
            {
                customInput.Use(inputContent);
            }
            return inputContent;
        }

        /// <summary>
        /// Updates the button content with the layout and current settings.
        /// </summary>
        public void UpdateContent(UIButtonInputContent content)
        {
            // A missing main content is skipped, but additional content below is still created and
            // updated.
            if (content.mainContent != null)
            {
                mainContentLayout.UpdateContent(content.mainContent);
            }

            // Update/create additional content
            if (additionalContent.Length != 0)
            {
                for (int i = 0; i < additionalContent.Length; i++)
                {
                    UIText itemContent = null;
                    // Entries missing from the button, or the whole dictionary being null, are
                    // created from the main content and registered under the layout's content ID.
                    // Later calls then find and reuse them.
                    if (content.additionalContent == null || !content.additionalContent.TryGetValue(additionalContent[i].contentID, out itemContent))
                    {
                        itemContent = new UIText(content.mainContent);
                        content.AddAdditionalContent(additionalContent[i].contentID, itemContent);
                    }

                    // Existing and newly created entries both get the layout applied.
                    additionalContent[i].content.UpdateContent(itemContent);
                }
            }
        }

        /// <summary>
        /// Retrieves the button input content with content from a data content.
        /// Includes description.
        /// </summary>
        /// <param name="content">The data content, e.g. support content.</param>
        /// <returns>The used button input content.</returns>
        public UIButtonInputContent GetContent(TextDescriptionIconContent content)
        {
            // The description is passed as the button's second content, cast to UIText.
            UIButtonInputContent output = new UIButtonInputContent(mainContentLayout.GetContent(content, null),
                (UIText)content.description);

            // Unlike UpdateContent, a new output is built here, so custom input is applied to it
            // straight away.
            customInput.Use(output);

            // Set additional contents/IDs of layout
            for (int i = 0; i < additionalContent.Length; i++)
            {
                // One additional entry per layout entry, each built from the same data content.
                output.AddAdditionalContent(additionalContent[i].contentID, additionalContent[i].content.GetContent(content, null));
            }

            return output;
        }

        /// <summary>
        /// Retrieves the button input content with content from a data content.
        /// </summary>
        /// <param name="content">The data content, e.g. support content.</param>
        /// <returns>The used button input content.</returns>
        public UIButtonInputContent GetContent(IContent content)
        {
            // The type content is resolved once and shared by the main layout and every additional
            // layout.
            IContent type = TypeContentHelper.Get(content);
            UIButtonInputContent output = new UIButtonInputContent(mainContentLayout.GetContent(content, type),
                (UIText)content.GetDescription());

            customInput.Use(output);

            // Set additional contents/IDs of layout
            for (int i = 0; i < additionalContent.Length; i++)
            {
                // Additional layouts also receive the resolved type content, so they can show it
                // alongside the content itself.
                output.AddAdditionalContent(additionalContent[i].contentID, additionalContent[i].content.GetContent(content, type));
            }

            return output;
        }
    }
}
