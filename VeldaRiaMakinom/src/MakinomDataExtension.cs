/*
 * Abstract extension hook with four abstract setup members for subclasses to implement; Sorter
 * orders extensions by ascending Sorting value.
 */
namespace VeldaRia.Makinom
{
	using VeldaRia.Makinom.UI;

	using System;
	using System.Collections.Generic;

	public abstract class MakinomDataExtension
	{
		public class Sorter : IComparer<MakinomDataExtension>
		{
			public int Compare(MakinomDataExtension x, MakinomDataExtension y)
			{
				return x.Sorting.CompareTo(y.Sorting);
			}
		}
		/// <summary>
		/// Defaults to 0, so extensions that do not override it compare as equal in Sorter.
		/// </summary>
		public virtual int Sorting { get { return 0; } }
		public abstract void CreateInstance();
		public abstract void Initialize();
		public abstract void GetDataTypes(List<Type> types);
		public abstract void InitTextCodes(List<BaseUITextCodes.TextCodeCollection> other);
	}
}
