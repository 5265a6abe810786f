/*
 * Abstract base for float-to-float math steps, where each subclass implements Use.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Math
{
    public abstract class BaseMathFunction : BaseTypeData
    {
        public abstract float Use(float value);
    }
}
