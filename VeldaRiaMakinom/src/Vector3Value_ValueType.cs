/*
 * Returns a fixed Vector3, set in the editor or through the constructor, and ignores the call.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Value", "A defined value.", listName = "Value/Value")]
	public class Vector3Value_ValueType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Value", "The Vector3 value that will be used.", "")]
		public Vector3				value = Vector3.zero;


		public Vector3Value_ValueType() { }
		public Vector3Value_ValueType(Vector3 value) { this.value = value; }


		/// <summary>
		/// No call is needed, because the value is a plain field with nothing to evaluate.
		/// </summary>
		public		override	bool	NeedsCall { get { return false; } }
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			return value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
