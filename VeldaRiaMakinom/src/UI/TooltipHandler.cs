namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Finds the tooltip content under the cursor and tells the listeners (e.g. tooltip HUDs) when
	/// it changes. The content of a UI element that sets its own tooltip (UI cursor content) comes
	/// first, then the tooltip of the UI under the cursor, then the content of the object under the
	/// cursor in the scene.
	/// </summary>
	public class TooltipHandler
	{
		/// <summary>
		/// The current tooltip content, null for none.
		/// </summary>
		protected IContent tooltipContent;

		protected Notify tooltipChangedHandler;

		public TooltipHandler()
		{

		}

		/// <summary>
		/// Called when the tooltip content changed.
		/// </summary>
		public event Notify TooltipChanged
		{
			add { tooltipChangedHandler += value; }
			remove { tooltipChangedHandler -= value; }
		}

		/// <summary>
		/// The current tooltip content, null for none.
		/// </summary>
		public virtual IContent TooltipContent
		{
			get { return tooltipContent; }
		}

		/// <summary>
		/// Drops the tooltip content when it is a game object's component that was destroyed.
		/// </summary>
		public virtual void Tick()
		{
			if(tooltipContent is UnityEngine.Object &&
				(UnityEngine.Object)tooltipContent == null)
			{
				SetContent(null);
			}
		}

		/// <summary>
		/// Finds the current tooltip content.
		/// </summary>
		public virtual void Find()
		{
			IContent content = Maki.UI.UICursorContent;
			if(content == null)
			{
				IUIBase cursorOver = Maki.UI.CursorOverBox;
				if(cursorOver != null)
				{
					content = cursorOver.CursorOverTooltip;
				}
				else if(!Maki.UI.IsCursorOver)
				{
					content = Maki.UI.CursorContent;
				}
			}
			SetContent(content);
		}

		/// <summary>
		/// Sets the tooltip content; a change is told to the listeners.
		/// </summary>
		/// <param name="content">The content, null for none.</param>
		protected virtual void SetContent(IContent content)
		{
			if(tooltipContent != content)
			{
				tooltipContent = content;
				if(tooltipChangedHandler != null)
				{
					tooltipChangedHandler();
				}
			}
		}
	}
}
