using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A selected data asset of the project (e.g. an input key, a UI layer or a HUD).
	/// The selection's settings are an AssetSource, which keeps the asset's GUID; the data of the
	/// selection is the data of that source.
	/// </summary>
	/// <typeparam name="T">The asset class.</typeparam>
	public class AssetSelection<T> : BaseData where T : MakinomAsset
	{
		/// <summary>
		/// The reference to the selected asset.
		/// </summary>
		public AssetSource<T> settings = new AssetSource<T>();

		public AssetSelection()
		{
		}

		/// <summary>
		/// The selected asset, or null when none is selected or it can't be found.
		/// </summary>
		public T StoredAsset
		{
			get { return this.settings.StoredAsset; }
			set { this.settings.StoredAsset = value; }
		}

		/// <summary>
		/// True if the given asset is the selected one.
		/// </summary>
		public bool Is(T asset)
		{
			T selected = this.StoredAsset;
			return selected != null && selected == asset;
		}

		/// <summary>
		/// True if the other selection selects the same asset.
		/// </summary>
		public bool Is(AssetSelection<T> other)
		{
			return other != null && this.Is(other.StoredAsset);
		}

		/// <summary>
		/// True if the given settings are the settings of the selected asset.
		/// </summary>
		public bool Is(IBaseData settings)
		{
			T selected = this.StoredAsset;
			return selected != null && settings != null &&
				object.ReferenceEquals(selected.GetSettings(), settings);
		}

		public static implicit operator T(AssetSelection<T> selection)
		{
			return selection != null ? selection.StoredAsset : null;
		}

		public static implicit operator AssetSource<T>(AssetSelection<T> selection)
		{
			return selection != null ? selection.settings : null;
		}

		/// <summary>
		/// Reads the selection: the data of the asset source.
		/// </summary>
		public override void SetData(DataObject data)
		{
			this.settings = new AssetSource<T>();
			this.settings.SetData(data);
		}

		public override DataObject GetData()
		{
			return this.settings.GetData();
		}
	}
}
