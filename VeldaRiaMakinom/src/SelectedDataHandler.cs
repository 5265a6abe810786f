using static VeldaRia.Makinom.Maki;
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{	
	///<summary>Handles runtime data for a schematic or action. Uses lists per key to handle many data objects.</summary>
	public class SelectedDataHandler
	{        
		/// <summary>
		/// Created lazily by the first Set, Add or Transfer, so every reader checks for null and
		/// treats a missing dictionary as empty.
		/// </summary>
		Dictionary<string, List<object>> selectedData = null;

		/// <summary>
		/// Backing delegate for DataChanged; FireChanged checks it for null so no subscriber is
		/// required.
		/// </summary>
		Notify dataChangedHandler = null; ///<summary>Event for when selected data changed.</summary>
		public event Notify DataChanged
		{
			add { dataChangedHandler += value; }
			remove { dataChangedHandler -= value; }
		}	

		///<summary>Constructor</summary>
		public SelectedDataHandler()
		{			
		}

        ///<summary>Constructor init with one list.</summary>
        public SelectedDataHandler(string key, object data)
        {            
            // Set creates the dictionary and fires DataChanged, though no one can have subscribed
            // yet inside the constructor.
            Change(key, data, ListChangeType.Set);
        }
        
        ///<summary>Constructor copying from another SelectedDataHandler.</summary>
        public SelectedDataHandler(SelectedDataHandler copy)
        {        	
        	// Copies entries into a new handler; the lists are pooled copies, not shared with the
        	// source handler.
        	Transfer(copy);
        }
		
		///<summary>Fire event for when seleted data changed.</summary>
		public void FireChanged()
		{
			// Raised once per Clear or Change call, not per object added or removed.
			if(dataChangedHandler != null) dataChangedHandler.Invoke();
		}

		///<summary>The keys count.</summary>
        public int Count => selectedData != null ? selectedData.Count : 0;

        ///<summary>The count of a key.</summary>
        public int GetCount(string key)
        {
        	List<object> data;
        	// A missing key and an empty dictionary both count as zero.
        	if (selectedData != null && selectedData.TryGetValue(key, out data)) return data.Count;
        	return 0;			
        }

        ///<summary>If the key exists.</summary>
        public bool ContainsKey(string key)
        {
        	return selectedData != null && selectedData.ContainsKey(key);
        }
                
        ///<summary>Init with one list. Clears all.</summary>
        public void Init(string key, object data)
        {
        	// Clears first so the handler ends up holding only the given key, and fires
        	// DataChanged if anything was removed.
        	if(selectedData != null) Clear();
            Change(key, data, ListChangeType.Set);
        }

        ///<summary>Clears all.</summary>
        public void Clear()
        {
            // An empty or never-filled handler does nothing here and fires no event.
            if (selectedData != null && selectedData.Count > 0)
            {
                // The lists go back to the pool, so callers must not keep references returned by
                // Get after a Clear.
                foreach(List<object> list in selectedData.Values) Maki.Pooling.ObjectLists.Add(list);
                selectedData.Clear();

                FireChanged();
            }
        }

        ///<summary>Add all non existing data from the given handler.</summary>
        public void Transfer(SelectedDataHandler handler)
        {
        	// Merges rather than replaces: existing keys keep their objects and get the others
        	// appended, so duplicates are possible. Fires no DataChanged.
        	if(handler.selectedData != null)
        	{
        		if(selectedData == null) selectedData = new Dictionary<string, List<object>>();

        		foreach(KeyValuePair<string, List<object>> pair in handler.selectedData)
        		{
        			List<object> data;
		            if (!selectedData.TryGetValue(pair.Key, out data))
		            {		            	
		            	// A fresh pooled list per key keeps the source handler's lists unshared,
		            	// so clearing one handler never empties the other.
		            	data = Maki.Pooling.ObjectLists.Get();
		                selectedData.Add(pair.Key, data);
		            }		            
		            data.AddRange(pair.Value);
        		}
        	}
        }
        
        ///<summary>Gets the raw list for a key.</summary>  
        public List<object> Get(string key)
        {        
            List<object> data;
            // Returns the live stored list, not a copy; it stays valid only until the key is
            // cleared or emptied.
            if (selectedData != null && selectedData.TryGetValue(key, out data)) return data;
            return null;
        }

        ///<summary>Gets the raw list for a key, saves it in a given list.</summary>  
        public void Get(string key, ref List<object> add)
        {
            List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data))
            {
            	// Appends to the caller's list without clearing it, so several keys or handlers
            	// can be collected into one list.
            	for(int i = 0; i  < data.Count; i++) add.Add(data[i]);
            }
        }        

        ///<summary>Change a list entry by key.</summary>        
        public void Change(string key, object data, ListChangeType changeType)
        {	
            // Clear removes the whole key regardless of data and fires only when the key existed.
            if (ListChangeType.Clear == changeType)
            {            
            	List<object> changeData;
                if (selectedData != null && selectedData.TryGetValue(key, out changeData))
                {
                	// Returned to the pool before the key is dropped, so nothing else may still
                	// hold this list.
                	Maki.Pooling.ObjectLists.Add(changeData);
                	
                    selectedData.Remove(key);
                    FireChanged();
                }
            }
            else if (ListChangeType.Set == changeType)
            {
            	if(selectedData == null) selectedData = new Dictionary<string, List<object>>();
                
                List<object> changeData;
                // The existing list is reused and emptied instead of being replaced by a new
                // pooled one.
                if(selectedData.TryGetValue(key, out changeData)) changeData.Clear();
                else
                {
                	changeData = Maki.Pooling.ObjectLists.Get();
                	selectedData.Add(key, changeData);
                }                
                // A list argument is flattened into its elements, so setting [a, b] stores two
                // entries, not one list object.
                if (data is System.Collections.IList)
                {
					System.Collections.IList list = (System.Collections.IList)data;
					for(int i = 0; i < list.Count; i++) changeData.Add(list[i]);
                }
                else changeData.Add(data);
                
                FireChanged();
            }
            else if (changeType == ListChangeType.Add)
            {
            	if(selectedData == null) selectedData = new Dictionary<string, List<object>>();
                
                List<object> setData;
                if(!selectedData.TryGetValue(key, out setData))
                {
                	setData = Maki.Pooling.ObjectLists.Get();
                	selectedData.Add(key, setData);
                }                
                // Same flattening as Set, but appended to what is already stored; duplicates are
                // not filtered.
                if (data is System.Collections.IList)
                {
					System.Collections.IList list = (System.Collections.IList)data;
					for(int i = 0; i < list.Count; i++) setData.Add(list[i]);
                }
                else setData.Add(data);
                
                FireChanged();
            }
            else if (ListChangeType.Remove == changeType)
            {
            	List<object> removeData;
                if (selectedData != null && selectedData.TryGetValue(key, out removeData))
                {
                	if (data is System.Collections.IList)
                	{
						System.Collections.IList list = (System.Collections.IList)data;
						// List.Remove drops only the first match, so an object added twice needs
						// two removals.
						for(int i = 0; i < list.Count; i++) removeData.Remove(list[i]);
                	}
                	else removeData.Remove(data);
                	
                	// An emptied list drops its key, so ContainsKey turns false once the last
                	// object is removed.
                	if(removeData.Count == 0)
                	{
                		Maki.Pooling.ObjectLists.Add(removeData);
                		selectedData.Remove(key);
                	}

					// Fires even when nothing matched, as long as the key existed.
					FireChanged();
                }
            }
        }
        
		///<summary>Gets the variable handler for a key.</summary>        
        public VariableHandler GetVariableHandler(string key, ComponentScope scope)
        {        	
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) return SelectedDataHelper.GetVariableHandler(data, scope);            	
            return null;
        }
        
        ///<summary>Gets variables handler for a key.</summary>
        public List<VariableHandler> GetVariableHandlers(string key, ComponentScope scope)
        {
            // The returned list comes from a pool; the caller can hand it back when done.
            List<VariableHandler> variables = Maki.Pooling.VariableHandlerLists.Get();
            GetVariableHandlers(key, ref variables, scope);            
            return variables;
        }

        ///<summary>Gets variables handlers for a key, saves it in a given list.</summary>
        public void GetVariableHandlers(string key, ref List<VariableHandler> list, ComponentScope scope)
        {
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) SelectedDataHelper.GetVariableHandlers(data, ref list, scope);
        }        

        ///<summary>Gets variables handlers for a key, does not create new instances if no variable handler could be found.</summary>
        public List<VariableHandler> GetOnlyVariableHandlers(string key)
        {
            List<VariableHandler> variables = Maki.Pooling.VariableHandlerLists.Get();
            GetOnlyVariableHandlers(key, ref variables);
            return variables;
        }

        ///<summary>Gets variables handlers for a key, does not create new instances if no variable handler could be found, saves it in a given list.</summary>
        public void GetOnlyVariableHandlers(string key, ref List<VariableHandler> list)
        {
        	List<object> data;
			if (selectedData != null && selectedData.TryGetValue(key, out data)) SelectedDataHelper.GetOnlyVariableHandlers(data, ref list);
		}
        
		///<summary>Gets one game object for a key.</summary>
        public GameObject GetGameObject(string key)
        {
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) return SelectedDataHelper.GetGameObject(data);
            return null;
        }

        ///<summary>Gets one game object for a key, does not create new instances if no game object can be found.</summary>
        public GameObject GetOnlyGameObject(string key)
        {
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) return SelectedDataHelper.GetOnlyGameObject(data);            
            return null;
        }
        
        ///<summary>Gets game objects for a key.</summary>
        public List<GameObject> GetGameObjects(string key)
        {
            // Pooled list like GetVariableHandlers; empty when the key is missing, never null.
            List<GameObject> gameObjects = Maki.Pooling.GameObjectLists.Get();
            GetGameObjects(key, ref gameObjects);
            return gameObjects;
        }

        ///<summary>Gets game objects for a key, saves it in a given list.</summary>
        public void GetGameObjects(string key, ref List<GameObject> list)
        {
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) SelectedDataHelper.GetGameObjects(data, ref list);
        }

        ///<summary>Gets game objects for a key, does not create new instances if no game object can be found.</summary>
        public List<GameObject> GetOnlyGameObjects(string key)
        {
            List<GameObject> gameObjects = Maki.Pooling.GameObjectLists.Get();
            GetOnlyGameObjects(key, ref gameObjects);
            return gameObjects;
        }

        ///<summary>Gets game objects for a key, does not create new instances if no game object can be found, saves it in a given list.</summary>
        public void GetOnlyGameObjects(string key, ref List<GameObject> list)
        {
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) SelectedDataHelper.GetOnlyGameObjects(data, ref list);
        }

        ///<summary>Gets a component for a key.</summary>
        public Component GetComponent(string key, ComponentScope scope, string componentName)
        {
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) return SelectedDataHelper.GetComponent(data, scope, componentName);
            return null;
        }

		///<summary>Gets a single component for a key.</summary>
        public T GetComponent<T>(string key, ComponentScope scope) where T : Component
        {
            List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) return SelectedDataHelper.GetComponent<T>(data, scope);
            return default(T);
        }              

        ///<summary>Gets components for a key.</summary>
        public List<Component> GetComponents(string key, ComponentScope scope, string componentName)
        {            
            // Unlike the variable and game object lists, component lists are allocated fresh
            // rather than pooled.
            List<Component> components = new List<Component>();
            GetComponents(key, ref components, scope, componentName);
            return components;
        }

        ///<summary>Gets components for a key, saves it in a given list.</summary>
        public void GetComponents(string key, ref List<Component> list, ComponentScope scope, string componentName)
        {            
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) SelectedDataHelper.GetComponents(data, ref list, scope, componentName);
        }
        
        ///<summary>Gets components of a type for a key.</summary>
        public List<T> GetComponents<T>(string key, ComponentScope scope) where T : Component
        {            
            List<T> components = new List<T>();
            GetComponents<T>(key, ref components, scope);
            return components;
        }
        
        ///<summary>Gets components of a type for a key, saves it in a given list.</summary>
        public void GetComponents<T>(string key, ref List<T> list, ComponentScope scope) where T : Component
        {            
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) SelectedDataHelper.GetComponents(data, ref list, scope);
        }
                      
        ///<summary>Gets components of a key.</summary>
        public List<Component> GetOnlyComponents(string key)
        {            
            List<Component> components = new List<Component>();
            GetOnlyComponents(key, ref components);
            return components;
        }

        ///<summary>Gets components of a key, saves it in a given list.</summary>
        public void GetOnlyComponents(string key, ref List<Component> list)
        {         
        	List<object> data;
            if (selectedData != null && selectedData.TryGetValue(key, out data)) SelectedDataHelper.GetOnlyComponents(data, ref list);                       
        }
    }
}
