using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Formulas
{
	/// <summary>
	/// Selects the object a value in a formula uses. User and target are the formula objects of
	/// the formula call, which need not be game objects; the other types find game objects.
	/// </summary>
	[HighlightSettings(HighlightType.GameObject)]
	public class FormulaObjectSelection : BaseData, IObjectSelection
	{
		[EditorHelp("Object",
			"Select the object that will be used:" +
			"\n- User: The user of the formula." +
			"\n- Target: The target of the formula." +
			"\n- Player: The player. If there is no player, no object will be used." +
			"\n- Selected Data: Object(s) stored in selected data. If none is found, no object will be used." +
			"\n- Selected Object: The currently selected object." +
			"\n- Grid Root: The root game object of a grid." +
			"\n- Grid Cell: The game object(s) of grid cells.", "")]
		public FormulaObjectType type = FormulaObjectType.User;

		[EditorCondition("type", FormulaObjectType.SelectedData)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SelectedData<FormulaObjectSelection> selectedData;

		[EditorHelp("Grid Key", "The key used to store the grid.", "")]
		[EditorCondition("type", FormulaObjectType.GridRoot)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<FormulaObjectSelection> gridKey;

		[EditorCondition("type", FormulaObjectType.GridCell)]
		[EditorEndCondition]
		[EditorAutoInit]
		public GridIndex<FormulaObjectSelection> gridIndex;

		public FormulaObjectSelection()
		{
		}

		/// <summary>
		/// The formula object: the call's user or target, the player's formula object, the first
		/// object stored in selected data (of any kind), or for the other types the game object.
		/// </summary>
		/// <param name="call">The call (e.g. a FormulaCall).</param>
		/// <returns>The object, null if none is found.</returns>
		public object GetFormulaObject(IDataCall call)
		{
			DataCall dataCall = call as DataCall;
			if(dataCall == null)
			{
				return null;
			}
			if(FormulaObjectType.User == type)
			{
				return dataCall.User;
			}
			else if(FormulaObjectType.Target == type)
			{
				return dataCall.Target;
			}
			else if(FormulaObjectType.Player == type)
			{
				return Maki.Game.Player.FormulaObject;
			}
			else if(FormulaObjectType.SelectedData == type)
			{
				object found = null;
				if(selectedData != null)
				{
					List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlers.Count && found == null; i++)
					{
						List<object> data = handlers[i] != null ? handlers[i].Get(key) : null;
						if(data != null)
						{
							for(int j = 0; j < data.Count && found == null; j++)
							{
								found = data[j];
							}
						}
					}
					Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
				}
				return found;
			}
			return GetObject(call);
		}

		/// <summary>
		/// The first selected game object.
		/// </summary>
		/// <param name="call">The call (e.g. a FormulaCall).</param>
		/// <returns>The game object, null if none is found.</returns>
		public GameObject GetObject(IDataCall call)
		{
			List<GameObject> objects = GetObjects(call);
			GameObject obj = objects.Count > 0 ? objects[0] : null;
			Maki.Pooling.GameObjectLists.Add(objects);
			return obj;
		}

		/// <summary>
		/// The selected game objects, in a pooled list the caller gives back to the pool.
		/// </summary>
		/// <param name="call">The call (e.g. a FormulaCall).</param>
		/// <returns>The game objects, an empty list if none is found.</returns>
		public List<GameObject> GetObjects(IDataCall call)
		{
			List<GameObject> objects = Maki.Pooling.GameObjectLists.Get();
			DataCall dataCall = call as DataCall;
			if(dataCall == null)
			{
				return objects;
			}

			GameObject obj = null;
			if(FormulaObjectType.User == type)
			{
				obj = dataCall.UserGameObject;
			}
			else if(FormulaObjectType.Target == type)
			{
				obj = dataCall.TargetGameObject;
			}
			else if(FormulaObjectType.Player == type)
			{
				obj = Maki.Game.Player.GameObject;
			}
			else if(FormulaObjectType.SelectedData == type)
			{
				if(selectedData != null)
				{
					List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlers.Count; i++)
					{
						if(handlers[i] != null)
						{
							handlers[i].GetGameObjects(key, ref objects);
						}
					}
					Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
				}
			}
			else if(FormulaObjectType.SelectedObject == type)
			{
				if(Maki.Game.Interactions.Selected != null)
				{
					obj = Maki.Game.Interactions.Selected.gameObject;
				}
			}
			else if(FormulaObjectType.GridRoot == type)
			{
				if(gridKey != null)
				{
					GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
					if(grid != null)
					{
						obj = grid.GameObject;
					}
				}
			}
			else if(FormulaObjectType.GridCell == type)
			{
				if(gridIndex != null)
				{
					gridIndex.GetCellObjects(ref objects, call);
				}
			}

			if(obj != null)
			{
				objects.Add(obj);
			}
			return objects;
		}

		/// <summary>
		/// Adds the variable handlers of the selected objects: the object variables components of
		/// the game objects, or a user, target or player without game object by its own variables.
		/// </summary>
		/// <param name="call">The call (e.g. a FormulaCall).</param>
		/// <param name="handlers">The list the handlers are added to (each once).</param>
		/// <param name="scope">Where the components are searched.</param>
		public void GetObjectVariables(IDataCall call, List<VariableHandler> handlers, ComponentScope scope)
		{
			DataCall dataCall = call as DataCall;
			if(dataCall == null)
			{
				return;
			}
			if(FormulaObjectType.SelectedData == type)
			{
				if(selectedData != null)
				{
					List<SelectedDataHandler> handlerList = selectedData.GetHandlers(call);
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlerList.Count; i++)
					{
						if(handlerList[i] != null)
						{
							handlerList[i].GetVariableHandlers(key, ref handlers, scope);
						}
					}
					Maki.Pooling.SelectedDataHandlerLists.Add(handlerList);
				}
				return;
			}

			List<GameObject> objects = GetObjects(call);
			if(objects.Count == 0)
			{
				object formulaObject = null;
				if(FormulaObjectType.User == type)
				{
					formulaObject = dataCall.User;
				}
				else if(FormulaObjectType.Target == type)
				{
					formulaObject = dataCall.Target;
				}
				else if(FormulaObjectType.Player == type)
				{
					formulaObject = Maki.Game.Player.FormulaObject;
				}
				VariableHandler variables = formulaObject != null ? formulaObject.ToVariableHandler() : null;
				if(variables != null && !handlers.Contains(variables))
				{
					handlers.Add(variables);
				}
			}
			for(int i = 0; i < objects.Count; i++)
			{
				if(objects[i] == null)
				{
					continue;
				}
				if(scope.IsSingleScope())
				{
					ObjectVariablesComponent component = objects[i].GetSingle<ObjectVariablesComponent>(scope);
					if(component != null && !handlers.Contains(component.Handler))
					{
						handlers.Add(component.Handler);
					}
				}
				else
				{
					ObjectVariablesComponent[] components = objects[i].GetAll<ObjectVariablesComponent>(scope);
					if(components != null)
					{
						for(int j = 0; j < components.Length; j++)
						{
							if(!handlers.Contains(components[j].Handler))
							{
								handlers.Add(components[j].Handler);
							}
						}
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(objects);
		}

		/// <summary>
		/// Adds the selected data handlers of the object variables components of the selected game
		/// objects.
		/// </summary>
		/// <param name="call">The call (e.g. a FormulaCall).</param>
		/// <param name="handlers">The list the handlers are added to (each once).</param>
		/// <param name="scope">Where the components are searched.</param>
		public void GetSelectedData(IDataCall call, List<SelectedDataHandler> handlers, ComponentScope scope)
		{
			List<GameObject> objects = GetObjects(call);
			for(int i = 0; i < objects.Count; i++)
			{
				if(objects[i] == null)
				{
					continue;
				}
				if(scope.IsSingleScope())
				{
					ObjectVariablesComponent component = objects[i].GetSingle<ObjectVariablesComponent>(scope);
					if(component != null && !handlers.Contains(component.SelectedData))
					{
						handlers.Add(component.SelectedData);
					}
				}
				else
				{
					ObjectVariablesComponent[] components = objects[i].GetAll<ObjectVariablesComponent>(scope);
					if(components != null)
					{
						for(int j = 0; j < components.Length; j++)
						{
							if(!handlers.Contains(components[j].SelectedData))
							{
								handlers.Add(components[j].SelectedData);
							}
						}
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(objects);
		}

		public override string ToString()
		{
			if(FormulaObjectType.SelectedData == type && selectedData != null)
			{
				return selectedData.ToString();
			}
			else if(FormulaObjectType.GridRoot == type && gridKey != null)
			{
				return "Grid Root(" + gridKey.ToString() + ")";
			}
			else if(FormulaObjectType.GridCell == type && gridIndex != null)
			{
				return "Grid Cell(" + gridIndex.gridKey.ToString() + ")";
			}
			return type.ToString();
		}
	}
}
