/*
 * Reads one CSV cell, addressed by a row index and a column index, through `csv`. This source
 * never uses the call, so NeedsCall is false. Two instances are equal only when their `csv`
 * settings are equal.
 */
namespace VeldaRia.Makinom
{
    [EditorSettingInfo("CSV Row Index Column Index", "The value of a CSV file in a defined row (index) and column (index).", listName="CSV/CSV Row Index Column Index")]
    public class StringValue_CSVRowIndexColumnIndexType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        public CSVFileValue_RowIndexColumnIndex csv = new CSVFileValue_RowIndexColumnIndex();

        public override bool NeedsCall { get { return false; } }
        public override bool Equals(object obj)
        {
            StringValue_CSVRowIndexColumnIndexType<T> type = obj as StringValue_CSVRowIndexColumnIndexType<T>;
            if(type != null) { return csv.Equals(type.csv); }
            else { return false; }
        }
        /// <summary>
        /// A missing cell, which comes back as null, becomes "", so callers never receive null.
        /// </summary>
        public override string GetValue(IDataCall call) { var value = csv.GetValue(); return (value == null ? "" : value); }
        public override string ToString() { return csv.ToString(); }
    }
}
