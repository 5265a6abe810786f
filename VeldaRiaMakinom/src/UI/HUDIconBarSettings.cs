namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// An icon bar that displays a value through different amounts of icons.
    /// </summary>
    public class HUDIconBarSettings : BaseData
    {
        /// <summary>
        /// The value of one icon.
        /// </summary>
        [EditorHelp("Icon Value", "The value one icon will represent - minimum value is 1.", "")]
        public FloatValue<GameObjectSelection> iconValue = new FloatValue<GameObjectSelection>(1.0f);
        /// <summary>
        /// True to display icons relative to 0, false to display icons from minimum value to maximum value.
        /// </summary>
        [EditorHelp("From Zero", "Display the icons from a value of 0 to maximum.\nIf disabled, icons are displayed from minimum to maximum value.\nE.g. 1 icon is 1 value, the current value 4 would display 4 icons from zero, but 3 from a minimum value of 1.", "")]
        public bool fromZero = false;
        /// <summary>
        /// True if the icon value is in percent instead of absolute value.
        /// </summary>
        [EditorHelp("In Percent", "The icon value is defined in percent of the maximum value (i.e. full bar).\nIf disabled, the icon value is defined as is (i.e. each icon represents the defined value).", "")]
        public bool inPercent = false;
    }
}
