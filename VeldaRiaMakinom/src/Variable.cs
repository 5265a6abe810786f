/*
 * Adds a string key naming the variable to the variable origin types, in plain, get and set forms.
 * Each ToString gives the key's text followed by the base text in parentheses.
 */
using UnityEngine;

namespace VeldaRia.Makinom {
	public class Variable<T> : VariableOrigin<T> where T : IObjectSelection, new() {
		[EditorHelp("Variable Key", "Define the key of the variable.", "")]
		public StringValue<T> key = new StringValue<T>();

		public Variable() { }

		/// <summary>
		/// Passes the origin to the base constructor; the key keeps its default value.
		/// </summary>
		public Variable(VariableOrigin origin) : base(origin) { }

		public override string ToString() {
			return key.ToString()+"("+base.ToString()+")";
		}
	}
	public class VariableGet<T> : VariableOriginGet<T> where T : IObjectSelection, new() {
		[EditorHelp("Variable Key", "Define the key of the variable.", "")]
		public StringValue<T> key = new StringValue<T>();

		public override string ToString() {
			return key.ToString() + "(" + base.ToString() + ")";
		}
	}
	public class VariableSet<T> : VariableOriginSet<T> where T : IObjectSelection, new() {
		[EditorHelp("Variable Key", "Define the key of the variable.", "")]
		public StringValue<T> key = new StringValue<T>();

		public override string ToString() {
			return key.ToString() + "(" + base.ToString() + ")";
		}
	}
}
