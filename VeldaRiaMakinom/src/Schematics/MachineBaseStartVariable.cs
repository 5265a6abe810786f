/*
 * Base for named start variables: by default IsType matches no type and SetVariable does nothing,
 * so each typed subclass overrides both; enabled and key are hidden in the editor.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    public abstract class MachineBaseStartVariable : BaseTypeData
    {
        #region --- VARIABLES ---

        [EditorHide]
        public bool enabled = true;

        [EditorHide]
        public string key = "";

        #endregion

        #region --- FUNCTIONS ---

        public virtual bool IsType(VariableBaseType type)
        {
            return false;
        }

        public virtual void SetVariable(VariableHandler handler)
        {
        }

        #endregion
    }
}
