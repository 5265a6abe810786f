using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A button that will change if the save confirmation question will be shown
    /// at saving or not.
    /// </summary>
    [EditorSettingInfo("Save Confirmation", "Show the save question dialogue to confirm saving.\nOnly used if using the save question dialogue is enabled.")]
	public class SaveConfirmationInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new()
    {
        /// <summary>
        /// Create a new save confirmation input option.
        /// </summary>
        public SaveConfirmationInputOption() : base()
        {
        }

        /// <summary>
        /// Get the foldout info (settings box name).
        /// </summary>
        public override string GetFoldoutInfo()
        {
            return "Save Confirmation";
        }

        /// <summary>
        /// Get a new input content with the current value setting.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        public override UIInputContent GetContent(IDataCall call)
        {
            UIBoolInputContent content = CreateContent<UIBoolInputContent>();
            // Reads the current game setting, so the initial value captured here is what
            // ResetValue restores.
            content.InitValue(Maki.Game.SaveConfirmation);
            return content;
        }

        /// <summary>
        /// Set a new value in the save confirmation input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input to set the new value in.</param>
        public override void SetNewValue(IDataCall call, UIInputContent input)
        {
            // Any other content type is ignored, leaving the setting unchanged.
            if (input is UIBoolInputContent)
            {
                Maki.Game.SaveConfirmation = ((UIBoolInputContent)input).Value;
            }
        }
        
        /// <summary>
        /// Reset the current value of the input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input that will be reset.</param>
        public override void ResetValue(IDataCall call, UIInputContent input)
        {
            if (input is UIBoolInputContent)
            {
                // Restores the value read when the content was created, discarding changes made
                // while the menu was open.
                Maki.Game.SaveConfirmation = ((UIBoolInputContent)input).InitialValue;
            }
        }
    }
}
