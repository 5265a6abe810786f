namespace VeldaRia.Makinom
{
	/// <summary>
	/// Index data that belongs to a type given by an asset (e.g. a UI box and its UI layer).
	/// </summary>
	/// <typeparam name="TAsset">The asset class of the type.</typeparam>
	/// <typeparam name="TData">The settings class of the type.</typeparam>
	public abstract class BaseIndexDataWithType<TAsset, TData> : BaseIndexData
		where TAsset : MakinomGenericAsset<TData>
		where TData : IBaseData, new()
	{
		public BaseIndexDataWithType()
		{

		}

		public BaseIndexDataWithType(string name) : base(name)
		{

		}

		/// <summary>
		/// The asset of the type, or null if none is selected.
		/// </summary>
		public abstract TAsset TypeAsset
		{
			get;
		}

		/// <summary>
		/// The settings of the type, or null if no type is selected.
		/// </summary>
		public virtual TData TypeData
		{
			get
			{
				TAsset asset = TypeAsset;
				return asset != null ? asset.Settings : default(TData);
			}
		}
	}
}
