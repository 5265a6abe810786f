using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A tooltip text content.
    /// </summary>
    public class TooltipContent : IContent
    {
        /// <summary>
        /// The name.
        /// </summary>
        protected TextContent name;

        /// <summary>
        /// The short name.
        /// </summary>
        protected TextContent shortName;

        /// <summary>
        /// The description.
        /// </summary>
        protected TextContent description;

        /// <summary>
        /// The icon sprite.
        /// </summary>
        protected Sprite iconSprite;

        /// <summary>
        /// The icon texture.
        /// </summary>
        protected Texture iconTexture;

        /// <summary>
        /// Instantiates a new tooltip content.
        /// </summary>
        /// <param name="name">The name text content.</param>
        /// <param name="shortName">The short name text content.</param>
        /// <param name="description">The description text content.</param>
        /// <param name="iconSprite">The icon sprite.</param>
        /// <param name="iconTexture">The icon texture.</param>
        public TooltipContent(TextContent name, TextContent shortName, TextContent description,
            Sprite iconSprite, Texture iconTexture)
        {
            // A null name or description is replaced by an empty TextContent, so the Name and
            // Description getters never return null.
            this.name = name != null ? name : new TextContent();
            // This must run after the name is set. A null short name reuses the same name
            // instance, including the empty one created above.
            this.shortName = shortName != null ? shortName : this.name;
            this.description = description != null ? description : new TextContent();
            // Icons are stored as given and may be null.
            this.iconSprite = iconSprite;
            this.iconTexture = iconTexture;
        }

        /// <summary>
        /// The ID of the content.
        /// </summary>
        public virtual int ID
        {
            get
            {
                // Always -1 here, as tooltip content has no data ID; subclasses can override this.
                return -1;
            }
        }

        /// <summary>
        /// The name of the content.
        /// </summary>
        public virtual TextContent Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// The short name of the content.
        /// </summary>
        public virtual TextContent ShortName
        {
            get
            {
                return shortName;
            }
        }

        /// <summary>
        /// The description of the content.
        /// </summary>
        public virtual TextContent Description
        {
            get
            {
                return description;
            }
        }

        /// <summary>
        /// The icon sprite image.
        /// </summary>
        public virtual Sprite IconSprite
        {
            get
            {
                return iconSprite;
            }
        }

        /// <summary>
        /// The icon texture image.
        /// </summary>
        public virtual Texture IconTexture
        {
            get
            {
                return iconTexture;
            }
        }

        /// <summary>
        /// The text code of the content, e.g. to create text with sprites of items.
        /// </summary>
        public virtual string IconTextCode
        {
            get
            {
                // Empty, so no icon text code is produced unless a subclass overrides this.
                return "";
            }
        }

        /// <summary>
        /// The content as parameter.
        /// </summary>
        public virtual UIText Content
        {
            get
            {
                // A new UIText is created on every access rather than cached.
                return new UIText(name, iconSprite, IconTexture);
            }
        }

        /// <summary>
        /// Retrieves a custom text content depending on a key.
        /// This can be used to retrieve custom pieces of text per content, e.g. weapon ammo types, etc.
        /// </summary>
        /// <param name="contentKey">The custom content key. Can be anything depending on the custom content of the used text content.</param>
        /// <returns>The used text content.</returns>
        public virtual TextContent GetCustomContent(string contentKey)
        {
            // Any key, including an unknown one, gets a new empty content; nothing is looked up.
            return new TextContent();
        }
    }
}
