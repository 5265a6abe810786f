/*
 * Works out which SelectedDataHandler instances an editor-configured origin points at, then
 * applies reads, counts, clears and changes across all of them. The origin value picks the source:
 * Local uses the handler carried by the call, Global the game-wide handler, Object asks fromObject
 * to collect handlers using objectScope, and ObjectID looks up the handler for an ID resolved
 * against the call. Each operation fetches a pooled handler list through GetHandlers, skips null
 * entries, and returns the list to the pool before it exits. Equals and ToString look only at the
 * fields that belong to the chosen origin.
 */
using static VeldaRia.Makinom.Maki;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	///<summary>Origin for selected data.</summary>
	[HighlightSettings(5)]
	public class SelectedDataOrigin<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// Decides the branch taken in GetHandlers, Equals, IsSameObject and ToString; the other
		/// fields matter only for the matching origin.
		/// </summary>
		[EditorHelp
		(
			"Data Origin",
			"Select the origin of the data:\n" +
			"- Local: Local data is only used short-term, e.g. in a running schematic or while calculating a formula. The data will be gone once the local source is done (e.g. schematic ended). Local data can be shared, e.g. when a schematic calls a formula.\n" +
			"- Global: Global data is persistent and available everywhere, everytime.\n" +
			"- Object: Object data is bound to game objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n" +
			"- Object ID: Object data is bound to game objects in the scene by an object ID (uses an 'Object ID').",
			""
		)]
		public SelectedDataOriginType origin = SelectedDataOriginType.Local;
		/// <summary>
		/// Read only for the ObjectID origin, and resolved per call through GetValue(call), so one
		/// origin can reach different objects' data on different calls.
		/// </summary>
		[EditorHelp
		(
			"Object ID",
			"Define the object ID of the object variables.\nIf the object ID doesn't exist yet, it will be created.",
			""
		)]
		[EditorWidth(true)]
		[EditorCondition(nameof(origin), SelectedDataOriginType.ObjectID)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<T> objectID;
		/// <summary>
		/// Passed on only for the Object origin and compared in Equals only there; the ObjectID
		/// lookup does not use it.
		/// </summary>
		[EditorHelp
		(
			"Scope",
			"Select the scope of object variable components that will be used:\n" +
			"- Single: A single object variable component attached to the game object.\n" +
			"- In Children: A single object variable component attached to the game object or any child object.\n" +
			"- In Parent: A single object variable component attached to the game object or any parent object.\n" +
			"- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n" +
			"- All: All object variable components attached to the game object.\n" +
			"- All In Children: All object variable components attached to the game object and child objects.\n" +
			"- All In Parent: All object variable components attached to the game object and parent objects.\n" +
			"- All From Root: All object variable components attached to the game object's root and child objects (from the root).",
			""
		)]				
		[EditorEndCondition]
		public ComponentScope objectScope = ComponentScope.InChildren;
		/// <summary>
		/// Used only for the Object origin, where it collects handlers and takes part in comparison
		/// and ToString.
		/// </summary>
		[EditorCondition(nameof(origin), SelectedDataOriginType.Object)]
		[EditorAutoInit]
		public T fromObject;
					
		///<summary>Constructor</summary>
		public SelectedDataOrigin()
		{
		}

		///<summary>Sets the property from the data object.</summary>
        public override void SetData(DataObject data)
        {
			// The ObjectID test below reads origin after the base call, so whatever the base call
			// loads is what decides.
			base.SetData(data);
			
			if(SelectedDataOriginType.ObjectID == origin)
			{
				// Only a string entry named "objectID" replaces the field; when the entry is
				// missing, the current objectID is kept.
				if(data.Contains<string>("objectID"))
				{
					// Starts empty and is filled by Get through the ref argument.
					string id = "";
	                data.Get("objectID", ref id);
					objectID = new StringValue<T>(id);
				}
			}
        }

		///<summary>Checks if the origin is an object with the given object.</summary>
		public bool IsSameObject(T check)
		{
			if(SelectedDataOriginType.Object == origin)
			{
				// Unlike Equals, this ignores objectScope, so two Object origins with different
				// scopes can both match the same object.
				if(fromObject.Equals(check)) return true;
			}
			return false;
		}

        ///<summary>Compares the content of the origin with the given object.</summary>
        public override bool Equals(object obj)
        {
            SelectedDataOrigin<T> objectSelection = obj as SelectedDataOrigin<T>;
            // A null or any other type, including a SelectedDataOrigin with a different T, fails
            // this cast and ends at false.
            if (objectSelection != null)
            {
            	if(origin == objectSelection.origin)
            	{
	            	if(SelectedDataOriginType.Object == origin)
	            	{
	            		// Both scope and object must match; a mismatch in either falls through to
	            		// the final false.
	            		if (objectScope == objectSelection.objectScope && fromObject.Equals(objectSelection.fromObject)) return true;
	            	}
	                else if(SelectedDataOriginType.ObjectID == origin) return object.Equals(objectID, objectSelection.objectID);
	                else return true;
            	}
            }
            return false;
        }

		///<summary>Gets SelectedDataHandler handlers as definied by origin.</summary>
		public List<SelectedDataHandler> GetHandlers(IDataCall call)
		{
			// Pooled list; every caller below returns it with Maki.Pooling.SelectedDataHandlerLists.Add after
			// use.
			List<SelectedDataHandler> handlers = Maki.Pooling.SelectedDataHandlerLists.Get();
			GetHandlers(call, ref handlers);
			return handlers;
		}
		
		///<summary>Gets SelectedDataHandler handlers as definied by origin.</summary>
		public void GetHandlers(IDataCall call, ref List<SelectedDataHandler> handlers)
		{
        	// Local yields zero or one handler, Global and ObjectID add exactly one entry, and
        	// Object may add any number, including none.
        	if(SelectedDataOriginType.Local == origin)
        	{
        		// With no handler on the call, Local adds nothing, so every operation below
        		// becomes a no-op.
        		if(call.SelectedData != null) handlers.Add(call.SelectedData);
        	}
        	else if(SelectedDataOriginType.Global == origin) handlers.Add(Maki.Game.SelectedData);
        	else if(SelectedDataOriginType.Object == origin) fromObject.GetSelectedData(call, handlers, objectScope);
        	else if(SelectedDataOriginType.ObjectID == origin) handlers.Add(Maki.Game.GetObjectSelectedData(objectID.GetValue(call)));
        }
        
        ///<summary>Clear all selected data of the defined handlers.</summary>
        public void Clear(IDataCall call)
        {        
        	List<SelectedDataHandler> clearHandlers = GetHandlers(call);
        	for(int i = 0; i < clearHandlers.Count; i++)
        	{
        		// Entries added by Global or ObjectID are not null-checked when added, so each
        		// consumer skips nulls here.
        		if(clearHandlers[i] != null) clearHandlers[i].Clear();
        	}
        	Maki.Pooling.SelectedDataHandlerLists.Add(clearHandlers);
        }
        
        ///<summary>Clear a list of selected data of the defined handlers.</summary>
        public void Clear(IDataCall call, string selectedKey)
        {
        	List<SelectedDataHandler> clearHandlers = GetHandlers(call);
        	for(int i = 0; i < clearHandlers.Count; i++)
        	{
        		// A Clear change with null data removes the whole key list, and it fires
        		// DataChanged only on handlers that held the key.
        		if(clearHandlers[i] != null) clearHandlers[i].Change(selectedKey, null, ListChangeType.Clear);
        	}
        	Maki.Pooling.SelectedDataHandlerLists.Add(clearHandlers);
        }

        ///<summary>Gets the amount of selected data of the defined handlers.</summary>
		public int GetCount(IDataCall call, string selectedKey)
		{
			int count = 0;
        	List<SelectedDataHandler> countHandlers = GetHandlers(call);
        	for(int i = 0; i < countHandlers.Count; i++)
        	{
        		// Sums the handlers; for example, two Object handlers holding 2 and 3 entries
        		// under the key give 5.
        		if(countHandlers[i] != null) count += countHandlers[i].GetCount(selectedKey);
        	}
        	Maki.Pooling.SelectedDataHandlerLists.Add(countHandlers);
        	return count;
		}

        ///<summary>Gets a list of selected data as defined by the given handlers.</summary>
        public List<object> GetSelectedData(IDataCall call, string selectedKey)
        {
        	// A fresh list rather than a pooled one, so the caller owns it.
        	List<object> allData = new List<object>();
        	
        	List<SelectedDataHandler> getHandlers = GetHandlers(call);
        	for(int i = 0; i < getHandlers.Count; i++)
        	{
        		if(getHandlers[i] != null)
        		{
		            List<object> data = getHandlers[i].Get(selectedKey);
					// Copies the entries instead of handing out the handler's own list, so later
					// changes to the result leave the handlers untouched.
					if(data != null) allData.AddRange(data);
        		}
            }
        	Maki.Pooling.SelectedDataHandlerLists.Add(getHandlers);
            
			return allData;
		}
		
		///<summary>Gets data of type object as defined by the given handlers, only first instance.</summary>
		public object GetSelectedDataSingle(IDataCall call, string selectedKey)
		{
			List<SelectedDataHandler> getHandlers = GetHandlers(call);
			for(int i = 0; i < getHandlers.Count; i++)
        	{
        		if(getHandlers[i] != null)
        		{
		            // Handlers are checked in order, and the first one holding a non-empty list
		            // under the key supplies its first element.
		            List<object> data = getHandlers[i].Get(selectedKey);
		            if(data != null && data.Count > 0)
		            {
        				// Returns the pooled list before the early return as well.
        				Maki.Pooling.SelectedDataHandlerLists.Add(getHandlers);
    	        		return data[0];
	        		}
	        	}
            }
        	Maki.Pooling.SelectedDataHandlerLists.Add(getHandlers);
			return null;
		}

		///<summary>Gets delegate data as defined by the given handlers, only first instance.</summary>
		public D GetSelectedDataSingle<D>(IDataCall call, string selectedKey, GetSelectedDataSingle<D> getFunction) where D : class 
		{
			D data = default(D);
			List<SelectedDataHandler> getHandlers = GetHandlers(call);
			for(int i = 0; i < getHandlers.Count; i++)
        	{
        		if(getHandlers[i] != null)
        		{		        	
		            // The delegate receives the handler's raw list, which is null when the key is
		            // absent, so it must accept null.
		            data = getFunction(getHandlers[i].Get(selectedKey));
		            // Stops at the first handler whose result is not null.
		            if(data != null) break;
            	}
            }
        	Maki.Pooling.SelectedDataHandlerLists.Add(getHandlers);
			return data;
		}

        ///<summary>Gets delegate data as defined by the given handlers.</summary>
        public List<D> GetSelectedData<D>(IDataCall call, string selectedKey, GetSelectedData<D> getFunction)
        {
        	List<D> allData = new List<D>();

        	List<SelectedDataHandler> getHandlers = GetHandlers(call);
        	for(int i = 0; i < getHandlers.Count; i++)
        	{
        		// The delegate appends into allData, so results are concatenated in handler order.
        		if(getHandlers[i] != null) getFunction(getHandlers[i].Get(selectedKey), ref allData);
        	}
        	Maki.Pooling.SelectedDataHandlerLists.Add(getHandlers);
            
			return allData;
        } 

        ///<summary>Sets delegate data as defined by the given handlers, saves it in a given list.</summary>
        public void GetSelectedData<D>(ref List<D> list, IDataCall call, string selectedKey, GetSelectedData<D> getFunction)
        {
        	List<SelectedDataHandler> getHandlers = GetHandlers(call);
        	for(int i = 0; i < getHandlers.Count; i++)
        	{
        		// Appends to the caller's list without clearing it first.
        		if(getHandlers[i] != null) getFunction(getHandlers[i].Get(selectedKey), ref list);
        	}
        	Maki.Pooling.SelectedDataHandlerLists.Add(getHandlers);
        }

		///<summary>Changes a list entry by key.</summary>        
        public void Change(IDataCall call, string selectedKey, object data, ListChangeType changeType)
        {
        	List<SelectedDataHandler> changeHandlers = GetHandlers(call);
        	for(int i = 0; i < changeHandlers.Count; i++)
        	{
        		// Each handler receives the same change and fires its own DataChanged; with Set or
        		// Add, an IList argument is copied element by element into each handler's list.
        		if(changeHandlers[i] != null) changeHandlers[i].Change(selectedKey, data, changeType);
        	}
        	Maki.Pooling.SelectedDataHandlerLists.Add(changeHandlers);
        }

		///<summary>String definition.</summary>
        public override string ToString()
        {
            // Local and Global render as the enum name alone.
            if(SelectedDataOriginType.Object == origin) return fromObject.ToString();
            else if (SelectedDataOriginType.ObjectID == origin) return objectID.ToString();
            else return origin.ToString();
        }        
	}
}
