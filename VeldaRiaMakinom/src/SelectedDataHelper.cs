using System.Collections.Generic;
using System;
using static VeldaRia.Makinom.Maki;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	///<summary>Helper class for selected data of all kind.</summary>
	public static class SelectedDataHelper
	{
		///<summary>Default data key for actions and UI.</summary>
        public static string Action = "action"; 		
		///<summary>Custom data key for actions and UI.</summary>
        public static string UI = "ui";
        
        ///<summary>Creates the SelectedDataHandler containting the given object. Will return null if data was null.</summary>
        public static SelectedDataHandler CreateSelectedData(string key, object data)
        {        
            // Null data yields no handler at all, so callers must check for null before use.
            if(data != null) return new SelectedDataHandler(key, data);
            return null;
        }

        ///<summary>Gets one VariableHandler from a list of objects, as supported by selectedData.</summary>
        public static VariableHandler GetVariableHandler(List<object> data, ComponentScope scope)
        {
			if (data != null)
			{
	            for (int i = 0; i < data.Count; i++)
	            {
	                // Returns the first match in list order; the branch order also decides which
	                // kind wins inside a single entry.
	                if (data[i] is VariableHandler) return (VariableHandler)data[i];
	                else if(data[i] is IVariableSource)
	                {
	                	VariableHandler source = ((IVariableSource)data[i]).Variables;
						// A source with no variables does not end the search; the loop moves on to
						// later entries.
						if(source != null) return source;	                	
	                }
	                else if (data[i] is ObjectVariablesComponent) return ((ObjectVariablesComponent)data[i]).Handler;
	                else if (data[i] is GameObject)
	                {
	                	// Single scopes ask for one component; the others fetch all of them and
	                	// take the first non-null one.
	                	if(ComponentHelper.IsSingleScope(scope))
	                	{
	                		ObjectVariablesComponent ovc = ComponentHelper.GetSingle<ObjectVariablesComponent>((GameObject)data[i], scope);
	                		if(ovc != null) return ovc.Handler;
	                	}
		                else
		                {
		                	ObjectVariablesComponent[] all = ComponentHelper.GetAll<ObjectVariablesComponent>((GameObject)data[i], scope);
		                	if(all != null)
		                	{
		                		for(int j = 0; j < all.Length; j++)
		                		{
		                			if(all[j] != null) return all[j].Handler;
		                		}
		                	}
		                }
	                }
	                else
	                {
	                	//external
						for(int j = 0; j < MakiExtensionCalls.SelectedDataHelper_GetVariableHandler.Count; j++)
                        {
                        	// Unknown entry types go to registered extension callbacks; the first
                        	// non-null result wins.
                        	VariableHandler handler = MakiExtensionCalls.SelectedDataHelper_GetVariableHandler[j](data[i], scope);
                        	if(handler != null) return handler;
                        }
	                }
	            }
	        }
            return null;
        }

		///<summary>Gets all VariableHandler from a list of objects, as supported by selectedData.</summary>
        public static void GetVariableHandlers(List<object> data, ref List<VariableHandler> handlers, ComponentScope scope)
        {
			if (data != null)
			{           
	            for (int i = 0; i < data.Count; i++)
	            {
	                if (data[i] is VariableHandler)
	                {
	                	VariableHandler newHandler = (VariableHandler)data[i];
	                	// Duplicates are skipped so a handler reached through several entries
	                	// appears once.
	                	if(!handlers.Contains(newHandler)) handlers.Add(newHandler);
	                }
	                else if(data[i] is IVariableSource)
	                {
	                	VariableHandler add = ((IVariableSource)data[i]).Variables;
	                	// This branch adds without the Contains check, so a source's handler can
	                	// appear more than once.
	                	if(add != null) handlers.Add(add);
	                }
	                else if (data[i] is ObjectVariablesComponent)
	                {
	                	VariableHandler newHandler = ((ObjectVariablesComponent)data[i]).Handler;
	                	if(!handlers.Contains(newHandler)) handlers.Add(newHandler);
	                }
	                else if (data[i] is GameObject)
	                {
	                	if(ComponentHelper.IsSingleScope(scope))
	                	{
	                		ObjectVariablesComponent single = ComponentHelper.GetSingle<ObjectVariablesComponent>((GameObject)data[i], scope);
	                		if (single != null && !handlers.Contains(single.Handler)) handlers.Add(single.Handler);
	                	}
		                else
		                {
		                	ObjectVariablesComponent[] all = ComponentHelper.GetAll<ObjectVariablesComponent>((GameObject)data[i], scope);
		                	if(all != null)
		                	{
		                		// Elements of the array are not null-checked here, unlike the
		                		// single-scope branch.
		                		for(int j = 0; j < all.Length; j++) if (!handlers.Contains(all[j].Handler)) handlers.Add(all[j].Handler);
		                	}
		                }
	                }
	                else
	                {
	                	//external
                        for(int j = 0; j < MakiExtensionCalls.SelectedDataHelper_GetVariableHandlers.Count; j++) MakiExtensionCalls.SelectedDataHelper_GetVariableHandlers[j](data[i], ref handlers, scope);
	                }
	            }
	        }
        } 
        
        ///<summary>Gets VariableHandler of type VariableHandler from a list of objects, as supported by selectedData.</summary>
        public static void GetOnlyVariableHandlers(List<object> data, ref List<VariableHandler> handlers)
        {
			if (data != null)
			{
	            for (int i = 0; i < data.Count; i++)
	            {
	            	if(data[i] is VariableHandler)
	            	{
	                	VariableHandler newHandler = (VariableHandler)data[i];
	                	if(!handlers.Contains(newHandler)) handlers.Add(newHandler);
	            	}
	            }
	        }
        }        
        
		///<summary>Gets one GameObject from a list of objects, as supported by selectedData.</summary>
        public static GameObject GetGameObject(List<object> data)
        {
			if (data != null)
			{
	            for (int i = 0; i < data.Count; i++)
	            {
	                // A component stands in for its game object; the first usable entry wins.
	                if (data[i] is GameObject) return (GameObject)data[i];
	                else if (data[i] is Component) return ((Component)data[i]).gameObject;
	                else
	                {
	                	//external
						for(int j = 0; j < MakiExtensionCalls.SelectedDataHelper_GetGameObject.Count; j++)
                        {
							GameObject add = MakiExtensionCalls.SelectedDataHelper_GetGameObject[j](data[i]);
							// Uses Unity's bool conversion, so destroyed objects also count as
							// missing.
							if(add) return add;
                        }
	                }
	            }
			}
            return null;
        }
        
        ///<summary>Gets one GameObject of type GameObject from a list of objects, as supported by selectedData.</summary>
        public static GameObject GetOnlyGameObject(List<object> data)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    // Only raw GameObject entries count; components and extension types are
                    // ignored.
                    if (data[i] is GameObject) return (GameObject)data[i];
                }
            }
            return null;
        }

		///<summary>Gets all GameObject from a list of objects, as supported by selectedData.</summary>
        public static void GetGameObjects(List<object> data, ref List<GameObject> gameObjects)
        {
			if (data != null)
			{            
	            for (int i = 0; i < data.Count; i++)
	            {
	                // One game object per entry; several components on one object add that object
	                // several times.
	                if (data[i] is GameObject) gameObjects.Add((GameObject)data[i]);
	                else if (data[i] is Component) gameObjects.Add(((Component)data[i]).gameObject);
	                else
	                {
	                	//external
                        for(int j = 0; j < MakiExtensionCalls.SelectedDataHelper_GetGameObjects.Count; j++) MakiExtensionCalls.SelectedDataHelper_GetGameObjects[j](data[i], ref gameObjects);
	                }
	            }
			}
        }               

        ///<summary>Gets all GameObject of type GameObject from a list of objects, as supported by selectedData.</summary>
        public static void GetOnlyGameObjects(List<object> data, ref List<GameObject> gameObjects)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject) gameObjects.Add((GameObject)data[i]);
                }
            }
        }

		///<summary>Gets one Component from a list of objects, as supported by selectedData.</summary>
        public static Component GetComponent(List<object> data, ComponentScope scope, string componentName)
        {
            if (data != null)
            {
	            for (int i = 0; i < data.Count; i++)
	            {
	                // The first game object ends the search even if it has no matching component,
	                // giving null.
	                if (data[i] is GameObject) return ComponentHelper.GetSingle((GameObject)data[i], scope, componentName);
	                else if (data[i] is Component)
	                {
	                	// Resolved per entry from the name; the result is used without a null
	                	// check.
	                	Type componentNameType = ReflectionHandler.GetTypeOrInterface(componentName, typeof(Component));
						if (componentNameType.IsAssignableFrom(data[i].GetType())) return (Component)data[i];
	                }
	            }
	        }
            return null;
        }
        
        ///<summary>Gets one Component of type T from a list of objects, as supported by selectedData.</summary>
        public static T GetComponent<T>(List<object> data, ComponentScope scope) where T : Component
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                	// As in the named version, the first game object ends the search, matching or
                	// not.
                	if (data[i] is GameObject) return ComponentHelper.GetSingle<T>((GameObject)data[i], scope);
                    else if (data[i] is T) return (T)data[i];
                }

            }
            return default(T);
        }

		///<summary>Gets all Component from a list of objects, as supported by selectedData.</summary>
        public static void GetComponents(List<object> data, ref List<Component> components, ComponentScope scope, string componentName)
        {
			if (data != null)
			{
	            for (int i = 0; i < data.Count; i++)
	            {
	                if (data[i] is GameObject)
	                {
	                	Component[] all = ComponentHelper.GetAll((GameObject)data[i], scope, componentName);
	                	if (all != null)
		                {
		                    for (int j = 0; j < all.Length; j++)
		                    {
		                        // Unity's bool conversion drops destroyed components as well as
		                        // null ones.
		                        if (all[j]) components.Add(all[j]);
		                    }
		                }
	                }
	                else if (data[i] is Component)
	                {
	                	Type componentNameType = ReflectionHandler.GetTypeOrInterface(componentName, typeof(Component));
						if (componentNameType.IsAssignableFrom(data[i].GetType())) components.Add((Component)data[i]);
	                }
	            }
	        }
        }        

		///<summary>Gets all Component of type T from a list of objects, as supported by selectedData.</summary>
        public static void GetComponents<T>(List<object> data, ref List<T> components, ComponentScope scope) where T : Component
        {
			if (data != null)
			{
	            for (int i = 0; i < data.Count; i++)
	            {
	                if (data[i] is GameObject)
	                {
	                	T[] all = ComponentHelper.GetAll<T>((GameObject)data[i], scope);
	                	if (all != null)
		                {
		                    for (int j = 0; j < all.Length; j++)
		                    {
		                        if (all[j] != null) components.Add(all[j]);
		                    }
		                }
	                }
	                else if (data[i] is T) components.Add((T)data[i]);
	            }
	        }
        }

        ///<summary>Gets all Component of type Component from a list of objects, as supported by selectedData.</summary>
        public static void GetOnlyComponents(List<object> data, ref List<Component> components)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                	if (data[i] is Component) components.Add((Component)data[i]);
                }
            }
        }
        
		///<summary>Returns the first object of a given type in the list.</summary>
        public static T GetFirst<T>(List<object> data)
        {
			if (data != null)
			{
	            for (int i = 0; i < data.Count; i++)
	            {
	            	// A null entry never matches the is test, so nulls are skipped.
	            	if(data[i] is T) return (T)data[i];
	            }
	        }
            return default(T);
        }
        
		///<summary>Returns all object of a given type in the list.</summary>
        public static List<T> Get<T>(List<object> data)
        {
            List<T> dataList = new List<T>();
            Get(data, ref dataList);
            return dataList;
        }

        ///<summary>Returns all object of a given type in the list, saves it in a given list.</summary>
        public static void Get<T>(List<object> data, ref List<T> dataList)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is T) dataList.Add((T)data[i]);
                }
			}
        }
        
        ///<summary>Returns the first object of a given class in the list.</summary>
        public static object GetFirstClass(List<object> data, string className)
        {
            if (data != null)
            {
                // An unresolved class name yields no results rather than an exception.
                Type classType = ReflectionHandler.GetTypeOrInterface(className);
                if(classType != null)
                {
					for (int i = 0; i < data.Count; i++)
					{
	                    if(data[i] != null)
	                    {
		                    // IsAssignableFrom also accepts subclasses and implementers of an
		                    // interface.
		                    if(classType.IsAssignableFrom(data[i].GetType())) return data[i];
	                   	}
					}
				}
			}
            return null;			
        }

        ///<summary>Returns all object of a given class in the list.</summary>
        public static List<object> GetClass(List<object> data, string className)
        {
            List<object> dataList = new List<object>();
            GetClass(data, ref dataList, className);
            return dataList;
        }

        ///<summary>Returns all object of a given class in the list, saves it in a given list.</summary>
        public static void GetClass(List<object> data, ref List<object> dataList, string className)
        {
            if (data != null)
            {
                Type classType = ReflectionHandler.GetTypeOrInterface(className);
                if(classType != null)
                {
	                for (int i = 0; i < data.Count; i++)
	                {
	                    if(data[i] != null)
	                    {
		                    if(classType.IsAssignableFrom(data[i].GetType())) dataList.Add(data[i]);
	                   	}
	                }
	            }
            }        
        }
	}
}
