namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A text code: the start code, which may hold placeholders ([0], [1], ...) for the values of
	/// its attributes in their order, and the end code that closes it (empty for codes that wrap no
	/// text).
	/// </summary>
	public class TextCodeSingle
	{
		/// <summary>
		/// The name of the code.
		/// </summary>
		public string name = "";

		/// <summary>
		/// The description of the code.
		/// </summary>
		public string description = "";

		/// <summary>
		/// The start code, e.g. '&lt;b&gt;' or '&lt;size=[0]px&gt;'.
		/// </summary>
		public string start = "";

		/// <summary>
		/// The end code, e.g. '&lt;/b&gt;'.
		/// </summary>
		public string end = "";

		/// <summary>
		/// The attributes whose values fill the start code's placeholders.
		/// </summary>
		public Attribute[] attribute;

		public TextCodeSingle(string name, string description, string start, string end, params Attribute[] attribute)
		{
			this.name = name;
			this.description = description;
			this.start = start;
			this.end = end;
			this.attribute = attribute != null ? attribute : new Attribute[0];
		}

		/// <summary>
		/// Sets the start and end codes; the name, description and attributes stay.
		/// </summary>
		/// <param name="start">The start code.</param>
		/// <param name="end">The end code.</param>
		public virtual void Reset(string start, string end)
		{
			this.start = start;
			this.end = end;
		}

		/// <summary>
		/// A value of a text code: a value of a type, or a fixed code that is used or left out.
		/// </summary>
		public class Attribute
		{
			/// <summary>
			/// The types of attribute values.
			/// </summary>
			public enum AttributeType
			{
				Float,
				String,
				ColorBgra,
				Int,
				ColorAlpha
			}

			/// <summary>
			/// The type of the value; not used by a fixed code.
			/// </summary>
			public AttributeType type = AttributeType.String;

			/// <summary>
			/// The name of the attribute.
			/// </summary>
			public string name = "";

			/// <summary>
			/// The description of the attribute.
			/// </summary>
			public string description = "";

			/// <summary>
			/// The fixed code (e.g. ' tint=1'); empty for a value of a type.
			/// </summary>
			public string code = "";

			/// <summary>
			/// True for a fixed code, which is used or left out instead of taking a value.
			/// </summary>
			public bool isToggle = false;

			/// <summary>
			/// The value a float attribute starts with.
			/// </summary>
			public float defaultValue = 0;

			/// <summary>
			/// An attribute with a value of the type.
			/// </summary>
			public Attribute(AttributeType type, string name, string description)
			{
				this.type = type;
				this.name = name;
				this.description = description;
			}

			/// <summary>
			/// An attribute with a value of the type that starts at the default value.
			/// </summary>
			public Attribute(AttributeType type, string name, string description, float defaultValue) : this(type, name, description)
			{
				this.defaultValue = defaultValue;
			}

			/// <summary>
			/// A fixed code that is used or left out.
			/// </summary>
			public Attribute(string name, string description, string code)
			{
				this.name = name;
				this.description = description;
				this.code = code;
				this.isToggle = true;
			}
		}
	}
}
