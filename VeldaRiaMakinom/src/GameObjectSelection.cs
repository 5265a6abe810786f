using System.Collections.Generic;
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	[HighlightSettings(HighlightType.GameObject)]
	public class GameObjectSelection : BaseData, IObjectSelection
	{
		/// <summary>
		/// Handlers and key source that are read only when type is SelectedData. The constructor
		/// creates this field only for that type.
		/// </summary>
		[EditorCondition("type", GameObjectType.SelectedData)]
		[EditorAutoInit]
		public SelectedData<GameObjectSelection> selectedData;

		/// <summary>
		/// Read only when type is GridRoot. The key is resolved per call with GetValue(call) and
		/// passed to Maki.Game.GetGrid. A key with no registered grid gives no object.
		/// </summary>
		[EditorHelp("Grid Key", 
			"The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		[EditorCondition("type", GameObjectType.GridRoot)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<GameObjectSelection> gridKey;

		/// <summary>
		/// Grid and cell selection read only when type is GridCell. GetObject takes just the first
		/// cell's object from it, while the list-based methods collect every cell object it yields.
		/// </summary>
		[EditorCondition("type", GameObjectType.GridCell)]
		[EditorEndCondition]
		[EditorAutoInit]
		public GridIndex<GameObjectSelection> gridIndex;

		/// <summary>
		/// Chooses which branch every lookup takes. Fields that belong to other types are ignored,
		/// and Equals and ToString also branch on this value.
		/// </summary>
		[EditorHelp("Game Object", 
			"Select the game object that will be used:" +
			"\n- User: The user, e.g. the machine's game object or HUD user." +
			"\n- Target: the target, e.g. the starting game object of a schematic." +
			"\n- Player: The player. If there is no player, no object will be used." +
			"\n- Selected Data: Game object(s) stored in selected data. If none is found, no object will be used." +
			"\n- Selected Object: The currently selected object (see 'Base/Control > Game Controls > Object Selection' for details)." +
			"\n- Grid Root: The root game object of a grid." +
			"\n- Grid Cell: The game object(s) of grid cells.", "")]
		public GameObjectType type = GameObjectType.User;

		/// <summary>
		/// Read only in SelectedData branches. In GetObject and GetObjects it picks between the
		/// handlers' only-game-object and general calls. In the component and variable lookups it
		/// also decides whether the handlers are asked directly or whether their objects are
		/// collected and searched afterwards.
		/// </summary>
		[EditorHelp("Only Game Objects", "Only use actual stored game objects, e.g. game objects of stored components will not be used.", "")]
		[EditorEndCondition]
		public bool selectedOnlyGameObjects = false;

		/// <summary>
		/// Applied before childObject, so with both set the child is searched under the root. For
		/// example, a selected Arm under Body under Hero becomes Hero, and then Hero's configured
		/// child is used.
		/// </summary>
		[EditorHelp("Use Root", "Use the root of the game object (i.e. the uppermost parent game object).\nWhen using 'Child Object' they'll be searched from the root.", "")]
		public bool useRoot = false;

		/// <summary>
		/// Applied last to each resolved object. GetChild's result replaces the object, including
		/// in place inside lists.
		/// </summary>
		[EditorHelp("Child Object", "Use a child object of the selected object.", "")]
		public ChildObjectSettings childObject = new ChildObjectSettings();

		public GameObjectSelection()
		{
		}
		/// <summary>
		/// Creates only the field that the chosen type reads, and the others stay null. The methods
		/// below read selectedData, gridKey and gridIndex only inside the branch for the matching
		/// type.
		/// </summary>
		public GameObjectSelection(GameObjectType type)
		{
			this.type = type;
			if(GameObjectType.SelectedData == this.type)
			{
				selectedData = new SelectedData<GameObjectSelection>();
			}
			else if(GameObjectType.GridRoot == this.type)
			{
				gridKey = new StringValue<GameObjectSelection>();
			}
			else if(GameObjectType.GridCell == this.type)
			{
				gridIndex = new GridIndex<GameObjectSelection>();
			}
		}

		public override void SetData(DataObject data)
		{
			// The base load runs first so that the child settings already hold the loaded data
			// when Upgrade is given the same data and the "childName" key.
			base.SetData(data);

			childObject.Upgrade(data, "childName");
		}

		/// <summary>
		/// Root and child settings must match first. After that, the comparison depends on this
		/// instance's type. SelectedData compares the only-game-objects flag and the selectedData
		/// settings. The grid types compare their key or index. All remaining types compare the
		/// type values.
		/// </summary>
		public override bool Equals(object obj)
		{
			GameObjectSelection settings = obj as GameObjectSelection;
			if(null == settings)
			{
				return false;
			}

			if(useRoot != settings.useRoot ||
				false == childObject.Equals(settings.childObject))
			{
				return false;
			}

			if(GameObjectType.SelectedData == type)
			{
				return selectedOnlyGameObjects == settings.selectedOnlyGameObjects &&
					selectedData.Equals(settings.selectedData);
			}
			else if(GameObjectType.GridRoot == type) return gridKey.Equals(settings.gridKey);
			else if(GameObjectType.GridCell == type) return gridIndex.Equals(settings.gridIndex);

			return type == settings.type;
		}

		/// <summary>
		/// Unlike GetObject, User, Target and Player return the call's formula objects rather than
		/// game objects, and useRoot and childObject are not applied to them. Every other type
		/// falls back to GetObject.
		/// </summary>
		public object GetFormulaObject(IDataCall call)
		{
			// The cast gives null for calls that are not a DataCall, and the overload below turns
			// that into a null result.
			return GetFormulaObject(call as DataCall);
		}
		public object GetFormulaObject(DataCall call)
		{
			if(null == call)
			{
				return null;
			}

			if(type == GameObjectType.User) return call.User;
			else if(GameObjectType.Target == type) return call.Target;
			else if(GameObjectType.Player == type) return Maki.Game.Player.FormulaObject;
			return GetObject(call);
		}

		public GameObject GetObject(IDataCall call)
		{
			return GetObject(call as DataCall);
		}
		/// <summary>
		/// Returns one game object or null. The single null test at the end covers every source
		/// that found nothing, so root and child handling run only on a real object.
		/// </summary>
		public GameObject GetObject(DataCall call)
		{
			GameObject obj = null;
			if(null == call)
			{
				return null;
			}

			if(type == GameObjectType.User) obj = call.UserGameObject;
			else if(GameObjectType.Target == type) obj = call.TargetGameObject;
			else if(GameObjectType.Player == type) obj = Maki.Game.Player.GameObject;
			else if(GameObjectType.SelectedData == type)
			{
				// Handlers are tried in order, and the first one that yields an object for the key
				// wins. For example, with handlers [null, A, B] where A has nothing for the key,
				// B's object is used and the loop stops there.
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
				if(handlers.Count > 0)
				{
					// The key is resolved once and shared by all handlers in the loop.
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlers.Count; i++)
					{
						if(null == handlers[i])
						{
							continue;
						}

						obj = selectedOnlyGameObjects?
							handlers[i].GetOnlyGameObject(key):
							handlers[i].GetGameObject(key);
						if(null != obj)
						{
							break;
						}
					}
				}
				// The handler list is passed to Maki.Pooling after the loop, even when it was
				// empty, so it is not used past this point.
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			}
			else if(GameObjectType.SelectedObject == type)
			{
				if(null != Maki.Game.Interactions.Selected)
				{
					obj = Maki.Game.Interactions.Selected.gameObject;
				}
			}
			else if(GameObjectType.GridRoot == type)
			{
				// An unknown key gives a null grid, so obj stays null and the method returns null.
				GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
				if(null != grid)
				{
					obj = grid.GameObject;
				}
			}
			else if(GameObjectType.GridCell == type)
			{
				obj = gridIndex.GetFirstCellObject(call);
			}

			if(null == obj)
			{
				return null;
			}
			else if(useRoot)
			{
				// transform.root is the topmost ancestor, or the object itself when it has no
				// parent.
				obj = obj.transform.root.gameObject;
			}

			// With child lookup on, the result is whatever GetChild returns for obj.
			return childObject.UseChild? childObject.GetChild(obj): obj;
		}

		public List<GameObject> GetObjects(IDataCall call)
		{
			return GetObjects(call as DataCall);
		}
		/// <summary>
		/// Never returns null. A null call, a missing source or an empty selection all end with an
		/// empty list from Maki.Pooling.GameObjectLists, and every returned list comes from that
		/// pool.
		/// </summary>
		public List<GameObject> GetObjects(DataCall call)
		{
			List<GameObject> objects = null;
			if(null == call)
			{
				return Maki.Pooling.GameObjectLists.Get();
			}

			// Single sources build a one-element list only when their game object exists.
			// Otherwise objects stays null and an empty pooled list is fetched at the end.
			if(type == GameObjectType.User)
			{
				if(null != call.UserGameObject)
				{
					objects = Maki.Pooling.GameObjectLists.Get();
					objects.Add(call.UserGameObject);
				}
			}
			else if(GameObjectType.Target == type)
			{
				if(null != call.TargetGameObject)
				{
					objects = Maki.Pooling.GameObjectLists.Get();
					objects.Add(call.TargetGameObject);
				}
			}
			else if(GameObjectType.Player == type)
			{
				if(null != Maki.Game.Player.GameObject)
				{
					objects = Maki.Pooling.GameObjectLists.Get();
					objects.Add(Maki.Game.Player.GameObject);
				}
			}
			else if(GameObjectType.SelectedData == type)
			{
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
				if(handlers.Count > 0)
				{
					// Unlike GetObject, every non-null handler contributes. Each one appends its
					// objects for the key to the same list, in handler order.
					objects = Maki.Pooling.GameObjectLists.Get();
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlers.Count; i++)
					{
						if(null == handlers[i])
						{
							continue;
						}

						if(selectedOnlyGameObjects)
						{
							handlers[i].GetOnlyGameObjects(key, ref objects);
						}
						else
						{
							handlers[i].GetGameObjects(key, ref objects);
						}
					}
				}
				// The handler list goes to the pool once the objects have been copied out of it.
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			}
			else if(GameObjectType.SelectedObject == type)
			{
				if(null != Maki.Game.Interactions.Selected)
				{
					objects = Maki.Pooling.GameObjectLists.Get();
					objects.Add(Maki.Game.Interactions.Selected.gameObject);
				}
			}
			else if(GameObjectType.GridRoot == type)
			{
				GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
				// GridRoot here also requires the grid to have a game object, so a grid without
				// one yields an empty list rather than a null entry.
				if(null != grid && null != grid.GameObject)
				{
					objects = Maki.Pooling.GameObjectLists.Get();
					objects.Add(grid.GameObject);
				}
			}
			else if(GameObjectType.GridCell == type)
			{
				// The list is fetched before the call because GetCellObjects appends to it by ref.
				objects = Maki.Pooling.GameObjectLists.Get();
				gridIndex.GetCellObjects(ref objects, call);
			}

			if(null == objects)
			{
				objects = Maki.Pooling.GameObjectLists.Get();
			}
			else if(objects.Count > 0)
			{
				// Replacement keeps positions and does not remove duplicates. For example, two
				// cells under the same root give that root twice.
				if(useRoot)
				{
					for(int i = 0; i < objects.Count; i++)
					{
						objects[i] = objects[i].transform.root.gameObject;
					}
				}
				// Child replacement runs after root replacement, element by element.
				if(childObject.UseChild)
				{
					for(int i = 0; i < objects.Count; i++)
					{
						objects[i] = childObject.GetChild(objects[i]);
					}
				}
			}

			return objects;
		}

		public T GetFirstComponent<T>(IDataCall call, ComponentScopeSingle scope) where T : Component
		{
			return GetFirstComponent<T>(call as DataCall, scope);
		}
		/// <summary>
		/// Returns the first component of type T that is found, or null. Single sources check one
		/// object, and list sources are searched together through ComponentHelper.Get.
		/// </summary>
		public T GetFirstComponent<T>(DataCall call, ComponentScopeSingle scope) where T : Component
		{
			List<GameObject> objects = null;
			GameObject obj = null;
			if(null == call)
			{
				return null;
			}

			if(type == GameObjectType.User)
			{
				if(null != call.UserGameObject)
				{
					obj = call.UserGameObject;
				}
			}
			else if(GameObjectType.Target == type)
			{
				if(null != call.TargetGameObject)
				{
					obj = call.TargetGameObject;
				}
			}
			else if(GameObjectType.Player == type)
			{
				if(null != Maki.Game.Player.GameObject)
				{
					obj = Maki.Game.Player.GameObject;
				}
			}
			else if(GameObjectType.SelectedData == type)
			{
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
				if(handlers.Count > 0)
				{
					// With only-game-objects, the handlers just collect objects, which are
					// searched after the type branches. Otherwise each handler is asked for the
					// component directly, and useRoot and childObject are not applied.
					if(selectedOnlyGameObjects)
					{
						objects = Maki.Pooling.GameObjectLists.Get();
					}
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlers.Count; i++)
					{
						if(null == handlers[i])
						{
							continue;
						}

						if(selectedOnlyGameObjects)
						{
							handlers[i].GetOnlyGameObjects(key, ref objects);
						}
						else
						{
							T component = handlers[i].GetComponent<T>(key, ComponentHelper.FromSingleScope(scope));
							if(null != component)
							{
								// The handler list goes back to the pool before the early return,
								// just as it does at the end of the branch.
								Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
								return component;
							}
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			}
			else if(GameObjectType.SelectedObject == type)
			{
				if(null != Maki.Game.Interactions.Selected)
				{
					obj = Maki.Game.Interactions.Selected.gameObject;
				}
			}
			else if(GameObjectType.GridRoot == type)
			{
				GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
				if(null != grid && null != grid.GameObject)
				{
					obj = grid.GameObject;
				}
			}
			else if(GameObjectType.GridCell == type)
			{
				objects = Maki.Pooling.GameObjectLists.Get();
				gridIndex.GetCellObjects(ref objects, call);
			}

			// At most one of obj and objects is set. Single sources fill obj, while GridCell and
			// SelectedData with only-game-objects fill objects.
			if(null != obj)
			{
				if(useRoot)
				{
					obj = obj.transform.root.gameObject;
				}
				if(childObject.UseChild)
				{
					obj = childObject.GetChild(obj);
				}

				// If the resolved object has no such component, control falls through to the final
				// return null.
				T comp = ComponentHelper.Get<T>(obj, scope);
				if(null != comp)
				{
					return comp;
				}
			}
			else if(null != objects)
			{
				if(objects.Count > 0)
				{
					if(useRoot)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = objects[i].transform.root.gameObject;
						}
					}
					if(childObject.UseChild)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = childObject.GetChild(objects[i]);
						}
					}

					T comp = ComponentHelper.Get<T>(objects, scope);
					if(null != comp)
					{
						// The pooled object list is given back on both the found and the not-found
						// path.
						Maki.Pooling.GameObjectLists.Add(objects);
						return comp;
					}
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			}

			return null;
		}

		/// <summary>
		/// Collects components that match scope and componentName into a newly allocated list, not
		/// a pooled one. The result is never null and is empty when nothing matched.
		/// </summary>
		public List<Component> GetAllComponents(DataCall call, ComponentScope scope, string componentName)
		{
			List<Component> components = null;

			List<GameObject> objects = null;
			GameObject obj = null;

			if(type == GameObjectType.User)
			{
				if(null != call.UserGameObject)
				{
					obj = call.UserGameObject;
				}
			}
			else if(GameObjectType.Target == type)
			{
				if(null != call.TargetGameObject)
				{
					obj = call.TargetGameObject;
				}
			}
			else if(GameObjectType.Player == type)
			{
				if(null != Maki.Game.Player.GameObject)
				{
					obj = Maki.Game.Player.GameObject;
				}
			}
			else if(GameObjectType.SelectedData == type)
			{
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
				if(handlers.Count > 0)
				{
					// Only-game-objects gathers objects for the shared root, child and component
					// pass below. Otherwise each handler appends its matching components straight
					// into components, without useRoot or childObject.
					if(selectedOnlyGameObjects)
					{
						objects = Maki.Pooling.GameObjectLists.Get();
					}
					else
					{
						components = new List<Component>();
					}
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlers.Count; i++)
					{
						if(null == handlers[i])
						{
							continue;
						}

						if(selectedOnlyGameObjects)
						{
							handlers[i].GetOnlyGameObjects(key, ref objects);
						}
						else
						{
							handlers[i].GetComponents(key, ref components, scope, componentName);
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			}
			else if(GameObjectType.SelectedObject == type)
			{
				if(null != Maki.Game.Interactions.Selected)
				{
					obj = Maki.Game.Interactions.Selected.gameObject;
				}
			}
			else if(GameObjectType.GridRoot == type)
			{
				GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
				if(null != grid && null != grid.GameObject)
				{
					obj = grid.GameObject;
				}
			}
			else if(GameObjectType.GridCell == type)
			{
				objects = Maki.Pooling.GameObjectLists.Get();
				gridIndex.GetCellObjects(ref objects, call);
			}

			if(null != obj)
			{
				if(useRoot)
				{
					obj = obj.transform.root.gameObject;
				}
				if(childObject.UseChild)
				{
					obj = childObject.GetChild(obj);
				}

				components = new List<Component>();
				// A single scope adds at most one component per object. Any other scope adds every
				// match that ComponentHelper.GetAll returns.
				if(ComponentHelper.IsSingleScope(scope))
				{
					Component component = ComponentHelper.GetSingle(obj, scope, componentName);
					if(null != component)
					{
						components.Add(component);
					}
				}
				else
				{
					Component[] comps = ComponentHelper.GetAll(obj, scope, componentName);
					if(null != comps)
					{
						components.AddRange(comps);
					}
				}
			}
			else if(null != objects)
			{
				if(objects.Count > 0)
				{
					if(useRoot)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = objects[i].transform.root.gameObject;
						}
					}
					if(childObject.UseChild)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = childObject.GetChild(objects[i]);
						}
					}

					// Assigning here is sound because components is still null. In this path only
					// objects was set, by GridCell or by SelectedData with only-game-objects.
					components = ComponentHelper.Get(objects, scope, componentName);
				}
				Maki.Pooling.GameObjectLists.Add(objects);
			}

			// Covers an empty selection, a missing source, or a null result from
			// ComponentHelper.Get.
			if(null == components)
			{
				components = new List<Component>();
			}

			return components;
		}

		public void GetObjectVariables(IDataCall call, List<VariableHandler> handlers, ComponentScope scope)
		{
			GetObjectVariables(call as DataCall, handlers, scope);
		}
		/// <summary>
		/// Appends to the caller's list instead of returning one. Existing entries are kept, and
		/// component handlers that are already present are skipped.
		/// </summary>
		public void GetObjectVariables(DataCall call, List<VariableHandler> handlers, ComponentScope scope)
		{
			List<GameObject> objects = null;
			GameObject obj = null;
			if(null == call)
			{
				return;
			}

			if(type == GameObjectType.User)
			{
				if(null != call.UserGameObject)
				{
					obj = call.UserGameObject;
				}
				else if(null != call.User)
				{
					VariableHandler variables = call.User.ToVariableHandler();
					if(null != variables)
					{
						handlers.Add(variables);
					}
				}
			}
			else if(GameObjectType.Target == type)
			{
				if(null != call.TargetGameObject)
				{
					obj = call.TargetGameObject;
				}
				else if(null != call.Target)
				{
					VariableHandler variables = call.Target.ToVariableHandler();
					if(null != variables)
					{
						handlers.Add(variables);
					}
				}
			}
			else if(GameObjectType.Player == type)
			{
				if(null != Maki.Game.Player.GameObject)
				{
					obj = Maki.Game.Player.GameObject;
				}
				else if(null != Maki.Game.Player.FormulaObject)
				{
					VariableHandler variables = Maki.Game.Player.FormulaObject.ToVariableHandler();
					if(null != variables)
					{
						handlers.Add(variables);
					}
				}
			}
			else if(GameObjectType.SelectedData == type)
			{
				List<SelectedDataHandler> handlerList = selectedData.GetHandlers(call);
				if(handlerList.Count > 0)
				{
					if(selectedOnlyGameObjects)
					{
						objects = Maki.Pooling.GameObjectLists.Get();
					}
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlerList.Count; i++)
					{
						if(null == handlerList[i])
						{
							continue;
						}

						if(selectedOnlyGameObjects)
						{
							handlerList[i].GetOnlyGameObjects(key, ref objects);
						}
						else
						{
							// Without only-game-objects, the handlers append their own variable
							// handlers directly, and useRoot and childObject are not applied.
							handlerList[i].GetVariableHandlers(key, ref handlers, scope);
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(handlerList);
			}
			else if(GameObjectType.SelectedObject == type)
			{
				if(null != Maki.Game.Interactions.Selected)
				{
					obj = Maki.Game.Interactions.Selected.gameObject;
				}
			}
			else if(GameObjectType.GridRoot == type)
			{
				GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
				if(null != grid && null != grid.GameObject)
				{
					obj = grid.GameObject;
				}
			}
			else if(GameObjectType.GridCell == type)
			{
				objects = Maki.Pooling.GameObjectLists.Get();
				gridIndex.GetCellObjects(ref objects, call);
			}

			if(null != obj)
			{
				if(useRoot)
				{
					obj = obj.transform.root.gameObject;
				}
				if(childObject.UseChild)
				{
					obj = childObject.GetChild(obj);
				}

				// A single scope reads one ObjectVariablesComponent. Otherwise every component
				// found in the scope adds its handler. Contains stops a handler from being listed
				// twice, for example when root replacement maps two objects to the same root.
				if(ComponentHelper.IsSingleScope(scope))
				{
					ObjectVariablesComponent component = ComponentHelper.GetSingle<ObjectVariablesComponent>(obj, scope);
					if(null != component &&
						false == handlers.Contains(component.Handler))
					{
						handlers.Add(component.Handler);
					}
				}
				else
				{
					ObjectVariablesComponent[] comps = ComponentHelper.GetAll<ObjectVariablesComponent>(obj, scope);
					if(null != comps)
					{
						for(int i = 0; i < comps.Length; i++)
						{
							if(false == handlers.Contains(comps[i].Handler))
							{
								handlers.Add(comps[i].Handler);
							}
						}
					}
				}
			}
			else if(null != objects)
			{
				if(objects.Count > 0)
				{
					if(useRoot)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = objects[i].transform.root.gameObject;
						}
					}
					if(childObject.UseChild)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = childObject.GetChild(objects[i]);
						}
					}

					// The same per-object rule as the single-object case, applied to each list
					// entry in order.
					if(ComponentHelper.IsSingleScope(scope))
					{
						for(int i = 0; i < objects.Count; i++)
						{
							ObjectVariablesComponent component = ComponentHelper.GetSingle<ObjectVariablesComponent>(objects[i], scope);
							if(null != component &&
								false == handlers.Contains(component.Handler))
							{
								handlers.Add(component.Handler);
							}
						}
					}
					else
					{
						for(int i = 0; i < objects.Count; i++)
						{
							ObjectVariablesComponent[] comps = ComponentHelper.GetAll<ObjectVariablesComponent>(objects[i], scope);
							if(null != comps)
							{
								for(int j = 0; j < comps.Length; j++)
								{
									if(false == handlers.Contains(comps[j].Handler))
									{
										handlers.Add(comps[j].Handler);
									}
								}
							}
						}
					}
				}
				// The object list goes back to the pool once the handlers have been read from it.
				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		public void GetSelectedData(IDataCall call, List<SelectedDataHandler> handlers, ComponentScope scope)
		{
			GetSelectedData(call as DataCall, handlers, scope);
		}
		/// <summary>
		/// Works like GetObjectVariables, but collects each ObjectVariablesComponent's SelectedData
		/// into the caller's list, deduplicated with Contains. Here SelectedData sources always go
		/// through game objects, whichever way the flag is set.
		/// </summary>
		public void GetSelectedData(DataCall call, List<SelectedDataHandler> handlers, ComponentScope scope)
		{
			List<GameObject> objects = null;
			GameObject obj = null;
			if(null == call)
			{
				return;
			}

			if(type == GameObjectType.User)
			{
				if(null != call.UserGameObject)
				{
					obj = call.UserGameObject;
				}
			}
			else if(GameObjectType.Target == type)
			{
				if(null != call.TargetGameObject)
				{
					obj = call.TargetGameObject;
				}
			}
			else if(GameObjectType.Player == type)
			{
				if(null != Maki.Game.Player.GameObject)
				{
					obj = Maki.Game.Player.GameObject;
				}
			}
			else if(GameObjectType.SelectedData == type)
			{
				List<SelectedDataHandler> handlerList = selectedData.GetHandlers(call);
				if(handlerList.Count > 0)
				{
					// The object list is fetched whenever there are handlers. The flag only
					// decides whether handlers return stored game objects alone or also the
					// objects of stored components.
					objects = Maki.Pooling.GameObjectLists.Get();
					string key = selectedData.key.GetValue(call);
					for(int i = 0; i < handlerList.Count; i++)
					{
						if(null == handlerList[i])
						{
							continue;
						}

						if(selectedOnlyGameObjects)
						{
							handlerList[i].GetOnlyGameObjects(key, ref objects);
						}
						else
						{
							handlerList[i].GetGameObjects(key, ref objects);
						}
					}
				}
				Maki.Pooling.SelectedDataHandlerLists.Add(handlerList);
			}
			else if(GameObjectType.SelectedObject == type)
			{
				if(null != Maki.Game.Interactions.Selected)
				{
					obj = Maki.Game.Interactions.Selected.gameObject;
				}
			}
			else if(GameObjectType.GridRoot == type)
			{
				GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
				if(null != grid && null != grid.GameObject)
				{
					obj = grid.GameObject;
				}
			}
			else if(GameObjectType.GridCell == type)
			{
				objects = Maki.Pooling.GameObjectLists.Get();
				gridIndex.GetCellObjects(ref objects, call);
			}

			if(null != obj)
			{
				if(useRoot)
				{
					obj = obj.transform.root.gameObject;
				}
				if(childObject.UseChild)
				{
					obj = childObject.GetChild(obj);
				}

				if(ComponentHelper.IsSingleScope(scope))
				{
					ObjectVariablesComponent component = ComponentHelper.GetSingle<ObjectVariablesComponent>(obj, scope);
					if(null != component &&
						false == handlers.Contains(component.SelectedData))
					{
						handlers.Add(component.SelectedData);
					}
				}
				else
				{
					ObjectVariablesComponent[] comps = ComponentHelper.GetAll<ObjectVariablesComponent>(obj, scope);
					if(null != comps)
					{
						for(int i = 0; i < comps.Length; i++)
						{
							if(false == handlers.Contains(comps[i].SelectedData))
							{
								handlers.Add(comps[i].SelectedData);
							}
						}
					}
				}
			}
			else if(null != objects)
			{
				if(objects.Count > 0)
				{
					if(useRoot)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = objects[i].transform.root.gameObject;
						}
					}
					if(childObject.UseChild)
					{
						for(int i = 0; i < objects.Count; i++)
						{
							objects[i] = childObject.GetChild(objects[i]);
						}
					}

					if(ComponentHelper.IsSingleScope(scope))
					{
						for(int i = 0; i < objects.Count; i++)
						{
							ObjectVariablesComponent component = ComponentHelper.GetSingle<ObjectVariablesComponent>(objects[i], scope);
							if(null != component &&
								false == handlers.Contains(component.SelectedData))
							{
								handlers.Add(component.SelectedData);
							}
						}
					}
					else
					{
						for(int i = 0; i < objects.Count; i++)
						{
							ObjectVariablesComponent[] comps = ComponentHelper.GetAll<ObjectVariablesComponent>(objects[i], scope);
							if(null != comps)
							{
								for(int j = 0; j < comps.Length; j++)
								{
									if(false == handlers.Contains(comps[j].SelectedData))
									{
										handlers.Add(comps[j].SelectedData);
									}
								}
							}
						}
					}
				}
				// The pooled object list is given back after its components have been read.
				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		/// <summary>
		/// SelectedData uses its settings' text, the grid types wrap their key, and other types
		/// print the enum name. GridCell shows only the grid key held inside gridIndex.
		/// </summary>
		public override string ToString()
		{
			if(GameObjectType.SelectedData == type) return selectedData.ToString();
			else if(GameObjectType.GridRoot == type) return "Grid Root(" + gridKey.ToString() + ")";
			else if(GameObjectType.GridCell == type) return "Grid Cell(" + gridIndex.gridKey.ToString() + ")";
			return type.ToString();
		}
	}
}
