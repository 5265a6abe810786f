using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A reference to an asset that settings keep.
	/// A data asset of the project (schematic, HUD, ...) is kept by its GUID and found through the
	/// loaded project (Maki.Data); an engine asset (prefab, audio clip, sprite, ...) is kept as the
	/// object and by its name, and found among the objects registered on the project asset.
	/// </summary>
	/// <typeparam name="T">The asset type.</typeparam>
	public class AssetSource<T> : BaseData where T : Object
	{
		/// <summary>
		/// The asset, once set or found.
		/// </summary>
		protected T asset;

		/// <summary>
		/// The GUID of a data asset, empty for engine assets.
		/// </summary>
		protected string guid = "";

		/// <summary>
		/// The name of an engine asset, empty for data assets.
		/// </summary>
		protected string assetName = "";

		/// <summary>
		/// The data handler the asset was found through; a newly loaded project looks it up again.
		/// </summary>
		protected DataHandler foundIn;

		public AssetSource()
		{
		}

		public AssetSource(T asset)
		{
			this.StoredAsset = asset;
		}

		/// <summary>
		/// The referenced asset, or null when none is set or it can't be found.
		/// </summary>
		public T StoredAsset
		{
			get
			{
				if(this.guid != "" || this.assetName != "")
				{
					DataHandler data = Maki.Instantiated ? Maki.Data : null;
					if(data != null && (this.asset == null || this.foundIn != data))
					{
						T found = this.guid != "" ?
							data.FindAsset<T>(this.guid) :
							data.FindEngineAsset<T>(this.assetName);
						if(found != null)
						{
							this.asset = found;
							this.foundIn = data;
						}
					}
				}
				return this.asset;
			}
			set
			{
				this.asset = value;
				this.foundIn = null;
				MakinomAsset dataAsset = value as MakinomAsset;
				this.guid = dataAsset != null ? dataAsset.GUID : "";
				this.assetName = dataAsset == null && value != null ? value.name : "";
			}
		}

		/// <summary>
		/// The asset as selected in the editor (e.g. by a language import).
		/// </summary>
		public T EditorAsset
		{
			get { return this.StoredAsset; }
			set { this.StoredAsset = value; }
		}

		/// <summary>
		/// True when the referenced asset is there.
		/// </summary>
		public bool HasAsset
		{
			get { return this.StoredAsset != null; }
		}

		public static implicit operator T(AssetSource<T> source)
		{
			return source != null ? source.StoredAsset : null;
		}


		/*
		============================================================================
		Data
		============================================================================
		*/
		/// <summary>
		/// Reads the reference: 'guid' for a data asset; 'asset' (the object) and 'name' for an
		/// engine asset, the name being used when the object isn't part of the data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			this.asset = null;
			this.foundIn = null;
			this.guid = "";
			this.assetName = "";
			if(data != null)
			{
				data.Get("guid", ref this.guid);
				data.Get("name", ref this.assetName);
				Object stored = null;
				if(data.Get("asset", ref stored))
				{
					this.asset = stored as T;
				}
				if(this.guid == null)
				{
					this.guid = "";
				}
				if(this.assetName == null)
				{
					this.assetName = "";
				}
			}
		}

		public override DataObject GetData()
		{
			DataObject data = new DataObject();
			T current = this.StoredAsset;
			if(this.guid != "")
			{
				data.Set("guid", this.guid);
			}
			else if(current != null || this.assetName != "")
			{
				if(current != null)
				{
					data.Set("asset", (Object)current);
				}
				data.Set("name", current != null ? current.name : this.assetName);
			}
			return data;
		}
	}
}
