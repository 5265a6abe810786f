/*
 * Reads one CSV cell, addressed by a row key and a column key, through `csv`. NeedsCall and the
 * call itself are both passed through to `csv`. Two instances are equal only when their `csv`
 * settings are equal.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("CSV Row Key Column Key", "The value of a CSV file in a defined row (key) and column (key).", listName="CSV/CSV Row Key Column Key")]
    public class StringValue_CSVRowKeyColumnKeyType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        public CSVFileValue_RowKeyColumnKey<T> csv = new CSVFileValue_RowKeyColumnKey<T>();

        public override bool NeedsCall { get { return csv.NeedsCall; } }
        public override bool Equals(object obj)
        {
            StringValue_CSVRowKeyColumnKeyType<T> type = obj as StringValue_CSVRowKeyColumnKeyType<T>;
            if(type != null) { return csv.Equals(type.csv); }
            else { return false; }
        }
        /// <summary>
        /// A null result from `csv` becomes "", so callers never receive null.
        /// </summary>
        public override string GetValue(IDataCall call) { var value = csv.GetValue(call); return (value == null ? "" : value); }
        public override string ToString() { return csv.ToString(); }
    }
}
