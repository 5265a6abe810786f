/*
 * Resolves where a variable is read from and then reads or tests values there. The source can be
 * the call's local variables, the game-wide variables, an object's variable components, the
 * variables behind an object ID, or handlers held in selected data. Each source comes as a single
 * value or as a list entry. Callers first obtain handlers through GetHandlers or GetFirstHandler
 * for an IDataCall, then pass one handler and a key to the Get or Check methods. Those methods
 * branch on IsList to use either the plain variable or a list entry chosen by listOrigin,
 * listIndex and removeFromList. Lists taken from Maki.Pooling are handed back there, except the
 * one GetHandlers(call) returns to its caller.
 */
using System.Collections.Generic;

using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Defines the origin of a variable (local, global, object, object ID or selected data) and gets or checks values from it.
	/// </summary>
	public class VariableOriginGet<T> : BaseData where T : IObjectSelection, new()
	{
		#region Properties
		/// <summary>
		/// Every method below branches on this value; each list origin resolves handlers the same
		/// way as its single counterpart and differs only through IsList in the Get and Check
		/// methods.
		/// </summary>
		[EditorHelp("Variable Origin", "Select the origin of the variable:\n- Local: A local variable, they are only used short-term, e.g. in a running schematic or a calculating formula.\n- Global: A global variable, they are persistent and available everywhere, everytime.\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Local List: A local variable list, they are only used short-term, e.g. in a running schematic or a calculating formula.\n- Global List: A global variable, they are persistent and available everywhere, everytime.\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Selected Data: Variable handlers stored in selected data.\n- Selected Data List: Variable lists of variable handlers stored in selected data.")]
		public ListVariableOrigin origin = ListVariableOrigin.Global;

		/// <summary>
		/// Read only for SelectedData and SelectedDataList; Equals and both handler lookups
		/// dereference it directly, while ToString falls back to an empty string when it is null.
		/// </summary>
		[EditorCondition("origin", ListVariableOrigin.SelectedData)]
		[EditorCondition("origin", ListVariableOrigin.SelectedDataList)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedData<T> selectedData = null;

		/// <summary>
		/// Source for Object and ObjectList origins; its GetObjectVariables appends the found
		/// handlers to a list according to objectScope.
		/// </summary>
		[EditorCondition("origin", ListVariableOrigin.Object)]
		[EditorCondition("origin", ListVariableOrigin.ObjectList)]
		[EditorEndCondition]
		[EditorAutoInit]
		public T fromObject;

		/// <summary>
		/// Forwarded to fromObject and to selected data handlers to choose which variable
		/// components are collected; Equals compares it only for the object and selected data
		/// origins.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).")]
		[EditorCondition("origin", ListVariableOrigin.Object)]
		[EditorCondition("origin", ListVariableOrigin.ObjectList)]
		[EditorCondition("origin", ListVariableOrigin.SelectedData)]
		[EditorCondition("origin", ListVariableOrigin.SelectedDataList)]
		[EditorEndCondition]
		public ComponentScope objectScope = ComponentScope.InChildren;

		/// <summary>
		/// Evaluated per call and handed to Maki.Game.GetObjectVariables, so the resolved object
		/// can change from call to call.
		/// </summary>
		[EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.")]
		[EditorWidth(true)]
		[EditorCondition("origin", ListVariableOrigin.ObjectID)]
		[EditorCondition("origin", ListVariableOrigin.ObjectIDList)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<T> objectID;
		#endregion

		#region Properties: List
		/// <summary>
		/// Shown for all five list origins; Equals compares it only when IsList is true.
		/// </summary>
		[EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.\n- Lowest: The lowest value (int/float), value with shortest distance to 0-vector (Vector3) or shortest text (string).\n- Highest: The highest value (int/float), value with longest distance to 0-vector (Vector3) or longest text (string).")]
		[EditorCondition("origin", ListVariableOrigin.LocalList)]
		[EditorCondition("origin", ListVariableOrigin.GlobalList)]
		[EditorCondition("origin", ListVariableOrigin.ObjectList)]
		[EditorCondition("origin", ListVariableOrigin.ObjectIDList)]
		[EditorCondition("origin", ListVariableOrigin.SelectedDataList)]
		public VariableListGetType listOrigin = VariableListGetType.Index;

		/// <summary>
		/// Read as a float and truncated by an int cast at each use, e.g. 2.7 becomes index 2; when
		/// the field is null, -1 is passed instead.
		/// </summary>
		[EditorHelp("List Index", "Define the index that will be used.")]
		[EditorCondition("listOrigin", VariableListGetType.Index)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T> listIndex;

		/// <summary>
		/// Forwarded to every list read, including the Check methods, so checking a list origin
		/// with this set also removes the checked value.
		/// </summary>
		[EditorHelp("Remove From List", "Removes the used value from the list.")]
		[EditorEndCondition]
		public bool removeFromList = false;
		#endregion

		#region Standard Methods
		public VariableOriginGet()
		{
		}

		/// <summary>
		/// Runs the base deserialization, then, only for object ID origins with a string stored
		/// under "objectID", replaces objectID with a new StringValue built from that string.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if ((ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin) && data.Contains<string>("objectID"))
			{
				string pTemp = "";
				data.Get("objectID", ref pTemp);
				objectID = new StringValue<T>(pTemp);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Checks if the variable is the same object as the given object.
		/// </summary>
		/// <param name="check">The object to check with.</param>
		/// <returns>True if the variable is the object and the object variables are the same.</returns>
		public bool IsSameObject(T check)
		{
			// False for every origin except Object and ObjectList, even if check matches;
			// otherwise T's Equals decides.
			return (ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin)
				&& fromObject.Equals(check);
		}
		/// <summary>
		/// Gets if the origin is a list.
		/// </summary>
		public bool IsList
		{
			get
			{
				// True for the five list origins; the Get and Check methods then go through
				// handler.Lists instead of the handler itself.
				return ListVariableOrigin.LocalList == origin
					|| ListVariableOrigin.GlobalList == origin
					|| ListVariableOrigin.ObjectList == origin
					|| ListVariableOrigin.ObjectIDList == origin
					|| ListVariableOrigin.SelectedDataList == origin;
			}
		}
		/// <summary>
		/// Gets if the origin is single.
		/// </summary>
		public bool IsSingle
		{
			get
			{
				// True for the origins that resolve to exactly one handler, local, global and
				// object ID, each with its list variant; Object and SelectedData origins can yield
				// several handlers and are left out.
				return ListVariableOrigin.Local == origin
					|| ListVariableOrigin.Global == origin
					|| ListVariableOrigin.ObjectID == origin
					|| ListVariableOrigin.ObjectIDList == origin
					|| ListVariableOrigin.LocalList == origin
					|| ListVariableOrigin.GlobalList == origin;
			}
		}

		/// <summary>
		/// Matches on origin and, for list origins, on listOrigin, then on the source fields of
		/// that origin; listIndex and removeFromList are never compared, and Local and Global
		/// origins match on origin alone.
		/// </summary>
		public override bool Equals(object obj)
		{
			VariableOriginGet<T> pOther = obj as VariableOriginGet<T>;

			if (pOther != null
				&& origin == pOther.origin
				&& (!IsList || listOrigin == pOther.listOrigin))
			{
				if (ListVariableOrigin.SelectedData == origin
					|| ListVariableOrigin.SelectedDataList == origin)
				{
					return objectScope == pOther.objectScope && selectedData.Equals(pOther.selectedData);
				}
				else if (ListVariableOrigin.Object == origin
					|| ListVariableOrigin.ObjectList == origin)
				{
					return objectScope == pOther.objectScope && fromObject.Equals(pOther.fromObject);
				}
				else if (ListVariableOrigin.ObjectID == origin
					|| ListVariableOrigin.ObjectIDList == origin)
				{
					return objectID.Equals(pOther.objectID);
				}
				else
					return true;
			}
			else
				return false;
		}

		#region Methods: Get Variable Handlers
		/// <summary>
		/// Gets a list of variable handlers. Use Maki list pool.
		/// </summary>
		/// <param name="call">The current data call.</param>
		/// <returns>The found variable handlers.</returns>
		public List<VariableHandler> GetHandlers(IDataCall call)
		{
			// The returned list comes from the pool, and GetHandlers(call) does not return it;
			// GetFirstHandler returns its own list to Maki.Pooling.VariableHandlerLists when done.
			List<VariableHandler> pHandlers = Maki.Pooling.VariableHandlerLists.Get();
			GetHandlers(ref pHandlers, call);
			return pHandlers;
		}
		/// <summary>
		/// Gets a list of variable handlers.
		/// </summary>
		/// <param name="handlers">The list where to store the variable handlers.</param>
		/// <param name="call">The current data call.</param>
		public void GetHandlers(ref List<VariableHandler> handlers, IDataCall call)
		{
			// Local
			if (ListVariableOrigin.Local == origin
				|| ListVariableOrigin.LocalList == origin)
			{
				// Appends without clearing handlers, so one list can gather handlers from several
				// origins; the Contains checks keep each local, global or object ID handler in it
				// once, and a null local variable set is skipped.
				if (call.Variables != null && !handlers.Contains(call.Variables))
				{
					handlers.Add(call.Variables);
				}
			}

			// Global
			else if (ListVariableOrigin.Global == origin
				|| ListVariableOrigin.GlobalList == origin)
			{
				// The single game-wide handler is added unless the list already holds it.
				if (!handlers.Contains(Maki.Game.Variables))
				{
					handlers.Add(Maki.Game.Variables);
				}
			}

			// Object
			else if (ListVariableOrigin.Object == origin
				|| ListVariableOrigin.ObjectList == origin)
			{
				// Adding and deduplicating are left to fromObject.GetObjectVariables, which fills
				// the same list.
				fromObject.GetObjectVariables(call, handlers, objectScope);
			}

			// Object ID
			else if (ListVariableOrigin.ObjectID == origin
				|| ListVariableOrigin.ObjectIDList == origin)
			{
				// One handler per object ID string, looked up each time the method runs.
				VariableHandler pObjectVariables = Maki.Game.GetObjectVariables(objectID.GetValue(call));
				if (!handlers.Contains(pObjectVariables))
				{
					handlers.Add(pObjectVariables);
				}
			}

			// Selected Data
			else if (ListVariableOrigin.SelectedData == origin
				|| ListVariableOrigin.SelectedDataList == origin)
			{
				// The key is evaluated only when at least one selected data handler exists; null
				// entries are skipped, and each handler appends its own variable handlers for that
				// key.
				List<SelectedDataHandler> pSelectedData = selectedData.GetHandlers(call);
				if (pSelectedData.Count > 0)
				{
					string pKey = selectedData.key.GetValue(call);

					for (int i = 0; i < pSelectedData.Count; ++i)
					{
						if (pSelectedData[i] != null)
						{
							pSelectedData[i].GetVariableHandlers(pKey, ref handlers, objectScope);
						}
					}
				}
				// The pooled list is handed back whether or not it held anything.
				Maki.Pooling.SelectedDataHandlerLists.Add(pSelectedData);
			}
		}
		/// <summary>
		/// Gets if the first object variables in the scene.
		/// This handler does not have to be the same as the call handler, e.g. the selected object is stored in an 'ObjectValue', but the variables are in another object.
		/// </summary>
		/// <param name="call">The current data call.</param>
		/// <returns>The first variable handler or null if none is found.</returns>
		public VariableHandler GetFirstHandler(IDataCall call)
		{
			// Local
			if (ListVariableOrigin.Local == origin
				|| ListVariableOrigin.LocalList == origin)
			{
				// Returned as is, so this can be null when the call carries no local variables.
				return call.Variables;
			}

			// Global
			else if (ListVariableOrigin.Global == origin
				|| ListVariableOrigin.GlobalList == origin)
			{
				return Maki.Game.Variables;
			}

			// Object
			else if (ListVariableOrigin.Object == origin
				|| ListVariableOrigin.ObjectList == origin)
			{
				// The object's handlers are collected into a temporary pooled list, the first one
				// is kept, and the list is returned to the pool before returning, e.g. three found
				// handlers give the first of the three.
				VariableHandler ret = null;
				List<VariableHandler> pHandlers = Maki.Pooling.VariableHandlerLists.Get();
				fromObject.GetObjectVariables(call, pHandlers, objectScope);
				if (pHandlers.Count > 0)
				{
					ret = pHandlers[0];
				}
				Maki.Pooling.VariableHandlerLists.Add(pHandlers);
				return ret;
			}

			// Object ID
			else if (ListVariableOrigin.ObjectID == origin
				|| ListVariableOrigin.ObjectIDList == origin)
			{
				// Same lookup GetHandlers uses, so both methods agree on the handler for a given
				// ID.
				return Maki.Game.GetObjectVariables(objectID.GetValue(call));
			}

			// Selected Data
			else if (ListVariableOrigin.SelectedData == origin
				|| ListVariableOrigin.SelectedDataList == origin)
			{
				// The first non-null handler any selected data entry yields for the key wins;
				// later entries are not asked.
				List<SelectedDataHandler> pSelectedData = selectedData.GetHandlers(call);
				if (pSelectedData.Count > 0)
				{
					string pKey = selectedData.key.GetValue(call);

					for (int i = 0; i < pSelectedData.Count; ++i)
					{
						if (pSelectedData[i] != null)
						{
							VariableHandler ret = pSelectedData[i].GetVariableHandler(pKey, objectScope);
							if (ret != null)
							{
								// The pooled list is returned on this early exit as well as on the
								// fall-through below.
								Maki.Pooling.SelectedDataHandlerLists.Add(pSelectedData);
								return ret;
							}
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(pSelectedData);
			}
			// Reached after a selected data search that found nothing, or for an origin none of
			// the branches covers.
			return null;
		}
		#endregion

		#region Methods: Get
		#region Methods: Get: String
		/// <summary>
		/// Reads the list entry that listOrigin and listIndex select, or the plain variable for
		/// single origins; a list origin on a handler without lists gives an empty string, and
		/// handler itself must not be null.
		/// </summary>
		public string GetString(IDataCall call, VariableHandler handler, string key)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return handler.Lists.GetString(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetString(key);
			}
			return "";
		}
		#endregion

		#region Methods: Get: Bool
		/// <summary>
		/// Same branching as GetString; a list origin on a handler without lists gives false.
		/// </summary>
		public bool GetBool(IDataCall call, VariableHandler handler, string key)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return handler.Lists.GetBool(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetBool(key);
			}
			return false;
		}
		#endregion

		#region Methods: Get: Int
		/// <summary>
		/// Same branching as GetString; a list origin on a handler without lists gives 0.
		/// </summary>
		public int GetInt(IDataCall call, VariableHandler handler, string key)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return handler.Lists.GetInt(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetInt(key);
			}
			return 0;
		}
		#endregion

		#region Methods: Get: Float
		/// <summary>
		/// Same branching as GetString; a list origin on a handler without lists gives 0.
		/// </summary>
		public float GetFloat(IDataCall call, VariableHandler handler, string key)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return handler.Lists.GetFloat(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetFloat(key);
			}
			return 0;
		}
		#endregion

		#region Methods: Get: Vector3
		/// <summary>
		/// Same branching as GetString; a list origin on a handler without lists gives
		/// Vector3.zero.
		/// </summary>
		public Vector3 GetVector3(IDataCall call, VariableHandler handler, string key)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return handler.Lists.GetVector3(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetVector3(key);
			}
			return Vector3.zero;
		}
		#endregion
		#endregion

		#region Methods: Check
		#region Methods: Check: String
		/// <summary>
		/// Passes when the key exists (only tested if checkExist) and the comparison's result
		/// equals isValid, so isValid false inverts it; e.g. checkExist true with the key missing
		/// gives false whatever isValid is, and a list origin without lists always gives false.
		/// </summary>
		public bool CheckString(IDataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, string value, StringValueCheck type)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsString(key))
						&& isValid == handler.Lists.CheckString(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsString(key))
					&& isValid == handler.CheckString(key, value, type);
			}
			return false;
		}
		#endregion

		#region Methods: Check: Bool
		/// <summary>
		/// No comparison value: the stored bool itself is compared with isValid, e.g. isValid true
		/// passes only when the variable is true.
		/// </summary>
		public bool CheckBool(IDataCall call, VariableHandler handler, bool checkExist, bool isValid, string key)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsBool(key))
						&& isValid == handler.Lists.GetBool(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsBool(key))
					&& isValid == handler.GetBool(key);
			}
			return false;
		}
		#endregion

		#region Methods: Check: Value
		/// <summary>
		/// Same pattern as CheckString; value, value2 and type are forwarded unchanged to the
		/// handler's or list's integer check.
		/// </summary>
		public bool CheckInt(IDataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, int value, int value2, ValueCheckType type)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsInt(key))
						&& isValid == handler.Lists.CheckInt(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, value2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsInt(key))
					&& isValid == handler.CheckInt(key, value, value2, type);
			}
			return false;
		}

		/// <summary>
		/// Float version of CheckInt, with value and value2 forwarded to the float check.
		/// </summary>
		public bool CheckFloat(IDataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, float value, float value2, ValueCheckType type)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsFloat(key))
						&& isValid == handler.Lists.CheckFloat(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, value2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsFloat(key))
					&& isValid == handler.CheckFloat(key, value, value2, type);
			}
			return false;
		}

		/// <summary>
		/// Forwards a vector with two distances in place of two values; existence is tested with
		/// the Vector3 key check.
		/// </summary>
		public bool CheckVector3(IDataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, Vector3 value, float distance, float distance2, ValueCheckType type)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsVector3(key))
						&& isValid == handler.Lists.CheckVector3(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, distance, distance2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsVector3(key))
					&& isValid == handler.CheckVector3(key, value, distance, distance2, type);
			}
			return false;
		}
		/// <summary>
		/// Tests one component chosen by axis against value and value2, while existence still uses
		/// the Vector3 key check for the whole key.
		/// </summary>
		public bool CheckAxisVector3(IDataCall call, VariableHandler handler, bool checkExist, bool isValid, AxisType axis, string key, float value, float value2, ValueCheckType type)
		{
			if (IsList)
			{
				if (handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsVector3(key))
						&& isValid == handler.Lists.CheckAxisVector3(axis, key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, value2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsVector3(key))
					&& isValid == handler.CheckAxisVector3(axis, key, value, value2, type);
			}
			return false;
		}
		#endregion
		#endregion

		/// <summary>
		/// Display text: the object, object ID or selected data source for those origins, an empty
		/// string when that source is null, and otherwise the origin's enum name.
		/// </summary>
		public override string ToString()
		{
			if (ListVariableOrigin.Object == origin
				|| ListVariableOrigin.ObjectList == origin)
			{
				return fromObject != null ? fromObject.ToString() : "";
			}
			else if (ListVariableOrigin.ObjectID == origin
				|| ListVariableOrigin.ObjectIDList == origin)
			{
				return objectID != null ? objectID.ToString() : "";
			}
			else if (ListVariableOrigin.SelectedData == origin
				|| ListVariableOrigin.SelectedDataList == origin)
			{
				return selectedData != null ? selectedData.ToString() : "";
			}
			else
			{
				return origin.ToString();
			}
		}

		/// <summary>
		/// Short suffix for the list selection, e.g. Index shows listIndex's text in brackets and
		/// Random shows "[?]"; any other selection value gives an empty string.
		/// </summary>
		public string GetListString()
		{
			if (listOrigin == VariableListGetType.Index)
				return "[" + listIndex.ToString() + "]";
			else if (VariableListGetType.Random == listOrigin)
				return "[?]";
			else if (VariableListGetType.Last == listOrigin)
				return "[>]";
			else if (VariableListGetType.Lowest == listOrigin)
				return "[min]";
			else if (VariableListGetType.Highest == listOrigin)
				return "[max]";
			else
				return "";
		}
		#endregion
	}
}
