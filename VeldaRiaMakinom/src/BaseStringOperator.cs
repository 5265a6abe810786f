/*
 * Contract for string operators; Has2ndValue defaults to false and tells callers whether value2 is
 * read at all.
 */
namespace VeldaRia.Makinom
{
	public abstract class BaseStringOperator : BaseTypeData
	{
		public abstract string Use(string currentValue, string value, string value2);
		public abstract void Use(ref string currentValue, string value, string value2);

		public virtual bool Has2ndValue
		{
			get
			{
				return false;
			}
		}
	}
}
