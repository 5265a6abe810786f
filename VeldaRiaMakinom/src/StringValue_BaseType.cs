/*
 * Base of every string source: subclasses implement GetValue, and NeedsCall stays true unless
 * overridden.
 */
namespace VeldaRia.Makinom
{
    public abstract class StringValue_BaseType : BaseTypeData
    {
        public abstract string GetValue(IDataCall call);
        public virtual bool NeedsCall { get { return true; } }
    }
    public abstract class StringValue_BaseType<T> : StringValue_BaseType where T : IObjectSelection, new() { }
}
