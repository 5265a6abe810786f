/*
 * Produces a freshly generated GUID string on each read and has no settings.
 */
using System;

namespace VeldaRia.Makinom
{
    [EditorSettingInfo("GUID", "Creates a new, unique GUID.", listName="Value/GUID")]
    public class StringValue_GUIDType<T> : StringValue_BaseType<T> where T : IObjectSelection, new() 
    {
        public override bool NeedsCall { get { return false; } }
        /// <summary>
        /// With no fields, any two instances of this type are equal.
        /// </summary>
        public override bool Equals(object obj) { return (obj is StringValue_GUIDType<T>); }
        /// <summary>
        /// Each call creates a new GUID, so two reads of the same setting never match.
        /// </summary>
        public override string GetValue(IDataCall call) { return Guid.NewGuid().ToString(); }
        public override string ToString() { return "GUID"; }
    }
}
