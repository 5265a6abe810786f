using System;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// The categories (node menu folders, e.g. "Game Object/Rigidbody") a node is listed in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class NodeInfoAttribute : Attribute
	{
		public string[] categories;

		public NodeInfoAttribute(params string[] categories)
		{
			this.categories = categories;
		}
	}
}
