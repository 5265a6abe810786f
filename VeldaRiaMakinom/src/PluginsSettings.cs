using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's plugins: their initialization, new and loaded game calls, and the tick and
	/// scene loaded hooks they use.
	/// </summary>
	public class PluginsSettings : BaseData
	{
		/// <summary>
		/// The project's plugin assets, taken from the loaded project on first use.
		/// </summary>
		protected List<PluginAsset> plugins;

		public PluginsSettings()
		{
		}

		protected List<PluginAsset> Plugins
		{
			get
			{
				if(plugins == null)
				{
					plugins = Maki.Data != null ? Maki.Data.GetAssets<PluginAsset>() : new List<PluginAsset>();
				}
				return plugins;
			}
		}

		/// <summary>
		/// Calls OnInitialize of each plugin, in project order.
		/// </summary>
		public void OnInitialize()
		{
			for(int i = 0; i < Plugins.Count; i++)
			{
				BasePlugin plugin = GetPlugin(i);
				if(plugin != null)
				{
					plugin.OnInitialize();
				}
			}
		}

		/// <summary>
		/// Calls OnNewGame of each plugin when a new game starts.
		/// </summary>
		public void OnNewGame()
		{
			for(int i = 0; i < Plugins.Count; i++)
			{
				BasePlugin plugin = GetPlugin(i);
				if(plugin != null)
				{
					plugin.OnNewGame();
				}
			}
		}

		/// <summary>
		/// Calls OnLoadGame of each plugin when a game is loaded.
		/// </summary>
		public void OnLoadGame()
		{
			for(int i = 0; i < Plugins.Count; i++)
			{
				BasePlugin plugin = GetPlugin(i);
				if(plugin != null)
				{
					plugin.OnLoadGame();
				}
			}
		}

		/// <summary>
		/// Hooks the plugins to Makinom's events: 'Use Tick' to the frame tick, 'Use Scene Loaded'
		/// to the scene loaded events.
		/// </summary>
		public void Register()
		{
			for(int i = 0; i < Plugins.Count; i++)
			{
				BasePlugin plugin = GetPlugin(i);
				if(plugin != null)
				{
					PluginSetting setting = Plugins[i].Settings;
					if(setting.useTick)
					{
						Maki.Instance.Tick += plugin.Tick;
					}
					if(setting.useSceneLoaded)
					{
						Maki.Instance.SceneLoaded += plugin.SceneLoaded;
						Maki.Instance.SceneNameLoaded += plugin.SceneNameLoaded;
					}
				}
			}
		}

		/// <summary>
		/// The plugin of the asset at the index, or null.
		/// </summary>
		protected BasePlugin GetPlugin(int index)
		{
			if(Plugins[index] != null && Plugins[index].Settings != null)
			{
				return Plugins[index].Settings.settings;
			}
			return null;
		}
	}
}
