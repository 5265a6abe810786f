/*
 * Defines the four Use overloads every operator must supply: int and float, each as a returning
 * call and as an in-place ref update.
 */
using System;

namespace VeldaRia.Makinom
{
    [Serializable]
    public abstract class BaseFloatOperator : BaseTypeData
    {
        public abstract int Use(int currentValue, int value);

        public abstract float Use(float currentValue, float value);

        public abstract void Use(ref int currentValue, int value);

        public abstract void Use(ref float currentValue, float value);
    }
}
