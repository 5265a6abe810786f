/*
 * Holds an input's configured content, an optional per-language description and a tooltip flag,
 * and turns them into runtime UIInputContent objects. GetContent builds a content of the requested
 * type from the Content field. It then attaches the description only when addDescription is set,
 * and a tooltip built from the finished content only when addTooltip is set. UpdateContent
 * refreshes an existing object the same way but leaves its tooltip untouched. The overloads taking
 * a schematic, actor ID and VariableHandler pass them on, using Maki.Game.Variables when the
 * handler is null. UpgradeFromTDIC fills the fields from a DataObject in an older layout,
 * including language overrides.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Data class to manage an input's content and description.</para>
    /// </summary>
    public class ContentInput : BaseData
    {
        /// <summary>
        /// <para>The input's content.</para>
        /// <para>Name, icon and other general information of the input.</para>
        /// </summary>
        public Content content = new Content();

        /// <summary>
        /// <para>Add Description</para>
        /// <para>Add a description to the input.</para>
        /// </summary>
        [EditorHelp("Add Description", "Add a description to the input.", "")]
        [EditorFoldout("Description", "Optionally add a description to the input.", "")]
        public bool addDescription = false;

        /// <summary>
        /// <para>Description Content</para>
        /// <para>The description content of this input.</para>
        /// </summary>
        [EditorHelp("Description Content", "The description content of this input.", "")]
        [EditorEndFoldout]
        [EditorCondition("addDescription", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("Description")]
        public LanguageData<TextImageContent> description;

        /// <summary>
        /// <para>Add Tooltip</para>
        /// <para>Hovering the cursor over this input will show a tooltip.</para>
        /// <para>The tooltip will use the content and description defined here.</para>
        /// </summary>
        [EditorHelp("Add Tooltip", "Hovering the cursor over this input will show a tooltip.\nThe tooltip will use the content and description defined here.")]
        public bool addTooltip = false;

        public ContentInput()
        {
        }

        /// <summary>
        /// Keeps the Content made by the field initializer and only writes the name into its main
        /// text, so export, language and icon settings keep their defaults.
        /// </summary>
        public ContentInput(string name)
        {
            content.mainContent.data.text.text = name;
        }

        /// <summary>
        /// Replaces the field-initialized Content entirely; the same holds for the two constructors
        /// below.
        /// </summary>
        public ContentInput(string contentID, string contentText)
        {
            content = new Content(contentID, contentText);
        }

        public ContentInput(string text, string contentID, string contentText)
        {
            content = new Content(text, contentID, contentText);
        }

        public ContentInput(string[] contentID, string[] contentText)
        {
            content = new Content(contentID, contentText);
        }

        /// <summary>
        /// <para>Get the asset's name as string.</para>
        /// </summary>
        public override string ToString()
        {
            return content.ToString();
        }

        /// <summary>
        /// Reads 'export' and 'translationNote' from data itself, then name, icon image and
        /// description from its 'data' file, and finally one override per entry of the 'language'
        /// array. Any exception ends the method silently through the empty catch. Steps done before
        /// the failure stay applied. For example, if reading the icon throws, the name is already
        /// set, but description and languages are not.
        /// </summary>
        public virtual void UpgradeFromTDIC(DataObject data)
        {
            try
            {
                // This local shadows the content field, which is why the field is reached through
                // this.content below.
                var content = data.GetFile("data");

                data.Get("export", ref this.content.mainContent.export);

                data.Get("translationNote", ref this.content.mainContent.translationNote);

                this.content.mainContent.data.text.SetData(content.GetFile("name"));

                this.content.mainContent.data.image.SetData(content.GetFile("icon").GetFile("image"));

                // The description is built first and kept only if its text is non-empty. Example:
                // an empty 'description' file gives addDescription false and a null description,
                // so the language loop adds no description overrides.
                description = new LanguageData<TextImageContent>();
                description.data.text.SetData(content.GetFile("description"));
                addDescription = description.data.text.text != "";
                if (!addDescription)
                {
                    description = null;
                }

                // Each language entry adds one override to the main content and, when a
                // description exists, a second override to the description. Both are tagged with
                // the same language data.
                var altLangs = data.GetFileArray("language");

                if (altLangs != null && altLangs.Length > 0)
                {
                    for (int i = 0; i < altLangs.Length; ++i)
                    {
                        LanguageData<TextImageContent>.Override<TextImageContent> or = new LanguageData<TextImageContent>.Override<TextImageContent>();

                        var lang = altLangs[i].GetFile("language");

                        or.language.SetData(lang);

                        var altData = altLangs[i].GetFile("data");
                        or.data.text.SetData(altData.GetFile("name"));
                        or.data.image.SetData(altData.GetFile("icon").GetFile("image"));

                        ArrayHelper.Add(ref this.content.mainContent.language, or);

                        if (addDescription)
                        {
                            // A fresh Override is created so the description does not share the
                            // instance already added to the main content's language array.
                            or = new LanguageData<TextImageContent>.Override<TextImageContent>();
                            or.language.SetData(lang);
                            or.data.text.SetData(altData.GetFile("description"));

                            ArrayHelper.Add(ref description.language, or);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The non-generic overloads produce a UIButtonInputContent by delegating to the generic
        /// versions.
        /// </summary>
        public virtual UIButtonInputContent GetContent()
        {
            return GetContent<UIButtonInputContent>();
        }
        public virtual UIButtonInputContent GetContent(Schematics.Schematic schematic, int actorID, VariableHandler handler)
        {
            return GetContent<UIButtonInputContent>(schematic, actorID, handler);
        }

        public virtual V GetContent<V>() where V : UIInputContent, new()
        {
            V content = this.content.GetContent<V>();

            // The description is only assigned when enabled. Otherwise the new content keeps
            // whatever Content.GetContent gave it.
            if (addDescription)
            {
                content.Description = (UIText)description.Current;
            }

            // Tooltip
            if (addTooltip)
            {
                // Created after the description is assigned, so the tooltip wraps content that
                // already carries the description.
                content.Tooltip = new InputTooltipContent(content);
            }

            return content;
        }
        public virtual V GetContent<V>(Schematics.Schematic schematic, int actorID, VariableHandler handler) where V : UIInputContent, new()
        {
            V content = this.content.GetContent<V>(schematic, actorID, handler);
            
            if (addDescription)
            {
                // Unlike the overload without a schematic, this builds a new UIText from the
                // current language data with the schematic, actor and handler. A null handler
                // falls back to the game's global variables.
                content.Description = new UIText(description.Current, schematic, actorID, handler != null ? handler : Maki.Game.Variables);
            }

            // Tooltip
            if (addTooltip)
            {
                content.Tooltip = new InputTooltipContent(content);
            }

            return content;
        }

        /// <summary>
        /// Doesn't touch the tooltip. When addDescription is false, it leaves any description
        /// already on the content in place instead of clearing it.
        /// </summary>
        public virtual void UpdateContent(UIInputContent content)
        {
            this.content.UpdateContent(content);

            if (addDescription)
            {
                content.Description = (UIText)description.Current;
            }
        }
        public virtual void UpdateContent(UIInputContent content, Schematics.Schematic schematic, int actorID, VariableHandler handler)
        {
            this.content.UpdateContent(content, schematic, actorID, handler);

            if (addDescription)
            {
                content.Description = new UIText(description.Current, schematic, actorID, handler != null ? handler : Maki.Game.Variables);
            }
        }
    }
}
