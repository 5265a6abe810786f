/*
 * Exposes the game's text speed as an integer UI input bounded by minTextSpeed and maxTextSpeed.
 * GetContent starts from Maki.Game.TextSpeed, SetNewValue writes the edited value back and
 * ResetValue writes back the content's InitialValue. Both setters ignore input that isn't a
 * UIIntInputContent.
 */
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    [EditorSettingInfo("Text Speed", "Changes the speed of text typing in UI boxes.")]
    public class TextSpeedInputOption : BaseInputOption
    {
        [EditorHelp("Minimum Text Speed", "The minimum text speed that can be set.\nThe text speed defined in UI boxes will be divided by the text speed option.\nIf the text speed is set to 0, text typing will be deactivated.", "")]
        public int minTextSpeed = 0;
        [EditorHelp("Maximum Text Speed", "The maximum text speed that can be set.\nThe text speed defined in UI boxes will be divided by the text speed option.\nIf the text speed is set to 0, text typing will be deactivated.", "")]
        public int maxTextSpeed = 4;

        public override UIInputContent GetContent(Schematic schematic, int index, VariableHandler textHandler)
        {
            UIIntInputContent content = CreateContent<UIIntInputContent>(schematic, index, textHandler);
            // Both bounds go straight into InitValue with a step of 1, so the default range of 0
            // to 4 gives five settings.
            content.InitValue(Maki.Game.TextSpeed, minTextSpeed, maxTextSpeed, 1);
            return content;
        }

        public override void SetNewValue(Schematic schematic, UIInputContent input)
        {
            if (input is UIIntInputContent content)
            {
                // Stored unscaled, so the integer shown in the UI is the same number held in
                // Maki.Game.TextSpeed.
                Maki.Game.TextSpeed = content.Value;
            }
        }

        public override void ResetValue(Schematic schematic, UIInputContent input)
        {
            if (input is UIIntInputContent content)
            {
                Maki.Game.TextSpeed = content.InitialValue;
            }
        }
    }
}
