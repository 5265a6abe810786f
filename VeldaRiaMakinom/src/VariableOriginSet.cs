/*
 * Resolves which variable handlers a variable change acts on (local, global, object, object ID or
 * selected data, each optionally as a list) and then applies the change to them. A caller first
 * gets handlers through GetHandlers or GetFirstHandler and then passes each handler with a key to
 * Remove or one of the Change methods. Those methods branch on IsList: list origins go through
 * handler.Lists with listChange and an index evaluated from listIndex, and the others call the
 * handler directly. When the call has debug info, each change adds a line describing it. Handler
 * lists are borrowed from Maki.Pooling, and lists used only inside a method are given back there
 * before it returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public class VariableOriginSet<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// Every branch in this class is chosen by this value, so changing it switches which of the
		/// fields below are read.
		/// </summary>
		[EditorHelp("Variable Origin", "Select the origin of the variable:\n- Local: A local variable, they are only used short-term, e.g. in a running schematic or a calculating formula.\n- Global: A global variable, they are persistent and available everywhere, everytime.\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Local List: A local variable list, they are only used short-term, e.g. in a running schematic or a calculating formula.\n- Global List: A global variable list, they are persistent and available everywhere, everytime.\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Selected Data: Variable handlers stored in selected data.\n- Selected Data List: Variable lists of variable handlers stored in selected data.", "")]
		public ListVariableOrigin origin = ListVariableOrigin.Global;
		/// <summary>
		/// Read only for the two selected data origins, where it supplies both the handlers and the
		/// key passed to them.
		/// </summary>
		[EditorCondition("origin", ListVariableOrigin.SelectedData)]
		[EditorCondition("origin", ListVariableOrigin.SelectedDataList)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedData<T> selectedData;
		/// <summary>
		/// Passed to fromObject.GetObjectVariables for the object origins and to the selected data
		/// handler calls, so it also matters for selected data.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
		[EditorCondition("origin", ListVariableOrigin.Object)]
		[EditorCondition("origin", ListVariableOrigin.ObjectList)]
		[EditorCondition("origin", ListVariableOrigin.SelectedData)]
		[EditorCondition("origin", ListVariableOrigin.SelectedDataList)]
		[EditorEndCondition]
		public ComponentScope objectScope = ComponentScope.InChildren;
		/// <summary>
		/// Read only for the Object and ObjectList origins, by GetHandlers, GetFirstHandler and
		/// IsSameObject.
		/// </summary>
		[EditorCondition("origin", ListVariableOrigin.Object)]
		[EditorCondition("origin", ListVariableOrigin.ObjectList)]
		[EditorEndCondition]
		[EditorAutoInit]
		public T fromObject;
		/// <summary>
		/// Evaluated against the call each time a handler is looked up, so the ID can differ from
		/// call to call.
		/// </summary>
		[EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
		[EditorCondition("origin", ListVariableOrigin.ObjectID)]
		[EditorCondition("origin", ListVariableOrigin.ObjectIDList)]
		[EditorEndCondition]
		[EditorWidth(true)]
		[EditorAutoInit]
		public StringValue<T> objectID;
		/// <summary>
		/// Ignored unless IsList is true; it is passed to handler.Lists and chooses the bracket
		/// text in GetListChangeString.
		/// </summary>
		[EditorHelp("List Change", "Select how the list will be changed:\n- Add: The value will be added at the end of the list. Removing will remove the whole list.\n- Insert: The value will be inserted at a defined index. Removing will remove the index.\n- Set: The value will be set to a defined index.\n- Random: The value will be set to a random index in the list.\n- Last: The value will be set to the last index of the list.", "")]
		[EditorCondition("origin", ListVariableOrigin.LocalList)]
		[EditorCondition("origin", ListVariableOrigin.GlobalList)]
		[EditorCondition("origin", ListVariableOrigin.ObjectList)]
		[EditorCondition("origin", ListVariableOrigin.ObjectIDList)]
		[EditorCondition("origin", ListVariableOrigin.SelectedDataList)]
		public VariableListChangeType listChange = VariableListChangeType.Add;
		/// <summary>
		/// The list methods cast its evaluated float to int, which truncates toward zero (2.7 gives
		/// 2), and use -1 when this field is null.
		/// </summary>
		[EditorHelp("List Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the current list will fill it with empty values (e.g. 0, false).", "")]
		[EditorCondition("listChange", VariableListChangeType.Insert)]
		[EditorCondition("listChange", VariableListChangeType.Set)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public FloatValue<T> listIndex;

		public VariableOriginSet()
		{
		}

		/// <summary>
		/// The base call runs first so that origin is already loaded when it is checked. If the
		/// data holds objectID as a plain string, that string is wrapped into a new
		/// StringValue&lt;T&gt; so the field is still filled.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if ((origin == ListVariableOrigin.ObjectID || origin == ListVariableOrigin.ObjectIDList) && data.Contains<string>(nameof(objectID)))
			{
				string stringValue = "";
				data.Get(nameof(objectID), ref stringValue);
				objectID = new StringValue<T>(stringValue);
			}
		}

		/// <summary>
		/// Returns false for every origin other than Object and ObjectList without touching
		/// fromObject; otherwise it relies on fromObject's Equals.
		/// </summary>
		public bool IsSameObject(T check)
		{
			return (origin == ListVariableOrigin.Object || origin == ListVariableOrigin.ObjectList) && fromObject.Equals(check);
		}

		/// <summary>
		/// True only for the five list origins. The plain SelectedData origin counts as a single
		/// value even though it may resolve to several handlers.
		/// </summary>
		public bool IsList
		{
			get
			{
				return (origin == ListVariableOrigin.LocalList || origin == ListVariableOrigin.GlobalList || origin == ListVariableOrigin.ObjectList || origin == ListVariableOrigin.ObjectIDList || origin == ListVariableOrigin.SelectedDataList);
			}
		}

		/// <summary>
		/// True for the origins that resolve to one handler each: Local, Global and ObjectID, plus
		/// their list forms. Object and selected data origins can yield several handlers and return
		/// false.
		/// </summary>
		public bool IsSingleHandler
		{
			get
			{
				return (origin == ListVariableOrigin.Local || origin == ListVariableOrigin.LocalList || origin == ListVariableOrigin.Global || origin == ListVariableOrigin.GlobalList || origin == ListVariableOrigin.ObjectID || origin == ListVariableOrigin.ObjectIDList);
			}
		}

		/// <summary>
		/// The returned list is taken from Maki.Pooling.VariableHandlerLists and is not given back
		/// to the pool here.
		/// </summary>
		public List<VariableHandler> GetHandlers(IDataCall call)
		{
			List<VariableHandler> handlerList = Maki.Pooling.VariableHandlerLists.Get();
			GetHandlers(call, handlerList);
			return handlerList;
		}

		/// <summary>
		/// Appends to the given list without clearing it. Only the Local branch skips a null or
		/// duplicate handler. The Global and ObjectID branches add their result unchecked, so
		/// filling the same list twice adds Maki.Game.Variables twice.
		/// </summary>
		public void GetHandlers(IDataCall call, List<VariableHandler> handlers)
		{
			if (origin == ListVariableOrigin.Local || origin == ListVariableOrigin.LocalList)
			{
				if (call.Variables != null && !handlers.Contains(call.Variables))
				{
					handlers.Add(call.Variables);
				}
			}
			else if (origin == ListVariableOrigin.Global || origin == ListVariableOrigin.GlobalList)
			{
				handlers.Add(Maki.Game.Variables);
			}
			else if (origin == ListVariableOrigin.Object || origin == ListVariableOrigin.ObjectList)
			{
				fromObject.GetObjectVariables(call, handlers, objectScope);
			}
			else if (origin == ListVariableOrigin.ObjectID || origin == ListVariableOrigin.ObjectIDList)
			{
				handlers.Add(Maki.Game.GetObjectVariables(objectID.GetValue(call)));
			}
			else if (origin == ListVariableOrigin.SelectedData || origin == ListVariableOrigin.SelectedDataList)
			{
				// The key is evaluated once and shared by all selected data handlers. The borrowed
				// list goes back to the pool even when it is empty.
				List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(call);
				if (selectedDataHandlers.Count > 0)
				{
					string key = selectedData.key.GetValue(call);
					for (int i = 0; i < selectedDataHandlers.Count; ++i)
					{
						SelectedDataHandler selectedDataHandler = selectedDataHandlers[i];
						if (selectedDataHandler != null)
						{
							// Each non-null selected data handler appends its own variable
							// handlers to the same list.
							selectedDataHandler.GetVariableHandlers(key, ref handlers, objectScope);
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
			}
		}

		/// <summary>
		/// Returns a single handler or null. For the Local origin the result is call.Variables,
		/// which may be null. For the Object origin a temporary pooled list is filled, its first
		/// entry is kept and the list is returned to the pool.
		/// </summary>
		public VariableHandler GetFirstHandler(IDataCall call)
		{
			if (origin == ListVariableOrigin.Local || origin == ListVariableOrigin.LocalList)
			{
				return call.Variables;
			}
			else if (origin == ListVariableOrigin.Global || origin == ListVariableOrigin.GlobalList)
			{
				return Maki.Game.Variables;
			}
			else if (origin == ListVariableOrigin.Object || origin == ListVariableOrigin.ObjectList)
			{
				VariableHandler result = null;
				List<VariableHandler> variableHandlers = Maki.Pooling.VariableHandlerLists.Get();
				fromObject.GetObjectVariables(call, variableHandlers, objectScope);
				if (variableHandlers.Count > 0)
				{
					result = variableHandlers[0];
				}
				Maki.Pooling.VariableHandlerLists.Add(variableHandlers);
				return result;
			}
			else if (origin == ListVariableOrigin.ObjectID || origin == ListVariableOrigin.ObjectIDList)
			{
				return Maki.Game.GetObjectVariables(objectID.GetValue(call));
			}
			else if (origin == ListVariableOrigin.SelectedData || origin == ListVariableOrigin.SelectedDataList)
			{
				// Scans the selected data handlers in order and returns the first non-null
				// variable handler found for the key. The pooled list is given back on both the
				// early return and the fall-through.
				List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(call);
				if (selectedDataHandlers.Count > 0)
				{
					string key = selectedData.key.GetValue(call);
					for (int i = 0; i < selectedDataHandlers.Count; ++i)
					{
						SelectedDataHandler selectedDataHandler = selectedDataHandlers[i];
						if (selectedDataHandler != null)
						{
							VariableHandler variableHandler = selectedDataHandler.GetVariableHandler(key, objectScope);
							if (variableHandler != null)
							{
								Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
								return variableHandler;
							}
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
			}
			// Reached by the selected data origins when nothing matched, and by any origin value
			// not handled above.
			return null;
		}

		/// <summary>
		/// Does nothing for a null handler. For list origins it also does nothing unless
		/// handler.HasLists is true. Other origins remove the key from the handler itself using
		/// removeType.
		/// </summary>
		public void Remove(IDataCall call, VariableHandler handler, string key, VariableRemoveType removeType)
		{
			if (handler != null)
			{
				if (IsList)
				{
					if (handler.HasLists)
					{
						// With listIndex null the index is -1; otherwise it is the evaluated value
						// truncated, for example 3.9 gives 3.
						int index = listIndex != null ? (int)listIndex.GetValue(call) : -1;
						handler.Lists.Remove(key, listChange, index, removeType);
						if (call.HasDebug)
						{
							call.DebugInfo.AddInfo("Remove " + key + GetListChangeString(index));
						}
					}
				}
				else
				{
					handler.Remove(key, removeType);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo("Remove " + key + " (" + removeType.ToString() + ")");
					}
				}
			}
		}

		/// <summary>
		/// The non-list debug line reads the string back after the change, so it shows the result
		/// rather than the input. value2 is left out of both debug lines when it is empty.
		/// </summary>
		public void ChangeString(IDataCall call, VariableHandler handler, string key, string value, StringOperator op, string value2)
		{
			if (handler != null)
			{
				if (IsList)
				{
					int index = listIndex != null ? (int)listIndex.GetValue(call) : -1;
					// Unlike Remove, the list branches here and in the other Change methods do not
					// check handler.HasLists before using handler.Lists.
					handler.Lists.ChangeString(key, listChange, index, value, op, value2);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + GetListChangeString(index) + " " + (op == null ? null : op.ToString()) + " " + value + (value2 != "" ? ", " + value2 : ""));
					}
				}
				else
				{
					handler.ChangeString(key, value, op, value2);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + " = " + handler.GetString(key) + " (" + (op == null ? null : op.ToString()) + " " + value + (value2 != "" ? ", " + value2 : "") + ")");
					}
				}
			}
		}

		/// <summary>
		/// Booleans take no operator: the non-list branch sets the value directly, and the list
		/// branch leaves the placement to listChange and the index.
		/// </summary>
		public void ChangeBool(IDataCall call, VariableHandler handler, string key, bool value)
		{
			if (handler != null)
			{
				if (IsList)
				{
					int index = listIndex != null ? (int)listIndex.GetValue(call) : -1;
					handler.Lists.ChangeBool(key, listChange, index, value);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + GetListChangeString(index) + " = " + value.ToString());
					}
				}
				else
				{
					handler.Set(key, value);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + " = " + value.ToString());
					}
				}
			}
		}

		/// <summary>
		/// The debug line shows the stored result followed by the operator and input; for example,
		/// adding 5 to a stored 10 logs the key, then "= 15", then the operator and 5 in
		/// parentheses.
		/// </summary>
		public void ChangeInt(IDataCall call, VariableHandler handler, string key, int value, FloatOperator op)
		{
			if (handler != null)
			{
				if (IsList)
				{
					int index = listIndex != null ? (int)listIndex.GetValue(call) : -1;
					handler.Lists.ChangeInt(key, listChange, index, value, op);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + GetListChangeString(index) + " " + (op == null ? null : op.ToString()) + " " + value.ToString());
					}
				}
				else
				{
					handler.ChangeInt(key, value, op);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + " = " + handler.GetInt(key).ToString() + " (" + (op == null ? null : op.ToString()) + " " + value.ToString() + ")");
					}
				}
			}
		}

		/// <summary>
		/// Same flow as ChangeInt for floats; the non-list debug line reads back GetFloat after the
		/// change.
		/// </summary>
		public void ChangeFloat(IDataCall call, VariableHandler handler, string key, float value, FloatOperator op)
		{
			if (handler != null)
			{
				if (IsList)
				{
					int index = listIndex != null ? (int)listIndex.GetValue(call) : -1;
					handler.Lists.ChangeFloat(key, listChange, index, value, op);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + GetListChangeString(index) + " " + (op == null ? null : op.ToString()) + " " + value.ToString());
					}
				}
				else
				{
					handler.ChangeFloat(key, value, op);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + " = " + handler.GetFloat(key).ToString() + " (" + (op == null ? null : op.ToString()) + " " + value.ToString() + ")");
					}
				}
			}
		}

		/// <summary>
		/// The normalize flag is passed unchanged to both the list and the non-list call.
		/// </summary>
		public void ChangeVector3(IDataCall call, VariableHandler handler, string key, Vector3 value, Vector3Operator op, bool normalize)
		{
			if (handler != null)
			{
				if (IsList)
				{
					int index = listIndex != null ? (int)listIndex.GetValue(call) : -1;
					handler.Lists.ChangeVector3(key, listChange, index, value, op, normalize);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + GetListChangeString(index) + " " + (op == null ? null : op.ToString()) + " " + value.ToString());
					}
				}
				else
				{
					handler.ChangeVector3(key, value, op, normalize);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + " = " + handler.GetVector3(key).ToString() + " (" + (op == null ? null : op.ToString()) + " " + value.ToString() + ")");
					}
				}
			}
		}

		/// <summary>
		/// Changes one axis of a stored Vector3 with a float and an operator. The non-list debug
		/// line shows the whole vector after the change.
		/// </summary>
		public void ChangeAxisVector3(IDataCall call, VariableHandler handler, AxisType axis, string key, float value, FloatOperator op)
		{
			if (handler != null)
			{
				if (IsList)
				{
					int index = listIndex != null ? (int)listIndex.GetValue(call) : -1;
					handler.Lists.ChangeAxisVector3(axis, key, listChange, index, value, op);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + GetListChangeString(index) + " " + axis + " " + (op == null ? null : op.ToString()) + " " + value.ToString());
					}
				}
				else
				{
					handler.ChangeAxisVector3(axis, key, value, op);
					if (call.HasDebug)
					{
						call.DebugInfo.AddInfo(key + " = " + handler.GetVector3(key).ToString() + " (" + axis.ToString() + " " + (op == null ? null : op.ToString()) + " " + value.ToString() + ")");
					}
				}
			}
		}

		/// <summary>
		/// Object-based origins show their object selection, object ID or selected data, or "" when
		/// that field is null. The other origins show the origin name.
		/// </summary>
		public override string ToString()
		{
			if (origin == ListVariableOrigin.Object || origin == ListVariableOrigin.ObjectList)
			{
				return fromObject != null ? fromObject.ToString() : "";
			}
			else if (origin == ListVariableOrigin.ObjectID || origin == ListVariableOrigin.ObjectIDList)
			{
				return objectID != null ? objectID.ToString() : "";
			}
			else if (origin == ListVariableOrigin.SelectedData || origin == ListVariableOrigin.SelectedDataList)
			{
				return selectedData != null ? selectedData.ToString() : "";
			}
			return origin.ToString();
		}

		/// <summary>
		/// Uses listIndex's own ToString rather than an evaluated index, so it shows the configured
		/// value instead of a number.
		/// </summary>
		public string GetListChangeString()
		{
			if (listChange == VariableListChangeType.Add)
				return "[+]";
			else if (VariableListChangeType.Insert == listChange)
				return "[+" + listIndex.ToString() + "]";
			else if (VariableListChangeType.Set == listChange)
				return "[" + listIndex.ToString() + "]";
			else if (VariableListChangeType.Random == listChange)
				return "[?]";
			else if (VariableListChangeType.Last == listChange)
				return "[>]";
			return "";
		}

		/// <summary>
		/// Formats an already evaluated index: Insert at 3 gives "[+3]", Set at 3 gives "[3]". Add,
		/// Random and Last ignore the index.
		/// </summary>
		public string GetListChangeString(int index)
		{
			if (listChange == VariableListChangeType.Add)
				return "[+]";
			else if (VariableListChangeType.Insert == listChange)
				return "[+" + index.ToString() + "]";
			else if (VariableListChangeType.Set == listChange)
				return "[" + index.ToString() + "]";
			else if (VariableListChangeType.Random == listChange)
				return "[?]";
			else if (VariableListChangeType.Last == listChange)
				return "[>]";
			// Reached only for a listChange value not covered above.
			return "";
		}
	}
}
