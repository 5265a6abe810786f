using System;
using System.Collections.Generic;


namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Notification handler used in Makinom.UIHandler to control the notification of a machine.
	/// </summary>
	public class NotificationHandler
	{
		/// <summary>
		/// The notification list. The box in the first place is the currently visible notification.
		/// </summary>
		private List<IUIBox> notification = new List<IUIBox>();

		/// <summary>
		/// Counts how often the notifications are paused.
		/// </summary>
		private int paused = 0;




		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.Makinom.UI.NotificationHandler"/> class.
		/// </summary>
		public NotificationHandler()
		{
		}




		/// <summary>
		/// Gets or sets a value indicating whether the notifications are paused.
		/// </summary>
		/// <value><c>true</c> if paused; otherwise, <c>false</c>.</value>
		public bool Paused
		{
			get
			{
				// The global notification pause applies on top of this handler's own pause count.
				return paused > 0 || Maki.UI.NotificationsPaused;
			}

			// Pauses nest. Each true needs one false to undo it, and extra falses never drive the
			// count below zero.
			set
			{
				if(value)
				{
					paused++;
				}
				else
				{
					paused --;

					if(paused < 0)
					{
						paused = 0;
					}
				}

				UpdatePausedState();
			}
		}

		/// <summary>
		/// Updates the paused state of all notifications in the list.
		/// </summary>
		public void UpdatePausedState()
		{
			bool pause = Paused;

			// Notifications are hidden rather than closed while paused, so the queue and its order
			// survive.
			for(int i = 0; i < notification.Count; i++)
			{
				notification[i].IsHidden = pause;
			}
		}
		
		/// <summary>
		/// Adds a notification to the list and opens it.
		/// </summary>
		/// <param name="box">Notification.</param>
		/// <param name="doQueue">Whether to queue the notification.</param>
		public void AddNotification(IUIBox box, bool doQueue)
		{
			if(box == null)
			{
				// A null box advances the queue by removing the current notification.
				RemoveNotification(null);
			}
			else
			{
				box.NotificationHandler = this;
				box.IsHidden = Paused;
				
				if(notification.Count > 0)
				{
					// Queued boxes are only opened once they reach the front in
					// RemoveNotification.
					if(doQueue)
					{
						notification.Add(box);
					}
					else
					{
						// Without queuing, the current notification is closed and every waiting
						// one is discarded.
						if(UIBoxSetting.IsActive(notification[0]))
						{
							notification[0].Close();
						}

						notification.Clear();
						notification.Add(box);
						box.Open();
					}
				}
				else
				{
					notification.Add(box);
					box.Open();
				}
			}
		}

		/// <summary>
		/// Removes the specified notification from the list and opens the next notification.
		/// </summary>
		/// <param name="box">Notification, <c>null</c> to remove the current one.</param>
		public void RemoveNotification(IUIBox box)
		{
			// Boxes that are not in the list are ignored, so a second removal of the same box is
			// harmless.
			if(notification.Count > 0 && (box == null || notification.Contains(box)))
			{
				if(box == null)
				{
					notification.RemoveAt(0);
				}
				else
				{
					notification.Remove(box);
				}

				if(notification.Count > 0)
				{
					// Index 0 is always the visible notification, so whatever moves to the front
					// is opened. Removing a waiting box reopens the current one as well.
					notification[0].Open();
				}
			}
		}
	}
}
