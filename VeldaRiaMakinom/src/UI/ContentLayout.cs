/*
 * Turns an IContent, plus an optional type content, into a UIText according to the layout type.
 * The type can be name only, icon only, name with icon, or a language-specific custom text whose
 * text codes are replaced. GetContent builds a new UIText, while UpdateContent rewrites an
 * existing one in place. Both Custom paths go through GetCustomText. When useContentVariables is
 * set, GetContent finishes with FinalSetup. That step replaces variable codes with the content's
 * own variables when it is an IVariableSource that has them, and with null otherwise. The
 * interface lets other layouts supply the same four operations.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Interface for contents layouts.</para>
    /// </summary>
    public interface IContentLayout
    {
        UIText GetCustomText(string name, Sprite iconSprite, Texture iconTexture);
        UIText GetCustomText(IContent content, IContent typeContent);
        void UpdateContent(UIText content);
        UIText GetContent(IContent content, IContent typeContent);
    }

    /// <summary>
    /// <para>Layout for a UI content.</para>
    /// </summary>
    public class ContentLayout : BaseData, IContentLayout
    {
        /// <summary>
        /// <para>The type of the layout.</para>
        /// <para>Defines what is displayed and how it is displayed.</para>
        /// </summary>
        [EditorHelp("Content Type", "Select the content type:\n- Text: Only texts will be displayed.\n- Icon: Only icons will be displayed.\n- Text And Icon: Text and icons will be displayed.\n- Custom: Define the layout in a text area using text codes.")]
        public ContentLayoutType type = ContentLayoutType.TextAndIcon;

        /// <summary>
        /// <para>Use Content Variables</para>
        /// <para>Variable text codes use the variables of the displayed content.</para>
        /// <para>If the content doesn't have variables, the variable text codes will be replaced by default values (e.g. int/float '0', bool 'false', etc.).</para>
        /// </summary>
        [EditorHelp("Use Content Variables", "Variable text codes use the variables of the displayed content.\nIf the content doesn't have variables, the variable text codes will be replaced by default values (e.g. int/float '0', bool 'false', etc.).")]
        public bool useContentVariables = false;

        /// <summary>
        /// <para>Add Icon</para>
        /// </summary>
        [EditorHelp("Add Icon", "Add the content's icon, i.e. like 'Text And Icon' with custom text.")]
        [EditorCondition("type", ContentLayoutType.Custom)]
        public bool customAddIcon = false;

        /// <summary>
        /// <para>Remove Empty Lines</para>
        /// <para>Remove empty lines from the text.</para>
        /// </summary>
        [EditorHelp("Remove Empty Lines", "Remove empty lines from the text.")]
        public bool removeEmptyLines = false;

        /// <summary>
        /// <para>Content Text</para>
        /// <para>The text used to display the content.</para>
        /// </summary>
        [EditorHelp("Content Text", "The text used to display the content.")]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("CustomContentLayout")]
        public LanguageData<TextContent> customContent;

        public ContentLayout()
        {
        }

        /// <summary>
        /// Switches the layout to Custom and stores the given text as custom content through the
        /// explicit TextContent conversion.
        /// </summary>
        public ContentLayout(string customContent)
        {
            type = ContentLayoutType.Custom;
            this.customContent = new LanguageData<TextContent>((TextContent)customContent);
        }

        /// <summary>
        /// ReplaceVariables receives null when the content is not an IVariableSource or reports no
        /// variables. Nothing is replaced unless useContentVariables is set.
        /// </summary>
        protected virtual void FinalSetup(UIText text, IVariableSource variables)
        {
            if (useContentVariables)
            {
                text.ReplaceVariables(variables != null && variables.HasVariables ? variables.Variables : null);
            }
        }


        /// <summary>
        /// Used when only a name and an icon are known, as in UpdateContent. The name fills both
        /// &lt;name&gt; and &lt;shortname&gt;, then ReplaceContent with a null content handles the
        /// remaining codes. The "&lt;" check skips all replacement for texts without codes. The
        /// icon is copied in only when customAddIcon is set.
        /// </summary>
        public virtual UIText GetCustomText(string name, Sprite iconSprite, Texture iconTexture)
        {
            var current = (UIText)customContent.Current;

            if (customAddIcon)
            {
                current.sprite = iconSprite;
                current.texture = iconTexture;
            }

            if (current.Contains("<"))
            {
                current.Replace("<name>", name);
                current.Replace("<shortname>", name);
                current.ReplaceContent((IContent)null);
            }

            if (removeEmptyLines)
            {
                current.RemoveEmptyLines();
            }

            return current;
        }

        /// <summary>
        /// Here content must be non-null whenever customAddIcon is set, because its icon getters
        /// are called directly.
        /// </summary>
        public virtual UIText GetCustomText(IContent content, IContent typeContent)
        {
            var current = (UIText)customContent.Current;

            if (customAddIcon)
            {
                current.sprite = content.GetIconSprite();
                current.texture = content.GetIconTexture();
            }

            if (current.Contains("<"))
            {
                // Handles both the content codes such as <name> and the type codes such as
                // <typename> in one call.
                current.ReplaceContent(content, typeContent);
            }

            if (removeEmptyLines)
            {
                current.RemoveEmptyLines();
            }

            return current;
        }

        /// <summary>
        /// Text strips the icon, Icon clears the text, and Custom overwrites the whole UIText with
        /// custom text built from its current text and icon. TextAndIcon has no branch and leaves
        /// the content unchanged. FinalSetup is not applied on this path. Example: with custom text
        /// "&lt;name&gt;!" and a content text of "Sword", the Custom branch sets the text to
        /// "Sword!".
        /// </summary>
        public virtual void UpdateContent(UIText content)
        {
            if (type == ContentLayoutType.Text)
            {
                content.sprite = null;
                content.texture = null;
            }
            else if (ContentLayoutType.Icon == type)
            {
                content.text = "";
            }
            else if (ContentLayoutType.Custom == type)
            {
                content.Set(GetCustomText(content.text, content.sprite, content.texture));
            }
        }

        /// <summary>
        /// newContent stays null when type matches none of the four branches.
        /// </summary>
        public virtual UIText GetContent(IContent content, IContent typeContent)
        {
            UIText newContent = null;

            if (type == ContentLayoutType.Text)
            {
                // Uses the explicit string-to-UIText conversion, so no icon is set.
                newContent = (UIText)content.GetName();
            }
            else if (ContentLayoutType.Icon == type)
            {
                newContent = new UIText("", content.GetIconSprite(), content.GetIconTexture());
            }
            else if (ContentLayoutType.TextAndIcon == type)
            {
                newContent = new UIText(content.GetName(), content.GetIconSprite(), content.GetIconTexture());
            }
            else if (ContentLayoutType.Custom == type)
            {
                newContent = GetCustomText(content, typeContent);
            }

            // The as-cast yields null for contents that are not IVariableSource, which FinalSetup
            // treats as having no variables.
            FinalSetup(newContent, content as IVariableSource);

            return newContent;
        }
    }
}
