using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom NavigationBarPoint class.
	/// </summary>
	public class NavigationBarPoint : IContent
	{
		/// <summary>
		/// The content object.
		/// </summary>
		protected object pointObject;

		/// <summary>
		/// Gets or sets the point's game object.
		/// </summary>
		public virtual object PointObject
		{
			get
			{
				return pointObject;
			}
			set
			{
				pointObject=value;
			}
		}

		/// <summary>
		/// The content.
		/// </summary>
		protected IContent content=null;

		/// <summary>
		/// Gets or sets the content.
		/// </summary>
		public virtual IContent Content
		{
			get
			{
				return content;
			}
			set
			{
				content=value;
			}
		}



		/// <summary>
		/// Determines whether this object is visible.
		/// </summary>
		protected bool isVisible=false;

		/// <summary>
		/// Gets or sets whether this is visible.
		/// </summary>
		public virtual bool IsVisible
		{
			get
			{
				return isVisible;
			}
			set
			{
				isVisible=value;
			}
		}



		/// <summary>
		/// The position degree.
		/// </summary>
		protected float positionDegree=0;

		/// <summary>
		/// Gets or sets the position degree.
		/// </summary>
		public virtual float PositionDegree
		{
			get
			{
				return positionDegree;
			}
			set
			{
				positionDegree=value;
			}
		}



		/// <summary>
		/// Gets the content ID.
		/// </summary>
		public int ID
		{
			get
			{
				// Without content the point reports -1 as its ID.
				return content==null ? -1 : content.ID;
			}
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <param name="contentKey">The content key of the custom content.</param>
		public string GetCustomContent(string contentKey)
		{
			// All content getters return an empty string or null when no content is set, so a
			// point can be used before its content is assigned.
			return content==null ? "" : content.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		public string GetDescription()
		{
			return content==null ? "" : content.GetDescription();
		}

		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		public Sprite GetIconSprite()
		{
			return content==null ? null : content.GetIconSprite();
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		public string GetIconTextCode()
		{
			return content==null ? "" : content.GetIconTextCode();
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		public Texture GetIconTexture()
		{
			return content==null ? null : content.GetIconTexture();
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string GetName()
		{
			return content==null ? "" : content.GetName();
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		public string GetShortName()
		{
			return content==null ? "" : content.GetShortName();
		}
	}
}
