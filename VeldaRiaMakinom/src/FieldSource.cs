using System;

namespace VeldaRia.Makinom.Reflection
{
	/// <summary>
	/// Identifies a field or property of an object, used as the key of a running fade.
	/// Two sources are equal when they name the same field of the same object.
	/// </summary>
	public class FieldSource
	{
		/// <summary>
		/// The object that holds the field.
		/// </summary>
		public readonly object source;

		/// <summary>
		/// The name of the field or property.
		/// </summary>
		public readonly string fieldName;

		public FieldSource(object source, string fieldName)
		{
			this.source = source;
			this.fieldName = fieldName;
		}

		/// <summary>
		/// True while the object that holds the field exists (a destroyed Unity object counts as gone).
		/// </summary>
		public bool IsAlive()
		{
			return ComponentHelper.IsAlive(this.source);
		}

		public override bool Equals(object obj)
		{
			FieldSource other = obj as FieldSource;
			return other != null &&
				Object.ReferenceEquals(this.source, other.source) &&
				this.fieldName == other.fieldName;
		}

		public override int GetHashCode()
		{
			return (this.source != null ? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.source) : 0) ^
				(this.fieldName != null ? this.fieldName.GetHashCode() : 0);
		}
	}
}
