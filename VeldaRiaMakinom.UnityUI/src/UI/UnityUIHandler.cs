/*
 * Sets up and runs the Unity UI side of the UI system. When play starts it creates layouts and one
 * canvas per configured UI layer under a root object, then sets up the screen fader and starts HUD
 * creation. On each scene load it keeps the canvas cameras and the event system up to date. Fields
 * such as defaultCanvas, layerCanvas and pool stay null until CreateCanvas runs. Removed boxes go
 * to the pool one frame later. Cursor hit tests fill a set that IsCursorOverComponent reads until
 * the next GetCursorOver call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.UI
{
	public class UnityUIHandler : BaseUIHandler
	{
		#region Init
		protected UnityUISystem systemSettings;

		public UnityUIHandler( UnityUISystem systemSettings )
		{
			this.systemSettings = systemSettings;
		}

		public virtual UnityUISystem System { get { return systemSettings; } }
		#endregion

		#region init stuff
		protected GameObject uiRootObject = null;
		protected EventSystem eventSystem = null;
		protected UnityUIPool pool = null;
		protected Canvas defaultCanvas = null;
		protected Canvas flyingTextCanvas = null;

		protected Canvas[] layerCanvas = null;

		/// <summary>
		/// Order matters: the screen fader asks the handler for its layer's canvas, and that canvas
		/// only exists once CreateCanvas has run.
		/// </summary>
		protected override void InitPlaying()
		{
			if( Application.isPlaying )
			{
				Maki.UILayouts.CreateLayouts();
				CreateCanvas();
				screenFader.InitPlay();
				// Created only once, so calling this again keeps the existing background
				// instances.
				if( saveMenuBackgrounds == null ) { saveMenuBackgrounds = new UIBackgroundSettings.Instances( Maki.SaveGameSettings.generalBackground ); }
				Maki.StartCoroutine( CreateHUDs() );
			}
		}

		/// <summary>
		/// Calls SceneLoaded once right away so the current scene gets its camera and event system
		/// setup, then subscribes for later loads; ClearInstance removes the subscription again.
		/// </summary>
		public override void Register() 
		{
			SceneLoaded();
			Maki.Instance.SceneLoaded += SceneLoaded;
		}

		/// <summary>
		/// Destroying the root also removes every layer canvas, the pool object and any event
		/// system that CheckEventSystem created under it; an event system found in the scene is
		/// left alone.
		/// </summary>
		public override void ClearInstance()
		{
			base.ClearInstance();
			UnityUISystem.Handler = null;
			Maki.Instance.SceneLoaded -= SceneLoaded;
			if( uiRootObject != null )
			{
				UnityEngine.Object.Destroy( uiRootObject );
			}
		}

		public virtual Canvas DefaultCanvas { get { return defaultCanvas; } }
		public virtual Canvas FlyingTextCanvas { get { return flyingTextCanvas; } }
	
		/// <summary>
		/// A null asset falls back to the default canvas. The layer settings must be
		/// UnityUILayerSettings, or the cast throws.
		/// </summary>
		public virtual Canvas GetCanvas( UILayerAsset asset )
		{
			return asset != null ? ((UnityUILayerSettings)asset.Settings.settings).Canvas : defaultCanvas;
		}

		public virtual Canvas GetCanvas( UILayerSetting layer )
		{
			return layer != null ? ((UnityUILayerSettings)layer.settings).Canvas : defaultCanvas;
		}
		#endregion

		/// <summary>
		/// Both are filled by GetCursorOver. The set holds every hit component that accepts
		/// cursor-over, not just the first one.
		/// </summary>
		protected List<RaycastResult> cursorOverResults = new List<RaycastResult>();
		protected HashSet<UIReceiveCursorEvents> cursorOverComponents = new HashSet<UIReceiveCursorEvents>();

		#region overrides

		/// <summary>
		/// Only acts in screen-space-camera mode. layerCanvas must already have one entry per layer
		/// in uiLayer.
		/// </summary>
		public override void CameraUpdated()
		{
			if( systemSettings.useScreenSpaceCamera )
			{
				Camera worldCam = null;
				if( systemSettings.useMainCamera )
				{
					worldCam = Maki.Game.Camera;
				}
				else
				{
					var gos = systemSettings.findCamera.Find( Vector3.zero, new DataCall() );
					worldCam = ComponentHelper.GetInChildren<Camera>( gos );
					// Hands the list returned by the search back to the shared pooling.
					Maki.Pooling.GameObjectLists.Add( gos );
					// If the search finds no camera and the fallback is off, worldCam stays null
					// and every canvas is left without a camera.
					if( worldCam == null && systemSettings.mainCameraFallback )
					{
						worldCam = Maki.Game.Camera;
					}
				}
				for( int i = 0; i < uiLayer.Count; i++ )
				{
					layerCanvas[i].worldCamera = worldCam;
					if( systemSettings.nearPlaneOffset && worldCam != null )
					{
						// Example: near clip 0.3 and planeDistance 1 put the canvas at 1.3.
						layerCanvas[i].planeDistance = worldCam.nearClipPlane + systemSettings.planeDistance;
					}
					else
					{
						layerCanvas[i].planeDistance = systemSettings.planeDistance;
					}
				}
			}
		}

		/// <summary>
		/// If the box is not a UIBoxComponent, the cast yields null, which AddUIBox ignores.
		/// </summary>
		public override void RemoveBox( IUIBox box )
		{
			base.RemoveBox( box );
			Maki.StartCoroutine( DoPoolBox( box as UIBoxComponent ) );
		}

		protected virtual global::System.Collections.IEnumerator DoPoolBox( UIBoxComponent box )
		{
			// Waits one frame before the box is queued for reuse.
			yield return null;
			Pool.AddUIBox( box );
		}

		/// <summary>
		/// Raycasts through all raycasters at the mouse position. It returns the UI of the first
		/// qualifying hit in the sorted results, or null when no hit qualifies or no EventSystem is
		/// current.
		/// </summary>
		public override IUIBase GetCursorOver()
		{
			if( EventSystem.current != null )
			{
				cursorOverResults.Clear();
				cursorOverComponents.Clear();
				PointerEventData pointerData = new PointerEventData( EventSystem.current );
				// -1 is Unity's pointer id for the left mouse button.
				pointerData.pointerId = -1;
				
				pointerData.position = Input.mousePosition;
				
				EventSystem.current.RaycastAll( pointerData, cursorOverResults );

				IUIBase result = null;
				for( int i = 0; i < cursorOverResults.Count; i++ )
				{
					// Searching parents maps a hit on a child graphic to the component that
					// receives cursor events.
					var comp = cursorOverResults[i].gameObject.GetComponentInParent<UIReceiveCursorEvents>();
					if( comp != null && comp.settings.cursorOver && comp.UI != null )
					{
						if( result == null ) { result = comp.UI; }
						cursorOverComponents.Add( comp );
					}
				}

				return result;
			}
			return null;
		}

		/// <summary>
		/// Only reflects the most recent GetCursorOver call.
		/// </summary>
		public virtual bool IsCursorOverComponent( UIReceiveCursorEvents cursorEvents )
		{
			return cursorOverComponents.Contains( cursorEvents );
		}

		public virtual UnityUIPool Pool { get { return pool; } }

		#endregion

		public virtual void SceneLoaded()
		{
			CameraUpdated();
			CheckEventSystem();
		}

		/// <summary>
		/// The null check on defaultCanvas makes this run once. CheckEventSystem needs uiRootObject
		/// to exist, because it creates the event system under that root. At least one layer must
		/// be configured, since layer 0 becomes the default.
		/// </summary>
		protected virtual void CreateCanvas()
		{
			if( defaultCanvas == null )
			{
				uiRootObject = new GameObject( "UI" );
				uiRootObject.transform.SetParent( Maki.Handler.transform, false );

				pool = new UnityUIPool( uiRootObject );

				CheckEventSystem();

				layerCanvas = new Canvas[ uiLayer.Count ];
				for( int i = 0; i < uiLayer.Count; i++ )
				{
					layerCanvas[i] = ((UnityUILayerSettings)uiLayer[i].settings).CreateCanvas( uiLayer[i].name, uiRootObject.transform, i );
					if( uiLayer[i].isFlyingText ) 
					{
						// If several layers are flagged, the last one wins. Example: with layers
						// Base and Menu, and only Menu flagged, flying text uses canvas 1.
						flyingTextLayer = uiLayer[i];
						flyingTextCanvas = layerCanvas[i];
					}
				}
				defaultCanvas = layerCanvas[0];

				if( flyingTextLayer == null ) { flyingTextLayer = defaultLayer; }
				if( flyingTextCanvas == null ) { flyingTextCanvas = defaultCanvas; }
				Canvas.ForceUpdateCanvases();
				// The sorting order is applied again one frame after creation.
				Maki.StartCoroutine( ResetCanvasSortingOrder() );
			}
		}

		protected virtual global::System.Collections.IEnumerator ResetCanvasSortingOrder()
		{
			yield return null;
			for( int i = 0; i < uiLayer.Count; i++ )
			{
				((UnityUILayerSettings)uiLayer[i].settings).SetSortingOrder( layerCanvas[i], i );
			}	
			Canvas.ForceUpdateCanvases();	
		}

		/// <summary>
		/// Runs only while no event system is known and the type is not None. Any EventSystem
		/// already in the scene is reused before a new one is created under the UI root.
		/// </summary>
		protected virtual void CheckEventSystem()
		{
			if( eventSystem == null && systemSettings.eventSystemType != UnityUIEventSystemType.None )
			{
				eventSystem = UnityEngine.Object.FindObjectOfType<EventSystem>();
				if( eventSystem == null )
				{
					if( UnityUIEventSystemType.Default == systemSettings.eventSystemType )
					{
						eventSystem = UnityUIHelper.CreateEventSystem( uiRootObject.transform );
					}
					else if( UnityUIEventSystemType.Prefab == systemSettings.eventSystemType )
					{
						GameObject go= (GameObject)systemSettings.eventSystemPrefab;
						if( go != null ) 
						{
							GameObject go2 = UnityWrapper.Instantiate( go, uiRootObject.transform );
							if( go2 != null ) 
							{ 
								// If the prefab has no EventSystem component, eventSystem stays
								// null.
								eventSystem = go2.GetComponent<EventSystem>(); 
							} 
						}
					}
				}
			}
		}
		
	}
}
