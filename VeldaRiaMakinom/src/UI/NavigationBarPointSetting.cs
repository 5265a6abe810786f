using System;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The type of navigation bar point types.
    /// </summary>
    public class NavigationBarPointSetting : BaseData
    {
        /// <summary>
        /// The type of this navigation bar point.
        /// </summary>
        [EditorHelp("Point Type", "Select the type of this navigatin point:", ""),
         EditorInfo(settingBaseType = typeof(BaseNavigationBarPoint), settingAutoSetup = "settings")]
        public string type = typeof(NorthNavigationBarPoint).ToString();
        /// <summary>
        /// The navigation bar point of the defined type.
        /// </summary>
        public BaseNavigationBarPoint settings = new NorthNavigationBarPoint();

        /// <summary>
        /// Creates a point setting for a navigation bar point.
        /// </summary>
        public NavigationBarPointSetting()
        {
            /// parameterless
        }

        /// <summary>
        /// Creates a point setting for a navigation bar point.
        /// </summary>
        /// <param name="settings">The navigation bar point of the defined type.</param>
        public NavigationBarPointSetting(BaseNavigationBarPoint settings)
        {
            this.settings = settings;
            // Keeps type in step with the given settings so EditorAutoSetup sees them as matching.
            this.type = this.settings.GetType().ToString();
        }

        /// <summary>
        /// Auto setup for 'settings' to set suitable type.
        /// </summary>
        /// <param name="fieldName">The field name to auto setup.</param>
        public override void EditorAutoSetup(string fieldName)
        {
            if("settings" == fieldName)
            {
                // Runs only when the selected type name differs from the current settings' type.
                if(settings.IsType(type) == false)
                {
                    // The old settings' data is saved and copied into the new instance so shared
                    // fields such as offset and content carry over.
                    DataObject data = settings.GetData();
                    object newSetting = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseNavigationBarPoint));
                    if(newSetting is BaseNavigationBarPoint)
                    {
                        settings = (BaseNavigationBarPoint)newSetting;
                        settings.SetData(data);
                    }
                    else
                    {
                        // If the type can't be created, falls back to North and resets type to
                        // match.
                        settings = new NorthNavigationBarPoint();
                        settings.SetData(data);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }
    }
}
