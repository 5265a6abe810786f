using System.Collections.Generic;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// Handles notifications of UI boxes in the order they were added.
  /// </summary>
  public class NotificationHandler
  {
    /// <summary>
    /// The UI boxes used for notifications.
    /// </summary>
    private List<UI.IUIBox> notification = new List<UI.IUIBox>();

    /// <summary>
    /// The maximum number of notification branches that get displayed simultaneously.
    /// </summary>
    private int maxDisplayCount = 1;

    /// <summary>
    /// Are the notifications paused from other mechanics (e.g. tutorial) or by a save menu.
    /// </summary>
    private int paused = 0;

    // *************************************************************
    // * Constructor                                               *
    // *************************************************************

    /// <summary>
    /// Initializes a new instance of the <see cref="VeldaRia.Makinom.NotificationHandler"/> class.
    /// </summary>
    public NotificationHandler()
    {
    }

    /// <summary>
    /// Gets the first notification UI box, or null if there is none.
    /// </summary>
    public UI.IUIBox Current
    {
      get
      {
        return notification.Count > 0 ? notification[0] : null;
      }
    }

    /// <summary>
    /// Determines if notifications are currently paused.
    /// </summary>
    public bool Paused
    {
      get
      {
        // Paused is a counter, so nested pause requests need the same number of releases. A global
        // UI pause also counts.
        return paused > 0 || Maki.UI.NotificationsPaused;
      }
      set
      {
        if (value)
        {
          paused++;
        }
        else
        {
          paused--;
          // Extra unpauses are clamped, so an unmatched release cannot make a later pause
          // ineffective.
          if(paused < 0)
          {
            paused = 0;
          }
        }
        UpdatePausedState();
      }
    }
    /// <summary>
    /// Updates the paused state of the notifications.
    /// </summary>
    public void UpdatePausedState()
    {
      // Hide notification UI boxes when paused.
      bool pause = Paused;
      for (int i = 0; i < notification.Count; i++)
      {
        notification[i].IsHidden = pause;
      }
    }

    /// <summary>
    /// Adds the notification.
    /// </summary>
    /// <param name="box">The UI box to use for the notification.</param>
    /// <param name="queueType">The queue type of the notification.</param>
    /// <param name="maxDisplayCount">The maximum display count (queue type queue only).</param>
    public void AddNotification(UI.IUIBox box, NotificationQueueType queueType, int maxDisplayCount)
    {
      if (box == null)
      {
        // A null box removes the first queued notification.
        RemoveNotification(null);
      }
      else
      {
        box.NotificationHandler = this;
        box.IsHidden = Paused;
        // Only the Queue type shows several at once. Any other type resets the limit to 1 for the
        // whole handler.
        this.maxDisplayCount = NotificationQueueType.Queue == queueType ? maxDisplayCount : 1;
        if (notification.Count > 0)
        {
          if (NotificationQueueType.Queue == queueType)
          {
            notification.Add(box);
            // A queued box beyond the display limit stays closed until RemoveNotification opens
            // it.
            if (notification.Count <= this.maxDisplayCount)
            {
              box.Open();
            }
          }
          else
          {
            // Cancel replaced.
            if (NotificationQueueType.Replace == queueType && UIBoxSetting.IsActive(notification[0]))
            {
              // The handler link is cleared before closing, so the closing box does not call back
              // into RemoveNotification while it is being replaced.
              notification[0].NotificationHandler = null;
              notification[0].Close();
            }

            // The first entry is dropped for any non-Queue type. It is only closed when the type
            // is Replace and the box is still active.
            notification.RemoveAt(0);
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
    /// Removes the notification.
    /// </summary>
    /// <param name="box">Box.</param>
    public void RemoveNotification(UI.IUIBox box)
    {
      if (notification.Count > 0 && (box == null || notification.Contains(box)))
      {
        // Get it away.
        if (box == null)
        {
          notification.RemoveAt(0);
        }
        else
        {
          notification.Remove(box);
        }

        // Define new display.
        if (maxDisplayCount > 1)
        {
          for (int i = 0; i < notification.Count; i++)
          {
            // Only boxes inside the display limit that are fully closed are opened. Boxes already
            // showing are left alone.
            if (i < maxDisplayCount && notification[i] != null && UI.UIBoxState.Closed == notification[i].State)
            {
              notification[i].Open();
            }
          }
        }
        else if (notification.Count > 0)
        {
          notification[0].Open();
        }
      }
    }

    /// <summary>
    /// Clears the notification.
    /// </summary>
    public virtual void Clear()
    {
      if (notification.Count > 0)
      {
        for (int i = 0; i < notification.Count; i++)
        {
          // The handler link is cleared before each close, so closing does not change the list
          // during iteration.
          notification[i].NotificationHandler = null;
          notification[i].Close();
        }
      }
      notification.Clear();
    }
  }
}
