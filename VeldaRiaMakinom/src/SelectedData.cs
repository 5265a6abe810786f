/*
 * Names a selected-data list by a key evaluated through a data call, plus an origin inherited from
 * SelectedDataOrigin. Each read and change is forwarded to the base-class overloads that take the
 * resolved key string. The key is evaluated anew in each method, so a key that depends on the call
 * can point at different data on each use.
 */
namespace VeldaRia.Makinom
{
  [HighlightSettings(5)]
  public class SelectedData<T> : SelectedDataOrigin<T> where T : IObjectSelection, new()
  {
    [EditorHelp("Data Key", "The key used to store the data.\nYou can store multiple sets of different data by using different keys.", "")]
    public StringValue<T> key = new StringValue<T>();

    public SelectedData()
    {
    }

    public SelectedData(string key, SelectedDataOriginType origin)
    {
      this.key = new StringValue<T>(key);
      this.origin = origin;
    }

    /// <summary>
    /// Two instances match when origin and key agree. For the Object origin the object scope and
    /// source object must also match, for ObjectID the ID must match, and any other origin needs
    /// nothing more.
    /// </summary>
    public override bool Equals(object obj)
    {
      var selectedData = obj as SelectedData<T>;

      return selectedData != null &&
             this.origin == selectedData.origin &&
             this.key.Equals(selectedData.key) &&
             (SelectedDataOriginType.Object == this.origin ? this.objectScope == selectedData.objectScope && this.fromObject.Equals(selectedData.fromObject) : SelectedDataOriginType.ObjectID == this.origin ? this.objectID.Equals(selectedData.objectID) : true);
    }

    /// <summary>
    /// The key is resolved with the same call that is then passed to the base lookup.
    /// </summary>
    public int GetCount(IDataCall call)
    {
      return GetCount(call, this.key.GetValue(call));
    }

    public System.Collections.Generic.List<object> GetSelectedData(IDataCall call)
    {
      return this.GetSelectedData(call, this.key.GetValue(call));
    }

    public object GetSelectedDataSingle(IDataCall call)
    {
      return this.GetSelectedDataSingle(call, this.key.GetValue(call));
    }

    public D GetSelectedDataSingle<D>(IDataCall call, GetSelectedDataSingle<D> getFunction) where D : class
    {
      return this.GetSelectedDataSingle<D>(call, this.key.GetValue(call), getFunction);
    }

    public System.Collections.Generic.List<D> GetSelectedData<D>(IDataCall call, GetSelectedData<D> getFunction)
    {
      return this.GetSelectedData<D>(call, this.key.GetValue(call), getFunction);
    }

    public void GetSelectedData<D>(ref System.Collections.Generic.List<D> list, IDataCall call, GetSelectedData<D> getFunction)
    {
      this.GetSelectedData<D>(ref list, call, this.key.GetValue(call), getFunction);
    }

    public void Change(IDataCall call, object data, ListChangeType changeType)
    {
      this.Change(call, this.key.GetValue(call), data, changeType);
    }

    /// <summary>
    /// Formats as the key followed by the source object, the object ID or the origin name in
    /// parentheses, depending on origin.
    /// </summary>
    public override string ToString()
    {
      if (SelectedDataOriginType.Object == this.origin)
      {
        return this.key.ToString() + "(" + this.fromObject.ToString() + ")";
      }
      else if (SelectedDataOriginType.ObjectID == this.origin)
      {
        return this.key.ToString() + "(" + this.objectID.ToString() + ")";
      }
      else
      {
        return this.key.ToString() + "(" + this.origin.ToString() + ")";
      }
    }
  }
}
