/*
 * Holds an int under a key as a machine start variable; IsType accepts only VariableBaseType.Int,
 * and SetVariable hands key and value to the handler's Set.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    public class MachineIntStartVariable : MachineBaseStartVariable, ICustomVisualization
    {
        #region --- VARIABLES ---

        [EditorHide]
        public int value = 0;

        #endregion

        #region --- CONSTRUCTOR ---

        /// <summary>
        /// Keeps the defaults of an empty key and a value of 0.
        /// </summary>
        public MachineIntStartVariable()
        {
        }

        public MachineIntStartVariable(string key, int value)
        {
            this.key = key;
            this.value = value;
        }

        #endregion

        #region --- FUNCTIONS ---

        public override bool IsType(VariableBaseType type)
        {
            return VariableBaseType.Int == type;
        }

        public override void SetVariable(VariableHandler handler)
        {
            handler.Set(key, value);
        }

        #endregion
    }
}
