/*
 * Abstract base for checks that decide whether a dragged drop is accepted.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public abstract class BaseDropCondition : BaseTypeData
    {
        public abstract bool Check(IDataCall call, UI.DragInfo drag);
    }
}
