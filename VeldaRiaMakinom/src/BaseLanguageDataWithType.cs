namespace VeldaRia.Makinom
{
	/// <summary>
	/// Language data that belongs to a type given by an asset (e.g. a scene object and its scene
	/// object type); the type's content is the type content of text codes and sorting.
	/// </summary>
	/// <typeparam name="TAsset">The asset class of the type.</typeparam>
	/// <typeparam name="TData">The settings class of the type.</typeparam>
	public abstract class BaseLanguageDataWithType<TAsset, TData> : BaseLanguageData, ITypeContent
		where TAsset : MakinomGenericAsset<TData>
		where TData : IBaseData, new()
	{
		public BaseLanguageDataWithType()
		{

		}

		public BaseLanguageDataWithType(string name) : base(name)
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

		/// <summary>
		/// The content of the type, or null.
		/// </summary>
		public virtual IContent TypeContent
		{
			get { return TypeData as IContent; }
		}
	}
}
