using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// One plugin entry: display name, selected plugin type and call options.
    /// </summary>
    public class PluginSetting : BaseIndexData
    {
        [EditorHelp("Plugin Name", "The name of this plugin.", "")]
        [EditorFoldout("Plugin Settings", "The base settings of this plugin.\nTo successfully load a plugin, you need to define the plugin's namespace and class name of the 'BasePlugin' implementation.", "")]
        [EditorWidth(true)]
        public string name = "";

        /// <summary>
        /// The default names the same class as the initial 'settings' instance, so both start out
        /// matching.
        /// </summary>
        [EditorHelp("Plugin", "Select the plugin that will be used:", "")]
        [EditorInfo(settingBaseType = typeof(BasePlugin), settingAutoSetup = "settings")]
        [EditorCallback("info:pluginversion", EditorCallbackType.After)]
        public string type = typeof(NonePlugin).ToString();

        [EditorHelp("Use Tick", "The plugin's 'Tick' function will be called on every 'Update' tick.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Call Settings")]
        public bool useTick = false;

        [EditorHelp("Use Scene Loaded", "The plugin's 'SceneLoaded' and 'SceneNameLoaded' functions will be called when a new scene has been loaded ('SceneManager.sceneLoaded').", "")]
        [EditorEndFoldout]
        public bool useSceneLoaded = false;

        //The specific settings of the selected 'BasePlugin'
        public BasePlugin settings = new NonePlugin();

        /// <summary>
        /// Creates a new instance of 'PluginSetting' using default settings.
        /// </summary>
        public PluginSetting()
                :
                        base()
        {

        }

        /// <summary>
        /// Creates a new instance of 'PluginSetting' using the specified 'name'.
        /// </summary>
        public PluginSetting(string name)
                :
                        base(name)
        {
            this.name = name;
        }

        /// <summary>
        /// Called by the editor inspector tools after a field has been drawn to auto setup stuff if needed.
        /// </summary>
        /// <param name="fieldName">The name of the field that has been drawn.</param>
        public override void EditorAutoSetup(string fieldName)
        {
            //If needed, setup the 'BasePlugin' so the editor can draw its fields
            if("settings" == fieldName)
            {
                // Only rebuild when the selected type changed, otherwise the current instance and
                // its values stay as they are.
                if(!settings.IsType(type))
                {
                    // Read the stored data before replacing the instance, so the values entered so
                    // far carry over to the newly selected plugin.
                    DataObject data = settings.GetData();

                    object createInstance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BasePlugin));

                    // Also false when no instance was created, e.g. a null result.
                    if(createInstance is BasePlugin)
                    {
                        settings = (BasePlugin)createInstance;
                        settings.SetData(data);
                    }
                    else
                    {
                        settings = new NonePlugin();
                        settings.SetData(data);
                        // Reset the type to the fallback's type so 'type' and 'settings' agree
                        // again and the next draw doesn't retry the failed creation.
                        type = settings.GetType().ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Gets / sets the plugin name of this setting.
        /// </summary>
        public override string EditorName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
