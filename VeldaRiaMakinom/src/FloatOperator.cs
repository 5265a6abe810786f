/*
 * Wraps one operator choice as a serializable setting. The type string names the selected class,
 * and settings holds the matching instance that every Use call forwards to. EditorAutoSetup keeps
 * the two in step after the type string changes. OldDataUpgrade maps a stored integer id onto one
 * of eight operator classes.
 */
using System;

namespace VeldaRia.Makinom
{
    [Serializable]
    public class FloatOperator : BaseData
    {
        [EditorHelp("Operator", "Select the operator that will be used:", "")]
        [EditorInfo(settingBaseType = typeof(BaseFloatOperator), settingAutoSetup = "settings")]
        public string type = typeof(AddFloatOperator).ToString();
        public BaseFloatOperator settings = new AddFloatOperator();

        /// <summary>
        /// One shared static instance, so any change to its settings affects every caller that uses
        /// FloatOperator.Set.
        /// </summary>
        public static FloatOperator Set = new FloatOperator(new SetFloatOperator());

        public FloatOperator()
        {
        }

        public FloatOperator(BaseFloatOperator type)
        {
            settings = type as BaseFloatOperator;
            // The argument must not be null, since GetType is called on it.
            this.type = settings.GetType().ToString();
        }

        public override void EditorAutoSetup(string fieldName)
        {
            if ("settings" == fieldName)
            {
                // Runs only when the type string names a class other than the current settings.
                // The old settings data is copied into the new instance so that matching fields
                // carry over.
                if (!settings.IsType(type))
                {
                    DataObject backup = settings.GetData();
                    object item = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseFloatOperator));
                    if (item is BaseFloatOperator)
                    {
                        settings = item as BaseFloatOperator;
                        settings.SetData(backup);
                    }
                    else
                    {
                        // If reflection cannot build the named class, Add is used and the type
                        // string is reset to match it.
                        settings = new AddFloatOperator();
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

        public virtual int Use(int currentValue, int value)
        {
            return settings.Use(currentValue, value);
        }

        public virtual float Use(float currentValue, float value)
        {
            return settings.Use(currentValue, value);
        }

        public virtual void Use(ref int currentValue, int value)
        {
            settings.Use(ref currentValue, value);
        }

        public virtual void Use(ref float currentValue, float value)
        {
            settings.Use(ref currentValue, value);
        }

        public void OldDataUpgrade(DataObject data, string dataKey)
        {
            // Upgrades only data that holds an int under dataKey. Ids 0 to 7 map to Add, Sub,
            // Multiply, Divide, Modulo, PowerOf, Log and Set.
            if (data.Contains<int>(dataKey))
            {
                int typeId = 0;
                data.Get(dataKey, ref typeId);
                if (typeId == 0)
                    settings = new AddFloatOperator();
                else if (typeId == 1)
                    settings = new SubFloatOperator();
                else if (typeId == 2)
                    settings = new MultiplyFloatOperator();
                else if (typeId == 3)
                    settings = new DivideFloatOperator();
                else if (typeId == 4)
                    settings = new ModuloFloatOperator();
                else if (typeId == 5)
                    settings = new PowerOfFloatOperator();
                else if (typeId == 6)
                    settings = new LogFloatOperator();
                else if (typeId == 7)
                    settings = new SetFloatOperator();
                // Any other id keeps the current settings, and the type string is still synced to
                // it.
                type = settings.GetType().ToString();
            }
        }
    }
}
