/*
 * Displays text from a content provider in a UI content component, refreshing it when registered
 * change handlers fire or on a fixed interval of real time. Register passes the provider's data
 * call to the text settings, which fill the handler list and decide whether timed updates are
 * needed. Unregister hands that list back to the shared pool and turns timed updates off.
 * UpdateContent resets the tick after every refresh, so the interval starts again each time.
 */
using System.Collections.Generic;

using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Settings that the <see cref="BaseHUDTextContentComponent{T}"/> component uses.
	/// </summary>
	public class HUDTextContentComponentSettings<T> : BaseData where T : IHUDTextSettings, new()
	{
		[EditorHelp("Content Component", "Select the 'UI Content' component that handles displaying the content.")]
		[EditorInfo(allowSceneObjects = true)]
		public UIContentComponent mainContent;
		
		[EditorSeparator()]
		public T text = new T();
	}
	
	/// <summary>
	/// Base Text content component that can be used to display texts in the HUD.
	/// </summary>
	public abstract class BaseHUDTextContentComponent<T> : HUDContentComponent<HUDTextContentComponentSettings<T>> where T : IHUDTextSettings, new()
	{
		protected List<VariableHandler> unregisterHandlers;
		protected bool isTimeUpdate = false;
		protected float timeTick = 0;

		protected override void Reset()
		{
			base.Reset();
					
			settings.mainContent = GetComponentInChildren<UIContentComponent>();
		}

		protected override void Start()
		{
			// Without a provider or a target content component nothing can be shown, so the
			// component disables itself and skips the base start-up.
			if(contentProvider != null && settings.mainContent != null)
			{
				base.Start();
			}
			else
			{
				enabled = false;
			}
		}
		
		protected override void Update()
		{
			if(isTimeUpdate)
			{
				// Unscaled time keeps the interval running while the time scale is zero. For
				// example, UpdateEvery 1 marks an update about once per real second.
				timeTick += Time.unscaledDeltaTime;
				if(timeTick >= settings.text.UpdateEvery)
				{
					MarkUpdateContent();
				}
			}
			
			base.Update();
		}
		
		public override void UpdateContent()
		{
			if(settings.mainContent != null)
			{
				// Content may come back null, which clears the displayed text instead of casting.
				var content = settings.text.GetContent(contentProvider != null ? contentProvider.DataCall : null);

				settings.mainContent.SetContent(content != null ? (UIText)content : null);
			}
			timeTick = 0;
		}

		public override void Register()
		{
			if(!isRegistered)
			{
				settings.text.Register(contentProvider.DataCall, MarkUpdateContent, ref unregisterHandlers, ref isTimeUpdate);
				
 				base.Register();
			}
		}
		
		public override void Unregister()
		{
			if(isRegistered)
			{
				settings.text.Unregister(contentProvider.DataCall, MarkUpdateContent, ref unregisterHandlers);
				if(unregisterHandlers != null)
				{
					// The list goes back to the shared pool and the field is cleared, so this
					// component no longer holds the pooled list.
					Maki.Pooling.VariableHandlerLists.Add(unregisterHandlers);
					unregisterHandlers = null;
				}
				isTimeUpdate = false;
				
				base.Unregister();
			}
		}
	}
}
