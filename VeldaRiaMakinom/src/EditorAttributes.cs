using System;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where an editor callback runs, relative to the drawn field.
	/// </summary>
	public enum EditorCallbackType
	{
		After,
		InstanceBefore
	}

	/// <summary>
	/// What a reflection field selects.
	/// </summary>
	public enum EditorReflectionFieldType
	{
		Class
	}

	/// <summary>
	/// The highlight used for a value class. The classes give their highlight as a number
	/// (0 string, 1 float, 2 bool, 3 Vector3, 4 object selection, 5 selected data); a game object
	/// selection uses the object selection highlight.
	/// </summary>
	public enum HighlightType
	{
		GameObject = 4
	}

	/// <summary>
	/// The name, help text and help URL of a setting or settings class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorHelpAttribute : Attribute
	{
		public string name;

		public string text;

		public string url;

		public EditorHelpAttribute(string name, string text) : this(name, text, "")
		{

		}

		public EditorHelpAttribute(string name, string text, string url)
		{
			this.name = name;
			this.text = text;
			this.url = url;
		}
	}

	/// <summary>
	/// A title label shown above the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorTitleLabelAttribute : Attribute
	{
		public string title;

		public EditorTitleLabelAttribute(string title)
		{
			this.title = title;
		}
	}

	/// <summary>
	/// A label shown above the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorLabelAttribute : Attribute
	{
		public string label;

		public EditorLabelAttribute(string label)
		{
			this.label = label;
		}
	}

	/// <summary>
	/// The name shown for an enum value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EditorNameAttribute : Attribute
	{
		public string name;

		public EditorNameAttribute(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// The category of an asset class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class EditorCategoryAttribute : Attribute
	{
		public string category;

		public EditorCategoryAttribute(string category)
		{
			this.category = category;
		}
	}

	/// <summary>
	/// The icon name of an asset class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class EditorIconAttribute : Attribute
	{
		public string icon;

		public EditorIconAttribute(string icon)
		{
			this.icon = icon;
		}
	}

	/// <summary>
	/// A separator before the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorSeparatorAttribute : Attribute
	{
		public EditorSeparatorAttribute()
		{

		}
	}

	/// <summary>
	/// Indents the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorIndentAttribute : Attribute
	{
		public EditorIndentAttribute()
		{

		}
	}

	/// <summary>
	/// The field isn't shown on its own (e.g. it's drawn by a combined field).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorHideAttribute : Attribute
	{
		public EditorHideAttribute()
		{

		}
	}

	/// <summary>
	/// The width of the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorWidthAttribute : Attribute
	{
		public float width = -1;

		public bool expandWidth = false;

		public bool noHorizontal = false;

		public bool hideName = false;

		public EditorWidthAttribute()
		{

		}

		public EditorWidthAttribute(bool expandWidth)
		{
			this.expandWidth = expandWidth;
		}

		public EditorWidthAttribute(float width)
		{
			this.width = width;
		}

		public EditorWidthAttribute(float width, bool expandWidth)
		{
			this.width = width;
			this.expandWidth = expandWidth;
		}
	}

	/// <summary>
	/// Draws the named fields of the class in one line.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class EditorCombinedFieldAttribute : Attribute
	{
		public string[] fieldNames;

		public bool noInspectorHorizontal = false;

		public bool flexibleSpace = false;

		public EditorCombinedFieldAttribute(params string[] fieldNames)
		{
			this.fieldNames = fieldNames;
		}
	}

	/// <summary>
	/// Starts a foldout before the field. Sub-foldouts follow as groups of name, text and URL.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorFoldoutAttribute : Attribute
	{
		public string name;

		public string text;

		public string url;

		public string[] subFoldouts;

		public bool initialState = true;

		public EditorFoldoutAttribute(string name, string text) : this(name, text, "")
		{

		}

		public EditorFoldoutAttribute(string name, string text, string url, params string[] subFoldouts)
		{
			this.name = name;
			this.text = text;
			this.url = url;
			this.subFoldouts = subFoldouts;
		}
	}

	/// <summary>
	/// Ends foldouts after the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorEndFoldoutAttribute : Attribute
	{
		public int count = 1;

		public EditorEndFoldoutAttribute()
		{

		}

		public EditorEndFoldoutAttribute(int count)
		{
			this.count = count;
		}
	}

	/// <summary>
	/// Shows the field (and the following ones) only if the named fields have the given values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
	public class EditorConditionAttribute : Attribute
	{
		public string[] fieldNames;

		public object[] values;

		public EditorConditionAttribute(string fieldName, object value)
		{
			this.fieldNames = new string[] { fieldName };
			this.values = new object[] { value };
		}

		public EditorConditionAttribute(string[] fieldNames, object[] values)
		{
			this.fieldNames = fieldNames;
			this.values = values;
		}
	}

	/// <summary>
	/// Starts the else part of the previous condition.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorElseConditionAttribute : Attribute
	{
		public EditorElseConditionAttribute()
		{

		}
	}

	/// <summary>
	/// Ends conditions after the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorEndConditionAttribute : Attribute
	{
		public int count = 1;

		public EditorEndConditionAttribute()
		{

		}

		public EditorEndConditionAttribute(int count)
		{
			this.count = count;
		}
	}

	/// <summary>
	/// The field is created when its class is created or loaded (optionally with constructor
	/// arguments, or as an array of the given size).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorAutoInitAttribute : Attribute
	{
		public Type[] constTypes;

		public object[] constValues;

		public int autoSize = 0;

		public EditorAutoInitAttribute()
		{

		}
	}

	/// <summary>
	/// Information on how the field is edited and, for settings fields, the base type of the
	/// selectable settings and the field that names the selected type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorInfoAttribute : Attribute
	{
		public bool allowSceneObjects = false;

		public Type settingBaseType;

		public string settingAutoSetup;

		public bool isVariableField = false;

		public bool isTabPopup = false;

		public int tabPopupID = 0;

		public bool isLayerField = false;

		public bool isStandardTextArea = false;

		public EditorInfoAttribute()
		{

		}
	}

	/// <summary>
	/// The name and info of a selectable settings class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class EditorSettingInfoAttribute : Attribute
	{
		public string name;

		public string info;

		public string listName;

		public int sortIndex = -1;

		public EditorSettingInfoAttribute(string name, string info)
		{
			this.name = name;
			this.info = info;
		}
	}

	/// <summary>
	/// The class or field is part of the language export, under the given name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorLanguageExportAttribute : Attribute
	{
		public string name;

		public EditorLanguageExportAttribute()
		{

		}

		public EditorLanguageExportAttribute(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// The value used when the field isn't found in the loaded data.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorDefaultValueAttribute : Attribute
	{
		public object value;

		public EditorDefaultValueAttribute(object value)
		{
			this.value = value;
		}
	}

	/// <summary>
	/// Limits the field's value: a minimum (or a maximum if 'isMax'), a range, or the value of
	/// another field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorLimitAttribute : Attribute
	{
		public float limit;

		public bool isMax = false;

		public bool hasMaxLimit = false;

		public float maxLimit;

		public string limitField;

		public bool isSlider = false;

		public EditorLimitAttribute(float limit) : this(limit, false)
		{

		}

		public EditorLimitAttribute(float limit, bool isMax)
		{
			this.limit = limit;
			this.isMax = isMax;
		}

		public EditorLimitAttribute(float limit, float maxLimit)
		{
			this.limit = limit;
			this.hasMaxLimit = true;
			this.maxLimit = maxLimit;
		}

		public EditorLimitAttribute(string limitField) : this(limitField, false)
		{

		}

		public EditorLimitAttribute(string limitField, bool isMax)
		{
			this.limitField = limitField;
			this.isMax = isMax;
		}
	}

	/// <summary>
	/// The field is an array edited with add/remove buttons.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorArrayAttribute : Attribute
	{
		public string addText;

		public string addHelp;

		public string addURL;

		public string removeText;

		public string removeHelp;

		public string removeURL;

		public bool foldout = false;

		public string[] foldoutText;

		public bool isCopy = false;

		public bool isMove = false;

		public int noRemoveCount = 0;

		public bool isHorizontal = false;

		public bool enbox = false;

		public string callbackRemove;

		public string removeCheckField;

		public EditorArrayAttribute(string addText, string addHelp, string removeText, string removeHelp) :
			this(addText, addHelp, "", removeText, removeHelp, "")
		{

		}

		public EditorArrayAttribute(string addText, string addHelp, string addURL,
			string removeText, string removeHelp, string removeURL)
		{
			this.addText = addText;
			this.addHelp = addHelp;
			this.addURL = addURL;
			this.removeText = removeText;
			this.removeHelp = removeHelp;
			this.removeURL = removeURL;
		}
	}

	/// <summary>
	/// The editor callback called for the field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorCallbackAttribute : Attribute
	{
		public string callback;

		public EditorCallbackType type;

		public EditorCallbackAttribute(string callback, EditorCallbackType type)
		{
			this.callback = callback;
			this.type = type;
		}
	}

	/// <summary>
	/// The field names a type (or a member) found by reflection, derived from the base type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class EditorReflectionFieldAttribute : Attribute
	{
		public EditorReflectionFieldType type;

		public Type baseType;

		public EditorReflectionFieldAttribute(EditorReflectionFieldType type, Type baseType)
		{
			this.type = type;
			this.baseType = baseType;
		}
	}

	/// <summary>
	/// The highlight of a value class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class HighlightSettingsAttribute : Attribute
	{
		public int index;

		public HighlightSettingsAttribute(int index)
		{
			this.index = index;
		}

		public HighlightSettingsAttribute(HighlightType type) : this((int)type)
		{

		}
	}

	/// <summary>
	/// The text codes a class offers: the asset type, the name, the code prefix, and the codes
	/// with their descriptions.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class TextCodeAttribute : Attribute
	{
		public Type assetType;

		public string name;

		public string prefix;

		public string[] codes;

		public string[] descriptions;

		public TextCodeAttribute(Type assetType, string name, string prefix, string[] codes, string[] descriptions)
		{
			this.assetType = assetType;
			this.name = name;
			this.prefix = prefix;
			this.codes = codes;
			this.descriptions = descriptions;
		}
	}
}
