/*
 * Holds a bool under a key as a machine start variable; IsType is true only for
 * VariableBaseType.Bool, and SetVariable writes the value into the given handler under that key.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    public class MachineBoolStartVariable : MachineBaseStartVariable, ICustomVisualization
    {
        #region --- VARIABLES ---

        [EditorHide]
        public bool value = false;

        #endregion

        #region --- CONSTRUCTOR ---

        /// <summary>
        /// Leaves key empty and value false, as their initializers set.
        /// </summary>
        public MachineBoolStartVariable()
        {
        }

        public MachineBoolStartVariable(string key, bool value)
        {
            this.key = key;
            this.value = value;
        }

        #endregion

        #region --- FUNCTIONS ---

        public override bool IsType(VariableBaseType type)
        {
            return VariableBaseType.Bool == type;
        }

        public override void SetVariable(VariableHandler handler)
        {
            handler.Set(key, value);
        }

        #endregion
    }
}
