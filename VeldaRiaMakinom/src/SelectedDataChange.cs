/*
 * Applies one configured list change to the selected data of every handler found for a call, using
 * a SelectedData for the key and origin.
 */
namespace VeldaRia.Makinom
{
  public class SelectedDataChange<T> : BaseData where T : IObjectSelection, new()
  {
    public SelectedData<T> selectedData = new SelectedData<T>();

    [EditorHelp("Change Type", "Select how the local/global data will be changed:\n- Add: The data will be added to the data key.\n- Remove: The data will be removed from the data key.\n- Set: All current data of the data key will be removed before adding the new data.\n- Clear: All current data of the data key will be removed.", "")]
    public ListChangeType changeType = ListChangeType.Set;

    public SelectedDataChange()
    {
    }

    public SelectedDataChange(string key, SelectedDataOriginType origin)
    {
      this.selectedData = new SelectedData<T>(key, origin);
    }

    public bool IsClear { get { return ListChangeType.Clear == this.changeType; } }

    /// <summary>
    /// Handlers are fetched for each call, null entries are skipped, and the list is returned to
    /// the pool afterwards, so it must not be kept. Pass first as true only for the first item of a
    /// batch.
    /// </summary>
    public void Change(object data, IDataCall call, bool first)
    {
      var handlers = this.selectedData.GetHandlers(call);

      for (int i = 0; i < handlers.Count; i++)
      {
        if (handlers[i] != null)
        {
          this.Change(handlers[i], data, call, first);
        }
      }

      Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
    }

    /// <summary>
    /// Set replaces the stored data only for the first item; later items in the same batch are
    /// added, so Set with A first and then B leaves both. Clear and the other types pass through
    /// unchanged.
    /// </summary>
    private void Change(SelectedDataHandler dataHandler, object data, IDataCall call, bool first)
    {
      if (ListChangeType.Clear == this.changeType)
      {
        dataHandler.Change(this.selectedData.key.GetValue(call), data, this.changeType);
      }
      else if (ListChangeType.Set == this.changeType && first == false)
      {
        dataHandler.Change(this.selectedData.key.GetValue(call), data, ListChangeType.Add);
      }
      else
      {
        dataHandler.Change(this.selectedData.key.GetValue(call), data, this.changeType);
      }
    }

    public override string ToString()
    {
      return this.selectedData.ToString() + " " + this.changeType.ToString();
    }
  }
}
