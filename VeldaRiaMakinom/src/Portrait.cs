using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom Portrait class.
	/// </summary>
	public class Portrait : BaseData, IUISystemChanged, IPortrait, IPortraitSelection
	{
		/// <summary>
		/// The portrait image.
		/// </summary>
		public ImageContent image=new ImageContent();

		/// <summary>
		/// The UI settings, depending on the UI system used.
		/// </summary>
		public BaseUIPortraitSettings settings=Maki.UISystem.settings.Create<BaseUIPortraitSettings>();

		/// <summary>
		/// Sets the portrait's data object.
		/// </summary>
		/// <param name="data">The data object.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Replaces the UI settings after loading if they belong to a different UI system than
			// the current one.
			CheckUIData();
		}

		/// <summary>
		/// Gets the portrait sprite.
		/// </summary>
		public virtual Sprite Sprite
		{
			get
			{
				Sprite sprite=image.sprite;
				return sprite;
			}
		}

		/// <summary>
		/// Gets the texture sprite.
		/// </summary>
		public virtual Texture Texture
		{
			get
			{
				Texture texture=image.texture;
				return texture;
			}
		}

		/// <summary>
		/// Gets the portrait image for the UI system.
		/// </summary>
		public virtual BaseUIPortraitSettings UISystemPortrait
		{
			get
			{
				return settings;
			}
		}

		/// <summary>
		/// Initializes the portrait.
		/// </summary>
		public virtual void Init()
		{

		}

		/// <summary>
		/// Clears this instance when the game is unloaded.
		/// </summary>
		public virtual void Clear()
		{

		}

		/// <summary>
		/// Makes sure the UI settings are of the correct type.
		/// </summary>
		public virtual void CheckUIData()
		{
			if (!Maki.UISystem.settings.CheckType<BaseUIPortraitSettings>(settings))
			{
				UISystemChanged();
			}
		}

		/// <summary>
		/// Callback function for when the (editor) UI system has been changed at runtime.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// The data is read from the old settings before they are replaced, so values carry
			// over to the new UI system's type.
			DataObject data=settings.GetData();
			settings=Maki.UISystem.settings.Create<BaseUIPortraitSettings>();
			settings.SetData(data);
		}



		/// <summary>
		/// Gets the portrait object to use.
		/// </summary>
		public virtual IPortrait GetPortrait()
		{
			// A plain portrait always stands for itself, whatever call or portrait content is
			// passed.
			return this;
		}

		/// <summary>
		/// Gets the portrait object to use.
		/// </summary>
		/// <param name="call">The data call interface.</param>
		public virtual IPortrait GetPortrait(IDataCall call)
		{
			return this;
		}

		/// <summary>
		/// Gets the portrait object to use.
		/// </summary>
		/// <param name="portrait">The portrait interface.</param>
		public virtual IPortrait GetPortrait(IPortraitContent portrait)
		{
			return this;
		}
	}
}
