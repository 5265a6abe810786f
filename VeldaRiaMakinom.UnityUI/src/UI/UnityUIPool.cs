/*
 * Keeps UI objects for reuse. Raw images and images wait in first-in-first-out queues under a
 * hidden Pool child. Boxes and HUDs wait in queues keyed by their settings object. Add methods
 * ignore null, and Get methods return null when nothing is queued.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.UI
{
	public class UnityUIPool
	{
		Transform poolObject = null;

		Queue<RectTransform> rawImagePool = new Queue<RectTransform>();

		Queue<RectTransform> imagePool = new Queue<RectTransform>();

		Dictionary<UIBoxSetting, Queue<UIBoxComponent>> uiBoxPool = new Dictionary<UIBoxSetting, Queue<UIBoxComponent>>();
		Dictionary<HUDSetting, Queue<HUDComponent>> hudPool = new Dictionary<HUDSetting, Queue<HUDComponent>>();

		/// <summary>
		/// The pool object is inactive, so every image moved under it stops showing without its own
		/// active flag being changed.
		/// </summary>
		public UnityUIPool( GameObject parent )
		{
			poolObject = UnityUIHelper.CreateLayer( "Pool", parent ).transform;
			poolObject.gameObject.SetActive( false );
		}

		public GameObject GameObject
		{
			get { return poolObject.gameObject; }
		}

		public void AddRawImage( RectTransform label )
		{
			if( label != null )
			{
				label.SetParent( poolObject, false );
				UnityUIHelper.Uncull( label.gameObject );
				rawImagePool.Enqueue( label );
			}
		}

		public RectTransform GetRawImage()
		{
			RectTransform label = null;
			if( rawImagePool.Count > 0 )
			{
				label = rawImagePool.Dequeue();
			}
			return label;
		}

		public void AddImage( RectTransform label )
		{
			if( label != null )
			{
				label.SetParent( poolObject, false );
				UnityUIHelper.Uncull( label.gameObject );
				imagePool.Enqueue( label );
			}
		}

		public RectTransform GetImage()
		{
			RectTransform label = null;
			if( imagePool.Count > 0 )
			{
				label = imagePool.Dequeue();
			}
			return label;
		}

		/// <summary>
		/// Boxes are only queued under their BoxSettings. They are not moved under the pool object.
		/// </summary>
		public void AddUIBox( UIBoxComponent box )
		{
			if( box != null )
			{
				Queue<UIBoxComponent> uiBoxes;
				if( !uiBoxPool.TryGetValue( box.BoxSettings, out uiBoxes ) )
				{
					uiBoxes = new Queue<UIBoxComponent>();
					uiBoxPool.Add( box.BoxSettings, uiBoxes );
				}
				uiBoxes.Enqueue( box );
			}
		}

		public UIBoxComponent GetUIBox( UIBoxSetting settings )
		{
			Queue<UIBoxComponent> uiBoxes;
			if( uiBoxPool.TryGetValue( settings, out uiBoxes ) )
			{
				if( uiBoxes.Count > 0 )
				{
					UIBoxComponent uiBox = uiBoxes.Dequeue();
					// Skips entries that compare equal to null, such as destroyed Unity objects.
					// Example: a queue of [destroyed, live] returns the live one. If every entry
					// is gone, this still returns null.
					while( uiBox == null && uiBoxes.Count > 0 ) { uiBox = uiBoxes.Dequeue(); }
					return uiBox;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Same keying and queueing as the box pool, using HUDSettings as the key.
		/// </summary>
		public void AddHUD( HUDComponent hud )
		{
			if( hud != null )
			{
				Queue<HUDComponent> hudBoxes;

				if( !hudPool.TryGetValue( hud.HUDSettings, out hudBoxes ) )
				{
					hudBoxes = new Queue<HUDComponent>();
					hudPool.Add( hud.HUDSettings, hudBoxes );
				}
				hudBoxes.Enqueue( hud );
			}
		}
		
		public HUDComponent GetHUD( HUDSetting settings )
		{
			Queue<HUDComponent> hudBoxes;
			if( hudPool.TryGetValue( settings, out hudBoxes ) )
			{
				if( hudBoxes.Count > 0 )
				{
					HUDComponent hudBox = hudBoxes.Dequeue();
					while( hudBox == null && hudBoxes.Count > 0 ) { hudBox = hudBoxes.Dequeue(); }
					return hudBox;
				}
			}
			return null;
		}
	}
}
