namespace VeldaRia.Makinom
{
	/// <summary>
	/// Gets the content of the type a content belongs to, e.g. the scene object type of a scene object.
	/// </summary>
	public static class TypeContentHelper
	{
		/// <summary>
		/// Gets the type content of a content.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns>The type content, or null if the content has no type content.</returns>
		public static IContent Get(IContent content)
		{
			ITypeContent typeContent = content as ITypeContent;
			return typeContent != null ? typeContent.TypeContent : null;
		}
	}
}
