/*
 * Holds a string under a key as a machine start variable; IsType accepts only
 * VariableBaseType.String, and SetVariable writes the value to the handler under the key.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    public class MachineStringStartVariable : MachineBaseStartVariable, ICustomVisualization
    {
        #region --- VARIABLES ---

        [EditorHide]
        public string value = "";

        #endregion

        #region --- CONSTRUCTOR ---

        /// <summary>
        /// Keeps the defaults, an empty key and an empty value.
        /// </summary>
        public MachineStringStartVariable()
        {
        }

        public MachineStringStartVariable(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        #endregion

        #region --- FUNCTIONS ---

        public override bool IsType(VariableBaseType type)
        {
            return type == VariableBaseType.String;
        }

        public override void SetVariable(VariableHandler handler)
        {
            handler.Set(key, value);
        }

        #endregion
    }
}
