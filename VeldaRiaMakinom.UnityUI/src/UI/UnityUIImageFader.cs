/*
 * Turns a given UI object into a fade image. The constructor picks up its RawImage, Image and
 * RectTransform and applies the starting color. Later color and bounds changes are pushed onto
 * those components, and Clear hands the object to the pool or destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
	public class UnityUIImageFader : BaseImageFader
	{
		protected RawImage rawImageComp = null;
		protected Image imageComp = null;
		protected RectTransform rectTransform = null;

		public UnityUIImageFader( UILayerSetting layer, int id, UnityEngine.Canvas canvas, GameObject gameObject, Rect bounds, Color color ) : base( layer, id, bounds, color )
		{
			// If the object or canvas is null, no components are stored, and Clear, ColorChanged
			// and BoundsChanged then do nothing.
			if( gameObject != null && canvas != null )
			{
				if( canvas != null )
				{
					gameObject.name = "Image "+this.id;

					rawImageComp = gameObject.GetComponent<RawImage>();
					if( rawImageComp != null )
					{
						rawImageComp.color = this.color;
					}
					imageComp = gameObject.GetComponent<Image>();
					if( imageComp != null )
					{
						imageComp.color = this.color;
					}
					rectTransform = gameObject.GetComponent<RectTransform>();

				}			
			}
		}

		/// <summary>
		/// The pool reparents the image under its inactive root, where it stays alive until an
		/// image is shown again; an object without an image component is destroyed.
		/// </summary>
		public override void Clear()
		{
			if( rectTransform != null ) 
			{ 
				// When both components exist, the RawImage pool is chosen.
				if( rawImageComp != null ) { UnityUISystem.Handler.Pool.AddRawImage( rawImageComp.rectTransform ); }
				else if( imageComp != null ) { UnityUISystem.Handler.Pool.AddImage( imageComp.rectTransform ); }
				else { UnityWrapper.Destroy( rectTransform.gameObject ); }
				// Clearing the references makes a second Clear do nothing and stops this fader
				// from changing an object that now belongs to the pool.
				rawImageComp = null;
				imageComp = null;
				rectTransform = null;
			}
		}

		protected override void ColorChanged()
		{
			if( rawImageComp != null ) { rawImageComp.color = color; }
			if( imageComp != null ) { imageComp.color = color; }
		}

		protected override void BoundsChanged()
		{
			if( rectTransform != null ) 
			{ 
				// Negates y, because the bounds use a top-left origin with y growing downward.
				rectTransform.anchoredPosition = new Vector2( bounds.x, -bounds.y );
				rectTransform.sizeDelta = new Vector2( bounds.width, bounds.height );
			}
		}
	}
}
