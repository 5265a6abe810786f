/*
 * Holds a float under a key as a machine start variable; IsType accepts only
 * VariableBaseType.Float, and SetVariable stores the value in the given handler under the key.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    public class MachineFloatStartVariable : MachineBaseStartVariable, ICustomVisualization
    {
        #region --- VARIABLES ---

        [EditorHide]
        public float value = 0f;

        #endregion
        #region --- CONSTRUCTOR ---

        /// <summary>
        /// Keeps the defaults of an empty key and a value of 0.
        /// </summary>
        public MachineFloatStartVariable()
        {
        }

        public MachineFloatStartVariable(string key, float value)
        {
            this.key = key;
            this.value = value;
        }

        #endregion

        #region --- FUNCTIONS ---

        public override bool IsType(VariableBaseType type)
        {
            return VariableBaseType.Float == type;
        }

        public override void SetVariable(VariableHandler handler)
        {
            handler.Set(key, value);
        }

        #endregion
    }
}
