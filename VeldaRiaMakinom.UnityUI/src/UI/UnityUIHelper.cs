/*
 * Static factories for UI objects: canvases, the event system, full-size layers, HUDs and
 * positioned images. Every function reads its settings through UnityUISystem.Handler, so the
 * handler must exist first. The image factories take a recycled object from the handler's pool and
 * build a new one only when that queue is empty. Bounds use a top-left origin with y growing
 * downward, so y is negated into the anchored position.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
	public static class UnityUIHelper
	{
		/// <summary>
		/// Render mode, pixel-perfect and scaler all follow the system settings. If the scaler is
		/// added without the screen-size option, it keeps the component's default scale mode.
		/// </summary>
		public static Canvas CreateCanvas( string name, Transform parent, int sortingOrder )
		{
			GameObject canvasObject = new GameObject( name, typeof( RectTransform ) );
			if( parent != null ) { canvasObject.transform.SetParent( parent, false ); }
			canvasObject.layer = UnityUISystem.Handler.System.layer;
			Canvas canvas = canvasObject.AddComponent<Canvas>();

			canvas.sortingOrder = sortingOrder;

			if( UnityUISystem.Handler.System.useScreenSpaceCamera ) { canvas.renderMode = RenderMode.ScreenSpaceCamera; }
			else { canvas.renderMode = RenderMode.ScreenSpaceOverlay; }
			canvas.pixelPerfect = UnityUISystem.Handler.System.pixelPerfect;

			// add canvas scaler component
			if( UnityUISystem.Handler.System.addCanvasScaler )
			{
				CanvasScaler scaler = canvasObject.AddComponent<CanvasScaler>();
				if( UnityUISystem.Handler.System.canvasScalerScreenSize ) 
				{
					scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
					scaler.referenceResolution = Maki.UISystem.defaultScreen;
					// Expand scales the canvas so that it is never smaller than the reference
					// resolution in either dimension.
					scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
				}
			}
			// The raycaster lets this canvas take part in EventSystem raycasts such as
			// GetCursorOver.
			canvasObject.AddComponent<GraphicRaycaster>();

			return canvas;
		}

		public static EventSystem CreateEventSystem( Transform parent )
		{
			var go = new GameObject( "EventSystem" );
			go.transform.SetParent( parent, false );
			go.layer = UnityUISystem.Handler.System.layer;
			var es = go.AddComponent<EventSystem>();
			// Navigation events are off. Input goes through the added MakinomInputModule.
			es.sendNavigationEvents = false;
			es.pixelDragThreshold = UnityUISystem.Handler.System.pixelDragThreshold;
			go.AddComponent<MakinomInputModule>();
			return es;
		}

		public static GameObject CreateLayer( string name, GameObject parent )
		{
			GameObject layerObject = new GameObject( name, typeof( RectTransform ) );
			if( parent != null ) 
			{
				layerObject.transform.SetParent( parent.transform, false );
			}
			layerObject.layer = UnityUISystem.Handler.System.layer;

			RectTransform rectTransform = layerObject.GetComponent<RectTransform>();
			if( rectTransform == null )
			{
				rectTransform = layerObject.AddComponent<RectTransform>();
			}
			// Anchors 0 to 1 with a zero size delta stretch the layer over its whole parent.
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.anchoredPosition = Vector2.zero;
			rectTransform.sizeDelta = Vector2.zero;

			return layerObject;
		}

		/// <summary>
		/// A pooled HUD for these settings is returned as it is, without calling Init. Otherwise
		/// the prefab is spawned on the layer's canvas, or on the default canvas when the asset is
		/// null. Returns null when the pool is empty and there is no prefab, or when the prefab has
		/// no HUDComponent; in the second case the spawned object is destroyed.
		/// </summary>
		public static IHUD CreateHUD( HUDSetting settings, UnityEngine.GameObject prefab, UILayerAsset layerAsset )
		{
			HUDComponent comp = UnityUISystem.Handler.Pool.GetHUD( settings );
			if( comp == null && prefab != null )
			{
				Canvas canvas = UnityUISystem.Handler.GetCanvas( layerAsset );
				GameObject go = UnityWrapper.Instantiate( prefab, canvas.transform );
				if( go != null )
				{
					comp = go.GetComponentInChildren<HUDComponent>();
					if( comp != null )
					{
						comp.Init( settings, layerAsset, canvas, prefab );
					}
					else
					{
						UnityWrapper.Destroy( go );
					}
				}
			}
			return comp;					
		}

		/// <summary>
		/// Accepts any HUDContentProviderComponent under a given parent. Only a HUDComponent is
		/// initialised, with no settings, layer or canvas.
		/// </summary>
		public static object CreateHUD( UnityEngine.GameObject prefab, Transform parent )
		{
			HUDContentProviderComponent comp = null;
			if( prefab != null )
			{
				GameObject go = UnityWrapper.Instantiate( prefab, parent );
				if( go != null )
				{
					comp = go.GetComponentInChildren<HUDContentProviderComponent>();
					if( comp != null )
					{
						if( comp is HUDComponent )
						{
							((HUDComponent)comp).Init( null, null, null, prefab );
						}
					}
					else
					{
						UnityWrapper.Destroy( go );
					}
				}
			}
			return comp;					
		}

		/// <summary>
		/// Anchor and pivot sit at the top-left corner. Example: bounds (10, 20, 100, 50) give
		/// anchoredPosition (10, -20) and size 100×50.
		/// </summary>
		public static GameObject CreateBaseObject( string name, Rect bounds, GameObject parent )
		{
			GameObject resultObject = new GameObject( name, typeof( RectTransform ) );
			if( parent != null )
			{
				resultObject.transform.SetParent( parent.transform, false );
			}
			
			resultObject.layer = UnityUISystem.Handler.System.layer;
			
			RectTransform rectTransform = resultObject.GetComponent<RectTransform>();
			if( rectTransform == null )
			{
				rectTransform = resultObject.AddComponent<RectTransform>();
			}
			rectTransform.anchorMin = new Vector2( 0f, 1f );
			rectTransform.anchorMax = new Vector2( 0f, 1f );
			rectTransform.pivot = new Vector2( 0f, 1f );
			rectTransform.localScale = Vector3.one;
			rectTransform.anchoredPosition = new Vector2( bounds.x, -bounds.y );
			rectTransform.sizeDelta = new Vector2( bounds.width, bounds.height );

			return resultObject;
		}

		public static GameObject CreateTextureImage( Texture texture, Material material, Rect bounds, GameObject parent )
		{
			RectTransform recycled = UnityUISystem.Handler.Pool.GetRawImage();
	
			if( recycled != null )
			{
				if( parent != null )
				{
					recycled.SetParent( parent.transform, false );
				} 
				// Reactivates the object, since it may be inactive after sitting in the pool.
				// Anchors are reset here, and UpdateTextureImage sets the position and size.
				if( !recycled.gameObject.activeInHierarchy ) { recycled.gameObject.SetActive( true ); }

				recycled.anchorMin = new Vector2( 0f, 1f );
				recycled.anchorMax = new Vector2( 0f, 1f );
				recycled.pivot = new Vector2( 0f, 1f );
				recycled.localScale = Vector3.one;

				UpdateTextureImage( recycled, texture, material, bounds );

				return recycled.gameObject;
			}
			else
			{
				GameObject resultObject = CreateBaseObject( "Texture", bounds, parent );
				resultObject.AddComponent<CanvasRenderer>();
				RawImage image = resultObject.AddComponent<RawImage>();
				image.texture = texture;
				if( material != null ) 
				{ 
					// This changes the given material itself, so everything else using that
					// material shows the new texture too.
					material.mainTexture = texture;
				}
				image.material = material; 
				image.uvRect = new Rect( 0f, 0f, 1f, 1f );
				// New images are kept out of raycasts so they do not count as cursor hits.
				image.raycastTarget = false;
				return resultObject;
			}
		}

		public static void UpdateTextureImage( RectTransform rect, Texture texture, Material material, Rect bounds )
		{
			rect.anchoredPosition = new Vector2( bounds.x, -bounds.y );
			rect.sizeDelta = new Vector2( bounds.width, bounds.height );
			RawImage image = rect.gameObject.GetComponent<RawImage>();
			// Adds the component if it is missing and enables it, because a recycled object may
			// have it disabled.
			if( image == null ) { image = rect.gameObject.AddComponent<RawImage>(); }
			image.enabled = true;
			image.texture = texture;
			if( material != null ) 
			{ 
				material.mainTexture = texture;
			}
			image.material = material; 
			image.uvRect = new Rect( 0f, 0f, 1f, 1f );
		}

		/// <summary>
		/// Works like CreateTextureImage, but with an Image and a Sprite instead of a RawImage and
		/// a texture.
		/// </summary>
		public static GameObject CreateSpriteImage( Sprite sprite, Material material, Rect bounds, GameObject parent )
		{
			RectTransform recyle = UnityUISystem.Handler.Pool.GetImage();
	
			if( recyle != null )
			{
				if( parent != null )
				{
					recyle.SetParent( parent.transform, false );
				} 
				if( !recyle.gameObject.activeInHierarchy ) { recyle.gameObject.SetActive( true ); }

				recyle.anchorMin = new Vector2( 0f, 1f );
				recyle.anchorMax = new Vector2( 0f, 1f );
				recyle.pivot = new Vector2( 0f, 1f );
				recyle.localScale = Vector3.one;

				UpdateSpriteImage( recyle, sprite, material, bounds );

				return recyle.gameObject;
			}
			else
			{
				GameObject resultObject = CreateBaseObject( "Sprite", bounds, parent );
				resultObject.AddComponent<CanvasRenderer>();
				Image image = resultObject.AddComponent<Image>();
				image.sprite = sprite;
				image.material = material; 
				image.raycastTarget = false;
				return resultObject;
			}
		}

		public static void UpdateSpriteImage( RectTransform rect, Sprite sprite, Material material, Rect bounds )
		{
			rect.anchoredPosition = new Vector2( bounds.x, -bounds.y );
			rect.sizeDelta = new Vector2( bounds.width, bounds.height );
			Image image = rect.gameObject.GetComponent<Image>();
			if( image == null ) { image = rect.gameObject.AddComponent<Image>(); }
			image.enabled = true;
			image.sprite = sprite;
			image.material = material; 
		}

		/// <summary>
		/// Only the first CanvasRenderer found on the object or its children has its cull flag
		/// cleared.
		/// </summary>
		public static void Uncull( GameObject gameObject )
		{
			CanvasRenderer renderer = gameObject.GetComponentInChildren<CanvasRenderer>();
			if( renderer != null ) { renderer.cull = false; }
		}
	}
}
