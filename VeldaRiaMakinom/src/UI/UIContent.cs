using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>A UIContent object contains a main content and an optional dictionary of additional contents.</para>
    /// <para>UI contents are used by inputs and UI objects which display texts and icons.</para>
    /// </summary>
    public class UIContent
    {
        /// <summary>
        /// <para>Main content, e.g. name and icon.</para>
        /// </summary>
        public UIText mainContent;

        /// <summary>
        /// <para>Additional content, e.g. for a used input.</para>
        /// </summary>
        public Dictionary<string, UIText> additionalContent;

        public UIContent()
        {
        }

        public UIContent(UIText mainContent)
        {
            this.mainContent = mainContent;
        }

        /// <summary>
        /// <para>Checks if this content's main content is null or empty and the dictionary of additional content is null or has a count of 0.</para>
        /// </summary>
        public virtual bool IsEmpty
        {
            get
            {
                // Counts as empty only when the main content is null or empty and there are no
                // additional contents. GetAdditionalContent adds entries, so calling it makes this
                // false.
                return UIText.IsNullOrEmpty(mainContent) && (additionalContent == null || additionalContent.Count == 0);
            }
        }

        /// <summary>
        /// <para>Adds an additional content for a content ID.</para>
        /// <para>Will overwrite an existing content with the given content ID.</para>
        /// </summary>
        /// <param name="contentID">The content ID to add the content with.</param>
        /// <param name="content">The content to add.</param>
        public virtual void AddAdditionalContent(string contentID, UIText content)
        {
            // The dictionary is created on the first add. Later adds overwrite an existing ID
            // instead of throwing. A null ID throws, as Dictionary does not accept null keys.
            if (additionalContent == null)
            {
                additionalContent = new Dictionary<string, UIText>();
                additionalContent.Add(contentID, content);
            }
            else
            {
                additionalContent[contentID] = content;
            }
        }

        /// <summary>
        /// <para>Get an additional content.</para>
        /// <para>If none is available, a content is created for this content ID.</para>
        /// </summary>
        public virtual UIText GetAdditionalContent(string contentID)
        {
            // This getter also writes. A missing ID gets a new empty UIText that is stored and
            // returned, so the caller can set its text or HUD in place.
            UIText cachedInput = null;

            if (additionalContent == null)
            {
                additionalContent = new Dictionary<string, UIText>();
            }

            if (!additionalContent.TryGetValue(contentID, out cachedInput))
            {
                cachedInput = new UIText();
                additionalContent.Add(contentID, cachedInput);
            }

            return cachedInput;
        }

        /// <summary>
        /// <para>Get an additional content's text.</para>
        /// <para>If no content is available for the given content ID, an empty string will be returned.</para>
        /// </summary>
        public virtual string GetAdditionalContentText(string contentID)
        {
            // Read-only counterpart of GetAdditionalContent. It never creates the dictionary or an
            // entry.
            UIText cachedInput = null;

            if (additionalContent != null && additionalContent.TryGetValue(contentID, out cachedInput))
            {
                return cachedInput.Text;
            }

            return "";
        }

        /// <summary>
        /// <para>Implicit convert to a content from a text.</para>
        /// </summary>
        /// <param name="text"></param>
        public static implicit operator UIContent(string text)
        {
            // A null string still gives an empty UIText as main content, never a null main
            // content.
            return text != null ? new UIContent(new UIText(text)) : new UIContent(new UIText());
        }

        /// <summary>
        /// <para>Implicit convert to a content from a UI text.</para>
        /// </summary>
        /// <param name="text"></param>
        public static implicit operator UIContent(UIText text)
        {
            // A null UIText gives a content whose main content is null.
            return text != null ? new UIContent(text) : new UIContent();
        }

        /// <summary>
        /// <para>Gets a copy of the content.</para>
        /// </summary>
        public virtual UIContent GetCopy()
        {
            // Creates new UIText objects for the main content and each additional content instead
            // of putting the same instances in the copy.
            UIContent copy = new UIContent();

            copy.mainContent = new UIText(mainContent);

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    copy.AddAdditionalContent(add.Key, new UIText(add.Value));
                }
            }

            return copy;
        }

        /// <summary>
        /// <para>Insert text before the current text.</para>
        /// </summary>
        /// <param name="text"></param>
        public virtual void Insert(string text)
        {
            // Prefixes every text, both main and additional. For example, "New " with "Item" gives
            // "New Item".
            if (mainContent != null)
            {
                mainContent.text = text + mainContent.text;
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.text = text + add.Value.text;
                }
            }
        }

        /// <summary>
        /// <para>Add text behind the current text.</para>
        /// </summary>
        /// <param name="text"></param>
        public virtual void Add(string text)
        {
            if (mainContent != null)
            {
                mainContent.text = mainContent.text + text;
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.text = add.Value.text + text;
                }
            }
        }

        /// <summary>
        /// <para>Adds another content's text to the end of the text with a separator.</para>
        /// </summary>
        /// <param name="other"></param>
        /// <param name="separator"></param>
        public virtual void Add(UIContent other, string separator)
        {
            // An empty other main content is skipped, so no stray separator is added. When this
            // has no main content, the other's main content object itself is taken over, not
            // copied.
            if (!UIText.IsNullOrEmpty(other.mainContent))
            {
                if (mainContent == null)
                {
                    mainContent = other.mainContent;
                }
                else
                {
                    mainContent.text = mainContent.text + separator + other.mainContent.Text;
                }
            }

            if (other.additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in other.additionalContent)
                {
                    // Missing IDs are created empty, so they start with the separator. For
                    // example, "" + ", " + "X" gives ", X". Existing entries get "A, X".
                    UIText content = GetAdditionalContent(add.Key);
                    content.text = content.text + separator + add.Value.Text;
                }
            }
        }


        /// <summary>
        /// <para>Replaces all variable text codes in the main content using the variables of the handler.</para>
        /// </summary>
        public virtual void ReplaceSpecials(VariableHandler handler)
        {
            if (mainContent != null)
            {
                mainContent.ReplaceSpecials(handler);
            }
        }

        /// <summary>
        /// <para>Replaces an existing text code with a given text.</para>
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        public virtual void Replace(string oldValue, string newValue)
        {
            if (mainContent != null)
            {
                // A null replacement removes the code by replacing it with "".
                mainContent.Replace(oldValue, newValue ?? "");
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.Replace(oldValue, newValue ?? "");
                }
            }
        }

        /// <summary>
        /// <para>Replaces existings text codes in the main and additional contents.</para>
        /// <para>All values of the string array are used.</para>
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        public virtual void Replace(string[] oldValue, string[] newValue)
        {
            // A null code array leaves every text unchanged.
            if (oldValue != null)
            {
                if (mainContent != null)
                {
                    mainContent.Replace(oldValue, newValue);
                }

                if (additionalContent != null)
                {
                    foreach (KeyValuePair<string, UIText> add in additionalContent)
                    {
                        add.Value.Replace(oldValue, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// <para>Replace an existing text code with the text of another content.</para>
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="other"></param>
        public virtual void Replace(string oldValue, UIContent other)
        {
            // The main content takes the other's main text. Each additional content takes the
            // other's entry with the same ID. IDs missing in other keep their code, but if other
            // has no additional contents at all, the code is removed from all of them.
            if (mainContent != null)
            {
                mainContent.Replace(oldValue, other != null && other.mainContent != null ? other.mainContent.Text : "");
            }

            if (additionalContent != null)
            {
                if (other != null && other.additionalContent != null)
                {
                    foreach (KeyValuePair<string, UIText> add in additionalContent)
                    {
                        UIText content = null;
                        if (other.additionalContent.TryGetValue(add.Key, out content))
                        {
                            add.Value.Replace(oldValue, content.Text);
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<string, UIText> add in additionalContent)
                    {
                        add.Value.Replace(oldValue, "");
                    }
                }
            }
        }


        /// <summary>
        /// Applied to main and all additional contents, the same as the other replace methods.
        /// </summary>
        public virtual void ReplaceAdditionalContent(UIContent content, string textCode)
        {
            if (mainContent != null)
            {
                mainContent.ReplaceAdditionalContent(content, textCode);
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.ReplaceAdditionalContent(content, textCode);
                }
            }
        }

        /// <summary>
        /// <para>Replace all text codes to get information from a content.</para>
        /// </summary>
        /// <param name="content"></param>
        public virtual void ReplaceContent(IContent content)
        {
            // Applied to the main content and every additional content, so all of them resolve
            // codes from the same content.
            if (mainContent != null)
            {
                mainContent.ReplaceContent(content);
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.ReplaceContent(content);
                }
            }
        }
        /// <summary>
        /// <para>Replace all content and type content text codes to get information from two contents.</para>
        /// </summary>
        /// <param name="content"></param>
        /// <param name="typeContent"></param>
        public virtual void ReplaceContent(IContent content, IContent typeContent)
        {
            // Content codes are resolved from content and type codes from typeContent, in every
            // text of this object.
            if (mainContent != null)
            {
                mainContent.ReplaceContent(content, typeContent);
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.ReplaceContent(content, typeContent);
                }
            }
        }

        /// <summary>
        /// <para>Replace a text's (content, type content) text codes with the given texts.</para>
        /// </summary>
        /// <param name="content"></param>
        /// <param name="name"></param>
        /// <param name="shortName"></param>
        /// <param name="description"></param>
        /// <param name="icon"></param>
        /// <param name="customContent"></param>
        /// <param name="typeName"></param>
        /// <param name="typeShortName"></param>
        /// <param name="typeDescription"></param>
        /// <param name="typeIcon"></param>
        /// <param name="typeCustomContent"></param>
        public virtual void ReplaceContent(IContent content, string name, string shortName, string description, string icon, string customContent, string typeName, string typeShortName, string typeDescription, string typeIcon, string typeCustomContent)
        {
            if (mainContent != null)
            {
                mainContent.ReplaceContent(content, name, shortName, description, icon, customContent, typeName, typeShortName, typeDescription, typeIcon, typeCustomContent);
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.ReplaceContent(content, name, shortName, description, icon, customContent, typeName, typeShortName, typeDescription, typeIcon, typeCustomContent);
                }
            }
        }


        /// <summary>
        /// Every text takes its icons from the same content.
        /// </summary>
        public virtual void UseContentIcons(IContent content)
        {
            if (mainContent != null)
            {
                mainContent.UseContentIcons(content);
            }

            if (additionalContent != null)
            {
                foreach (KeyValuePair<string, UIText> add in additionalContent)
                {
                    add.Value.UseContentIcons(content);
                }
            }
        }
    }
}
