namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A drag in progress: the dragged content, where it comes from (the drag origin, the UI box
	/// and the input's index) and the notification shown while dragging.
	/// </summary>
	public class DragInfo
	{
		protected object content;

		protected IDragOrigin origin;

		protected IUIBox uiOrigin;

		protected int index = -1;

		protected bool isActive = true;

		protected DragNotificationSettings notification;

		/// <summary>
		/// Creates the information of a drag.
		/// </summary>
		/// <param name="content">The dragged content.</param>
		/// <param name="origin">The drag origin that handles drops on objects and the world, or null.</param>
		/// <param name="uiOrigin">The UI box the drag started in, or null.</param>
		/// <param name="index">The index of the dragged input in the UI box, -1 for none.</param>
		/// <param name="isActive">True if the dragged content is active.</param>
		/// <param name="notification">The notification shown while dragging, or null for none.</param>
		public DragInfo(object content, IDragOrigin origin, IUIBox uiOrigin, int index, bool isActive, DragNotificationSettings notification)
		{
			this.content = content;
			this.origin = origin;
			this.uiOrigin = uiOrigin;
			this.index = index;
			this.isActive = isActive;
			this.notification = notification;
		}

		/// <summary>
		/// The dragged content.
		/// </summary>
		public virtual object Content
		{
			get { return content; }
		}

		/// <summary>
		/// The drag origin that handles drops on objects and the world, or null.
		/// </summary>
		public virtual IDragOrigin Origin
		{
			get { return origin; }
		}

		/// <summary>
		/// The UI box the drag started in, or null.
		/// </summary>
		public virtual IUIBox UIOrigin
		{
			get { return uiOrigin; }
		}

		/// <summary>
		/// The index of the dragged input in the UI box, -1 for none.
		/// </summary>
		public virtual int Index
		{
			get { return index; }
		}

		/// <summary>
		/// True if the dragged content is active.
		/// </summary>
		public virtual bool IsActive
		{
			get { return isActive; }
		}

		/// <summary>
		/// The notification shown while dragging, or null for none.
		/// </summary>
		public virtual DragNotificationSettings Notification
		{
			get { return notification; }
		}
	}
}
