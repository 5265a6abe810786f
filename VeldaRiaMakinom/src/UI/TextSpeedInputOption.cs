using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A value input option that changes the text typing speed.
    /// </summary>
    [EditorSettingInfo("Text Speed", "Changes the speed of text typing in UI boxes.")]
    public class TextSpeedInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new() {
        #region Text Speed

        //-------------------- Min & Max Value --------------------
        [EditorHelp("Minimum Text Speed", "The minimum text speed that can be set.\nThe text speed defined in UI boxes will be divided by the text speed option.\nIf the text speed is set to 0, text typing will be deactivated.", "")]
        [EditorLabel("Speed Text Codes:\n<value> = current value, <min> = minimum value, <max> = maximum value\n<startvalue> = original value, <change> = change to start value")]
        public int minTextSpeed = 0;
        [EditorHelp("Maximum Text Speed", "The maximum text speed that can be set.\nThe text speed defined in UI boxes will be divided by the text speed option.\nIf the text speed is set to 0, text typing will be deactivated.", "")]
        public int maxTextSpeed = 4;

        #endregion

        /// <summary>
        /// Create a new speed input option.
        /// </summary>
        public TextSpeedInputOption() : base()
        {
        }

        /// <summary>
        /// Get the foldout info (settings box name).
        /// </summary>
        public override string GetFoldoutInfo()
        {
            return "Text Speed";
        }

        /// <summary>
        /// Get a new input content with the current value setting.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        public override UIInputContent GetContent(IDataCall call)
        {
            UIIntInputContent content = CreateContent<UIIntInputContent>();

            // The range comes from the settings; a current speed outside min and max is passed as
            // is and its handling is left to the content.
            content.InitValue(Maki.Game.TextSpeed, minTextSpeed, maxTextSpeed, 1);
            return content;
        }

        /// <summary>
        /// Set a new value in the speed input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input to set the new value in.</param>
        public override void SetNewValue(IDataCall call, UIInputContent input)
        {
            // Any other content type is ignored, leaving the speed unchanged.
            if (input is UIIntInputContent)
            {
                Maki.Game.TextSpeed = ((UIIntInputContent)input).Value;
            }
        }

        /// <summary>
        /// Reset the current value of the input content.
        /// </summary>
        /// <param name="call">The data call with data for replacing text codes within information.</param>
        /// <param name="input">The input that will be reset.</param>
        public override void ResetValue(IDataCall call, UIInputContent input)
        {
            if (input is UIIntInputContent)
            {
                // Restores the speed read when the content was created.
                Maki.Game.TextSpeed = ((UIIntInputContent)input).InitialValue;
            }
        }
    }
}
