/*
 * Describes where a variable lives (local call variables, global game variables, an object's
 * variable components, an object ID, or handlers stored in selected data) and resolves that choice
 * into variable handlers for a call. GetHandlers collects every matching handler into a list,
 * while GetFirstHandler returns just one, and both borrow lists from Maki.Pooling and hand them
 * back. The constructor and SetData set the field for the chosen origin, and ToString names the
 * source.
 */
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	public class VariableOrigin<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Variable Origin",
				"Select the origin of the variable:\n" +
				"- Local: Local variables are only used short-term, e.g. in a running schematic or while calculating a formula. " +
				"The variables will be gone once the local source is done (e.g. schematic ended). " +
				"Local variables can be shared, e.g. when a schematic calls a formula.\n" +
				"- Global: Global variables are persistent and available everywhere, everytime. " +
				"They can be saved in save games.\n" +
				"- Object: Object variables are bound to objects in the scene by an object ID (uses a game object). " +
				"They can be saved in save games.\n" +
				"- Object ID: Object variables are bound to objects in the scene by an object ID (uses an 'Object ID'). " +
				"They can be saved in save games.\n" +
				"- Selected Data: Variable handlers stored in selected data.",
				"")]
		public VariableOrigin origin = VariableOrigin.Global;

		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n" +
				"- Single: A single object variable component attached to the game object.\n" +
				"- In Children: A single object variable component attached to the game object or any child object.\n" +
				"- In Parent: A single object variable component attached to the game object or any parent object.\n" +
				"- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n" +
				"- All: All object variable components attached to the game object.\n" +
				"- All In Children: All object variable components attached to the game object and child objects.\n" +
				"- All In Parent: All object variable components attached to the game object and parent objects.\n" +
				"- All From Root: All object variable components attached to the game object's root and child objects (from the root).",
				"")]
		[EditorCondition("origin", VariableOrigin.Object)]
		[EditorCondition("origin", VariableOrigin.SelectedData)]
		[EditorEndCondition]
		public ComponentScope objectScope = ComponentScope.InChildren;

		[EditorCondition("origin", VariableOrigin.SelectedData)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedData<T> selectedData;

		[EditorCondition("origin", VariableOrigin.Object)]
		[EditorEndCondition]
		[EditorAutoInit]
		public T fromObject;

		[EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
		[EditorWidth(true)]
		[EditorCondition("origin", VariableOrigin.ObjectID)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<T> objectID;

		public VariableOrigin()
		{

		}

		/// <summary>
		/// Creates only the sub-setting the chosen origin uses. Local and Global need none, and for
		/// the other origins the unused fields stay null.
		/// </summary>
		public VariableOrigin(VariableOrigin origin)
		{
			this.origin = origin;
			if (VariableOrigin.SelectedData == this.origin)
			{
				selectedData = new SelectedData<T>();
			}
			else if (VariableOrigin.Object == this.origin)
			{
				fromObject = new T();
			}
			else if (VariableOrigin.ObjectID == this.origin)
			{
				objectID = new StringValue<T>("");
			}
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// When origin is ObjectID and the data holds a plain string under 'objectID', that
			// string replaces the loaded objectID as a new StringValue.
			if (VariableOrigin.ObjectID == origin && data.Contains<string>("objectID"))
			{
				string str = "";
				data.Get<string>("objectID", ref str);
				objectID = new StringValue<T>(str);
			}
		}

		public bool IsSameObject(T check)
		{
			// The origin is tested first, so fromObject is only touched for Object origin.
			return VariableOrigin.Object == origin && fromObject.Equals(check);
		}

		public List<VariableHandler> GetHandlers(IDataCall call)
		{
			// The list comes from the pool and is handed to the caller, who returns it, as
			// VariableListContains.Check does.
			List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();
			GetHandlers(ref handlers, call);
			return handlers;
		}

		/// <summary>
		/// Appends to handlers without clearing it, so several origins can fill one list.
		/// </summary>
		public void GetHandlers(ref List<VariableHandler> handlers, IDataCall call)
		{
			if (origin == VariableOrigin.Local)
			{
				// A call without local variables adds nothing rather than a null entry.
				if (call.Variables != null)
				{
					handlers.Add(call.Variables);
				}
			}
			else if (VariableOrigin.Global == origin)
			{
				handlers.Add(Maki.Game.Variables);
			}
			else if (VariableOrigin.Object == origin)
			{
				fromObject.GetObjectVariables(call, handlers, objectScope);
			}
			else if (VariableOrigin.ObjectID == origin)
			{
				handlers.Add(Maki.Game.GetObjectVariables(objectID.GetValue(call)));
			}
			else if (VariableOrigin.SelectedData == origin)
			{
				// The key is resolved only when there are data handlers, and null entries are
				// skipped. The borrowed list goes back to its pool after use.
				List<SelectedDataHandler> dataHandlers = selectedData.GetHandlers(call);
				if (dataHandlers.Count > 0)
				{
					string key = selectedData.key.GetValue(call);
					for (int i = 0; i < dataHandlers.Count; ++i)
					{
						if (dataHandlers[i] != null)
						{
							dataHandlers[i].GetVariableHandlers(key, ref handlers, objectScope);
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(dataHandlers);
			}
		}

		/// <summary>
		/// Returns one handler, or null when the origin yields none; Local returns call.Variables
		/// as it is, which may be null.
		/// </summary>
		public VariableHandler GetFirstHandler(IDataCall call)
		{
			if (origin == VariableOrigin.Local)
			{
				return call.Variables;
			}
			else if (VariableOrigin.Global == origin)
			{
				return Maki.Game.Variables;
			}
			else if (VariableOrigin.Object == origin)
			{
				VariableHandler handler = null;
				// A temporary pooled list is filled and its first entry kept; the list is returned
				// to the pool before the handler is returned.
				List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();
				fromObject.GetObjectVariables(call, handlers, objectScope);
				if (handlers.Count > 0)
				{
					handler = handlers[0];
				}
				Maki.Pooling.VariableHandlerLists.Add(handlers);
				return handler;
			}
			else if (VariableOrigin.ObjectID == origin)
			{
				return Maki.Game.GetObjectVariables(objectID.GetValue(call));
			}
			else if (VariableOrigin.SelectedData == origin)
			{
				List<SelectedDataHandler> dataHandlers = selectedData.GetHandlers(call);
				if (dataHandlers.Count > 0)
				{
					string key = selectedData.key.GetValue(call);
					for (int i = 0; i < dataHandlers.Count; ++i)
					{
						if (dataHandlers[i] != null)
						{
							// The first non-null handler wins, and the borrowed list is returned
							// to its pool on this early exit as well as after the loop.
							VariableHandler handler = dataHandlers[i].GetVariableHandler(key, objectScope);
							if (handler != null)
							{
								Maki.Pooling.SelectedDataHandlerLists.Add(dataHandlers);
								return handler;
							}
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(dataHandlers);
			}
			return null;
		}

		public override string ToString()
		{
			if (VariableOrigin.Object == origin)
			{
				return fromObject.ToString();
			}
			else if (VariableOrigin.ObjectID == origin)
			{
				return objectID.ToString();
			}
			else if (VariableOrigin.SelectedData == origin)
			{
				return selectedData.ToString();
			}
			// Local and Global have no settings to show, so the enum name is used.
			return origin.ToString();
		}
	}
}
