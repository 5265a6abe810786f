/*
 * Adapts a UIInputContent to IContent so that layouts and text codes can read an input's name,
 * description and icon. Name and short name both come from the main content's text, the
 * description from Description, and the icon from the main content's sprite and texture. Each
 * getter returns "" or null when the wrapped content or the part it needs is null. ID is always
 * -1, and the icon text code and custom content are always empty.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Acts as an interface to show contents from the values of UIInputContent objects.</para>
    /// </summary>
    public class InputContent : IContent
    {
        /// <summary>
        /// <para>The used UIInputContent object.</para>
        /// </summary>
        protected UIInputContent content;

        public InputContent(UIInputContent content)
        {
            this.content = content;
        }

        public virtual int ID
        {
            get
            {
                return -1;
            }
        }
        public virtual string GetName()
        {
            return content != null && content.mainContent != null ? content.mainContent.Text : "";
        }
        /// <summary>
        /// There is no separate short name, so this returns the same text as GetName.
        /// </summary>
        public virtual string GetShortName()
        {
            return content != null && content.mainContent != null ? content.mainContent.Text : "";
        }
        public virtual string GetDescription()
        {
            return content != null && content.Description != null ? content.Description.Text : "";
        }
        public virtual Sprite GetIconSprite()
        {
            return content != null && content.mainContent != null ? content.mainContent.sprite : null;
        }
        public virtual Texture GetIconTexture()
        {
            return content != null && content.mainContent != null ? content.mainContent.texture : null;
        }
        public virtual string GetIconTextCode()
        {
            return "";
        }
        public virtual string GetCustomContent(string contentKey)
        {
            return "";
        }
    }
}
