using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's UI layers. Higher index layers are displayed above lower index layers.
	/// </summary>
	public class UILayersSettings : BaseData
	{
		/// <summary>
		/// The project's UI layer assets, taken from the loaded project on first use.
		/// </summary>
		protected List<UILayerAsset> layers;

		public UILayersSettings()
		{
		}

		protected List<UILayerAsset> Layers
		{
			get
			{
				if(layers == null)
				{
					layers = Maki.Data != null ? Maki.Data.GetAssets<UILayerAsset>() : new List<UILayerAsset>();
				}
				return layers;
			}
		}

		/// <summary>
		/// The number of UI layers.
		/// </summary>
		public int Count
		{
			get { return Layers.Count; }
		}

		/// <summary>
		/// The UI layer at the index, or null if the index is out of range.
		/// </summary>
		public UILayerSetting Get(int index)
		{
			if(index >= 0 && index < Layers.Count && Layers[index] != null)
			{
				return Layers[index].Settings;
			}
			return null;
		}
	}
}
