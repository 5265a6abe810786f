/*
 * Holds one selectable single-value math function. The type string names the chosen class, and
 * settings holds the instance that Use forwards to. EditorAutoSetup rebuilds settings whenever the
 * type string stops matching it. OldDataUpgrade converts a stored integer id from older data into
 * one of the function classes. NoneMathFunction is the default for both fields and the fallback
 * when a type cannot be created.
 */
using VeldaRia.Makinom.Math;
using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
    [Serializable]
    public class MathFunction : BaseData
    {
        [EditorHelp("Math Function", "Select which math function will be used on the value:", "")]
        [EditorInfo(settingBaseType = typeof(BaseMathFunction), settingAutoSetup = "settings")]
        public string type = typeof(NoneMathFunction).ToString();

        [EditorIndent]
        public BaseMathFunction settings = new NoneMathFunction();

        public MathFunction()
        {
        }

        /// <summary>
        /// The argument must not be null, since its class name is read through GetType.
        /// </summary>
        public MathFunction(BaseMathFunction type)
        {
            settings = type as BaseMathFunction;
            this.type = settings.GetType().ToString();
        }

        public override void EditorAutoSetup(string fieldName)
        {
            if ("settings" == fieldName)
            {
                // Runs only when the current settings instance is not of the named type. Its data
                // is backed up first and then applied to the new instance, so shared fields keep
                // their values.
                if (!settings.IsType(type))
                {
                    DataObject backup = settings.GetData();
                    object item = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseMathFunction));
                    if (item is BaseMathFunction)
                    {
                        settings = item as BaseMathFunction;
                        settings.SetData(backup);
                    }
                    else
                    {
                        // When reflection cannot create the named class, None is used and the type
                        // string is reset so the pair stays consistent.
                        settings = new NoneMathFunction();
                        settings.SetData(backup);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }

        public override string ToString()
        {
            return settings.ToString();
        }

        /// <summary>
        /// True when settings is a NoneMathFunction, including any subclass of it.
        /// </summary>
        public virtual bool IsNone
        {
            get { return settings is NoneMathFunction; }
        }

        /// <summary>
        /// Passes the value straight to the selected function and returns that function's result.
        /// </summary>
        public virtual float Use(float value)
        {
            return settings.Use(value);
        }

        public void OldDataUpgrade(DataObject data, string dataKey)
        {
            // Converts only data that holds an int under dataKey. Ids 0 to 21 map to single
            // functions, from None through Tan.
            if (data.Contains<int>(dataKey))
            {
                int typeId = 0;
                data.Get(dataKey, ref typeId);
                // Ids 24 to 26 select the direction functions. Ids 22 to 30 otherwise reuse the
                // add-to and subtract-from classes with an argument: 22 and 23 use 1, 27 and 28
                // use 90, and 29 and 30 use 180.
                if (typeId == 0)
                    settings = new NoneMathFunction();
                else if (typeId == 1)
                    settings = new AbsoluteMathFunction();
                else if (typeId == 2)
                    settings = new AcosMathFunction();
                else if (typeId == 3)
                    settings = new AsinMathFunction();
                else if (typeId == 4)
                    settings = new AtanMathFunction();
                else if (typeId == 5)
                    settings = new CeilMathFunction();
                else if (typeId == 6)
                    settings = new Clamp01MathFunction();
                else if (typeId == 7)
                    settings = new ClosestPowerOf2MathFunction();
                else if (typeId == 8)
                    settings = new CosMathFunction();
                else if (typeId == 9)
                    settings = new ExpMathFunction();
                else if (typeId == 10)
                    settings = new FloorMathFunction();
                else if (typeId == 11)
                    settings = new GammaToLinearSpaceMathFunction();
                else if (typeId == 12)
                    settings = new LinearToGammaSpaceMathFunction();
                else if (typeId == 13)
                    settings = new Log10MathFunction();
                else if (typeId == 14)
                    settings = new NegateMathFunction();
                else if (typeId == 15)
                    settings = new NextPowerOf2MathFunction();
                else if (typeId == 16)
                    settings = new RoundMathFunction();
                else if (typeId == 17)
                    settings = new SignMathFunction();
                else if (typeId == 18)
                    settings = new SinMathFunction();
                else if (typeId == 19)
                    settings = new SquareRootMathFunction();
                else if (typeId == 20)
                    settings = new SumMathFunction();
                else if (typeId == 21)
                    settings = new TanMathFunction();
                else if (typeId == 22)
                    settings = new SubtractFromValueMathFunction(1f);
                else if (typeId == 23)
                    settings = new AddToValueMathFunction(1f);
                else if (typeId == 24)
                    settings = new Direction360MathFunction();
                else if (typeId == 25)
                    settings = new Direction4MathFunction();
                else if (typeId == 26)
                    settings = new Direction8MathFunction();
                else if (typeId == 27)
                    settings = new SubtractFromValueMathFunction(90f);
                else if (typeId == 28)
                    settings = new AddToValueMathFunction(90f);
                else if (typeId == 29)
                    settings = new SubtractFromValueMathFunction(180f);
                else if (typeId == 30)
                    settings = new AddToValueMathFunction(180f);
                // An id below 0 or above 30 leaves settings as it was, but the type string is
                // still set from it, so the pair stays matched.
                type = settings.GetType().ToString();
            }
        }
    }
}
