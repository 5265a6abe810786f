using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// UI input filter.
    /// </summary>
    public class UIInputFilter : BaseData
    {
        #region Variables
        /// <summary>
        /// The filter type.
        /// </summary>
        [EditorHelp("Filter Type", "Select how the inputs will be filtered:", "")]
        [EditorInfo(settingBaseType = typeof(BaseUIInputFilterType), settingAutoSetup = "settings")]
        public string type = typeof(NoneUIInputFilterType).ToString();
        /// <summary>
        /// The settings.
        /// </summary>
        [EditorSeparator]
        public BaseUIInputFilterType settings = new NoneUIInputFilterType();
        #endregion
        
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UI.UIInputFilter"/> class.
        /// </summary>
        public UIInputFilter()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UI.UIInputFilter"/> class.
        /// </summary>
        public UIInputFilter(BaseUIInputFilterType type)
        {
            // The type name is derived from the given instance to keep both fields in agreement.
            settings = type;
            this.type = settings.GetType().ToString();
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Called when the settings editor for a field with this base data type is opened.
        /// </summary>
        /// <param name="fieldName">Field name.</param>
        public override void EditorAutoSetup(string fieldName)
        {
            // Only the settings field is rebuilt when the selected type changes.
            if("settings" == fieldName)
            {
                // No rebuild happens while the instance already matches the selected type name.
                if(!settings.IsType(type))
                {
                    // The old data is kept so fields shared by both filter types carry over.
                    DataObject previousData = settings.GetData();
                    // The created object must derive from BaseUIInputFilterType; anything else
                    // counts as a failure.
                    object obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseUIInputFilterType));
                    if(obj is BaseUIInputFilterType)
                    {
                        settings = (BaseUIInputFilterType)obj;
                        settings.SetData(previousData);
                    }
                    else
                    {
                        // When the type cannot be created, the filter falls back to the none
                        // filter and resets its type name.
                        settings = new NoneUIInputFilterType();
                        settings.SetData(previousData);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }
        #endregion
    }
}
