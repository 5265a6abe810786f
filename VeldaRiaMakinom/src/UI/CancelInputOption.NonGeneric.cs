using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Defines a cancel/close button to reset and close a UI, etc.
    /// </summary>
    [EditorSettingInfo("Cancel", "A button to cancel the changes.")]
    public class CancelInputOption : BaseInputOption
    {
        /// <summary>
        /// Whether this input is the cancel button.
        /// </summary>
        public override bool IsCancel
        {
            get
            {
                // Always true, so UIs can recognise this option as the cancel button.
                return true;
            }
        }

        public override UIInputContent GetContent(Schematic schematic, int index, VariableHandler textHandler)
        {
            // Shown as a plain button; there is no value to edit.
            return this.CreateContent<UIButtonInputContent>(schematic, index, textHandler);
        }

        /// <summary>
        /// The button holds no value, so there is nothing to store or restore.
        /// </summary>
        public override void SetNewValue(Schematic schematic, UIInputContent input) { }

        public override void ResetValue(Schematic schematic, UIInputContent input) { }
    }
}
