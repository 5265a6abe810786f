/*
 * Abstract base for conditions that judge a DataCall as true or false.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public abstract class BaseComponentCondition : BaseTypeData
    {
        public abstract bool Check(DataCall call);
    }
}
