/*
 * Base of every Vector3 source: subclasses implement GetValue, and NeedsCall stays true unless
 * overridden.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public abstract class Vector3Value_BaseType : BaseTypeData
    {
        public abstract Vector3 GetValue(IDataCall call);
        public virtual bool NeedsCall { get { return true; } }
    }
    public abstract class Vector3Value_BaseType<T> : Vector3Value_BaseType where T : IObjectSelection, new() { }
}
