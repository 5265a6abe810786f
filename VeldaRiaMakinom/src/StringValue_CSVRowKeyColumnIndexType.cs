/*
 * Reads one CSV cell, addressed by a row key and a column index, through `csv`. NeedsCall and the
 * call itself are both passed through to `csv`. Two instances are equal only when their `csv`
 * settings are equal.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("CSV Row Key Column Index", "The value of a CSV file in a defined row (key) and column (index).", listName="CSV/CSV Row Key Column Index")]
    public class StringValue_CSVRowKeyColumnIndexType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        public CSVFileValue_RowKeyColumnIndex<T> csv = new CSVFileValue_RowKeyColumnIndex<T>();

        public override bool NeedsCall { get { return csv.NeedsCall; } }
        public override bool Equals(object obj)
        {
            StringValue_CSVRowKeyColumnIndexType<T> type = obj as StringValue_CSVRowKeyColumnIndexType<T>;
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
