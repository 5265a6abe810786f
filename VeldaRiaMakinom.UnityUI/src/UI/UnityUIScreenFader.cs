/*
 * A full-screen color overlay for screen fades. InitPlay builds a RawImage on the fader layer's
 * canvas. ColorChanged then shows the overlay with the new color, or hides it when alpha is zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
	public class UnityUIScreenFader : BaseScreenFader
	{
		protected RawImage image = null;

		public UnityUIScreenFader()
		{
		}

		/// <summary>
		/// Until this has found a canvas, image stays null and color changes are ignored.
		/// </summary>
		public override void InitPlay()
		{
			Canvas defaultCanvas = UnityUISystem.Handler.GetCanvas( layer );
			if( defaultCanvas != null )
			{
				var go = new GameObject( "Screen Fader", typeof( RectTransform ) );
				go.transform.SetParent( defaultCanvas.transform, false );
				go.layer = UnityUISystem.Handler.System.layer;
				go.AddComponent<CanvasRenderer>();
				RectTransform rootRect = go.GetComponent<RectTransform>();
				rootRect.anchorMin = Vector2.zero;
				rootRect.anchorMax = Vector2.one;
				// The offsets reach 100 units past every edge, so the overlay covers the screen
				// even at its borders.
				rootRect.offsetMin = new Vector2( -100, -100 );
				rootRect.offsetMax = new Vector2( 100, 100 );
				image = go.AddComponent<RawImage>();
				image.texture = null;
				image.material = null;
				image.uvRect = new Rect( 0f, 0f, 1f, 1f );
				image.raycastTarget= false;
				image.color = color;
				var cg = go.AddComponent<CanvasGroup>();
				cg.interactable = false;
				// The group neither blocks raycasts nor takes input, so clicks pass through the
				// overlay.
				cg.blocksRaycasts = false;
			}
		}

		protected override void ColorChanged()
		{
			if( image != null )
			{
				if( color.a > 0.0f ) 
				{ 
					if( !image.gameObject.activeInHierarchy ) { image.gameObject.SetActive( true ); }
					image.color = color; 
				}
				else if( image.gameObject.activeInHierarchy )
				{
					image.gameObject.SetActive( false );
				}
			}
		}
	}
}
