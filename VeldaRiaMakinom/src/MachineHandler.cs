/*
 * Keeps one shared registry of running schematics in three independent tick groups (update, late
 * update and fixed update), plus named MachineStack entries and an optional per-asset debug
 * record. Callers register a Schematic with a group's Add or AddPriority, and that group's Tick
 * runs its priority schematics, sorted, before its ordinary ones. Adds and removes made while a
 * group is ticking are buffered in sets and only applied at the end of that Tick, so the lists
 * never change during the loop. Debug records are kept only while IsDebugging is true.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public sealed class MachineHandler
	{
		/// <summary>
		/// Only creation inside Instance takes this lock; no other member here locks anything.
		/// </summary>
		private static object instanceLock = new object();
		private static MachineHandler instance;
		
		/// <summary>
		/// Keyed by each record's schematic asset; this is null whenever debugging is off, which is
		/// how AddDebug, GetDebug and HasDebug tell that state.
		/// </summary>
		private Dictionary<MakinomSchematicAsset, List<SchematicDebug>> debug;
		
		public event Notify DebugAdded;
		
		private bool isDebugging = false;

		private MachineUpdate update = new MachineUpdate();
		private MachineUpdate lateUpdate = new MachineUpdate();
		private MachineUpdate fixedUpdate = new MachineUpdate();

		private Dictionary<string, MachineStack> stack = new Dictionary<string, MachineStack>();
		
		/// <summary>
		/// If an instance already exists, this only logs an error, so the first instance stays the
		/// one returned by Instance.
		/// </summary>
		private MachineHandler()
		{
			if (instance != null)
			{
				Debug.LogError("You can't create two instances of MachineHandler!");
			}
			else
			{
				instance = this;
			}
		}

		public static MachineHandler Instance
		{
			get
			{
				if (instance == null)
				{
					lock (instanceLock)
					{
						// The second null test inside the lock stops two threads that both saw
						// null from creating two instances; the constructor stores itself in
						// instance, so the new object needs no assignment here.
						if (instance == null) new MachineHandler();
					}
				}
				return instance;
			}
		}

		public void StopAll()
		{
			update.StopAll();
			lateUpdate.StopAll();
			fixedUpdate.StopAll();
		}

		public void Stop(MakinomSchematicAsset schematicAsset, object machineObject)
		{
			update.Stop(schematicAsset, machineObject);
			lateUpdate.Stop(schematicAsset, machineObject);
			fixedUpdate.Stop(schematicAsset, machineObject);
		}
		
		public bool IsDebugging
		{
			get { return isDebugging; }
			set
			{
				// Setting the same value returns early, so turning debugging on twice keeps the
				// records already collected; turning it off discards them all.
				if(isDebugging == value) return;
				
				isDebugging = value;
				if(isDebugging)
				{
					debug = new Dictionary<MakinomSchematicAsset, List<SchematicDebug>>();
				}
				else
				{
					debug = null;
				}
			}
		}
		
		public void AddDebug(SchematicDebug schematic)
		{
			if(debug != null)
			{
				List<SchematicDebug> list;
				// The first record for an asset creates that asset's list.
				if(!debug.TryGetValue(schematic.Schematic.Asset, out list))
				{
					list = new List<SchematicDebug>();
					debug.Add(schematic.Schematic.Asset, list);
				}
				list.Add(schematic);
				// Fires after each added record, and only while debugging.
				if(DebugAdded != null)
				{
					DebugAdded();
				}
			}
		}

		public List<SchematicDebug> GetDebug(MakinomSchematicAsset asset)
		{
			List<SchematicDebug> list;
			// Returns null both when debugging is off and when the asset has no records yet.
			return debug != null && debug.TryGetValue(asset, out list) ? list : null;
		}
		
		public bool HasDebug
		{
			get { return debug != null; }
		}
		
		public void ClearDebug()
		{
			if(debug != null)
			{
				debug.Clear();
			}
		}
		
		public MachineUpdate UpdateMachines
		{
			get { return update;	}
		}

		public MachineUpdate LateUpdateMachines
		{
			get { return lateUpdate; }
		}

		public MachineUpdate FixedUpdateMachines
		{
			get { return fixedUpdate; }      
		}
		
		public int Count
		{
			// Only committed lists are counted; schematics still buffered in an add set during a
			// Tick are not.
			get { return update.Count + lateUpdate.Count + fixedUpdate.Count; }
		}
		
		public int NonPriorityCount
		{
			get { return update.NonPriorityCount + lateUpdate.NonPriorityCount + fixedUpdate.NonPriorityCount; }
		}
		
		public int PriorityCount
		{
			get { return update.PriorityCount + lateUpdate.PriorityCount + fixedUpdate.PriorityCount; }
		}

		public bool StackExists(string key)
		{
			return stack.ContainsKey(key);
		}

		/// <summary>
		/// A missing key creates and stores an empty stack, so this never returns null; StackExists
		/// tests for a key without creating it.
		/// </summary>
		public MachineStack GetStack(string key)
		{
			MachineStack machinestack;
			if (!stack.TryGetValue(key, out machinestack))
			{
				machinestack = new MachineStack();
				stack.Add(key, machinestack);
			}
			return machinestack;
		}
		
		public void RemoveStack(string key)
		{
			MachineStack machinestack;
			if (stack.TryGetValue(key, out machinestack))
			{
				// An executing stack is stopped before its entry is dropped; an unknown key does
				// nothing.
				if (machinestack.Executing)
				{
					machinestack.Stop(true);
				}
				stack.Remove(key);
			}
		}
		
		public class MachineUpdate
		{
			/// <summary>
			/// Committed list that Tick iterates; the two sets below hold changes requested during
			/// a Tick, and a set collapses repeated buffered adds of one schematic.
			/// </summary>
			private List<Schematic> machines = new List<Schematic>();
			private HashSet<Schematic> addMachines = new HashSet<Schematic>();
			private HashSet<Schematic> removeMachines = new HashSet<Schematic>();
			
			private List<Schematic> priorityMachines	= new List<Schematic>();
			private HashSet<Schematic> addPriorityMachines = new HashSet<Schematic>();
			private HashSet<Schematic> removePriorityMachines = new HashSet<Schematic>();
			
			/// <summary>
			/// Set when priorityMachines gained entries, so the next Tick sorts it first.
			/// </summary>
			private bool priorityChanged = false;

			private bool isTicking = false;

			public int Count
			{
				get { return machines.Count + priorityMachines.Count; }
			}
			
			public int NonPriorityCount
			{
				get { return machines.Count; }
			}
			
			public int PriorityCount
			{
				get { return priorityMachines.Count; }
			}
			
			public List<Schematic> GetMachines()
			{
				// Returns a copy, so the caller can keep it while this group's lists change.
				return new List<Schematic>(machines);
			}
			
			public List<Schematic> GetPriorityMachines()
			{
				return new List<Schematic>(priorityMachines);
			}
			
			public void StopAll()
			{
				// Pending adds are merged first so buffered schematics are stopped too; pending
				// removes are simply dropped because the lists are cleared.
				if(addPriorityMachines.Count > 0)
				{
					priorityMachines.AddRange(addPriorityMachines);
					addPriorityMachines.Clear();
				}
				for(int i = 0 ; i < priorityMachines.Count ; i++)
				{
					priorityMachines[i].Stop();
				}
				priorityMachines.Clear();
				removePriorityMachines.Clear();
				priorityChanged = false;
				
				if(addMachines.Count > 0)
				{
					machines.AddRange(addMachines);
					addMachines.Clear();
				}
				for(int i = 0 ; i < machines.Count ; i++)
				{
					machines[i].Stop();
				}
				machines.Clear();
				removeMachines.Clear();
			}
			
			public void Stop(MakinomSchematicAsset schematicAsset, object machineObject)
			{
				DoStop(machines, schematicAsset, machineObject);
				DoStop(priorityMachines, schematicAsset, machineObject);
			}
			
			private void DoStop(List<Schematic> list, MakinomSchematicAsset schematicAsset, object machineObject)
			{
				for(int i = 0; i < list.Count; i++)
				{
					// A null machineObject matches every schematic of the asset; matches are
					// stopped but stay in the list.
					if(list[i] != null && list[i].Asset == schematicAsset && (machineObject == null || list[i].MachineObject.Contains(machineObject)))
					{
						list[i].Stop();
					}
				}
			}
			
			public void Add(Schematic schematic)
			{
				if(isTicking)
				{
					addMachines.Add(schematic);
				}
				else
				{
					machines.Add(schematic);
				}
			}
			
			public void AddPriority(Schematic schematic)
			{
				if(isTicking)
				{
					addPriorityMachines.Add(schematic);
				}
				else
				{
					priorityMachines.Add(schematic);
					priorityChanged = true;
				}
			}
			
			public void Remove(Schematic schematic)
			{
				// During a Tick, Add then Remove leaves the schematic absent (its pending add is
				// cancelled), while Remove then Add leaves it present, because Tick applies
				// removals before adds.
				if(isTicking)
				{
					addMachines.Remove(schematic);
					removeMachines.Add(schematic);
				}
				else
				{
					machines.Remove(schematic);
				}
			}
			
			public void RemovePriority(Schematic schematic)
			{
				if(isTicking)
				{
					addPriorityMachines.Remove(schematic);
					removePriorityMachines.Add(schematic);
				}
				else
				{
					priorityMachines.Remove(schematic);
				}
			}
			
			public void Tick()
			{
				// While this is set, Add, AddPriority, Remove and RemovePriority buffer their
				// changes instead of editing the lists.
				isTicking = true;
				if(priorityChanged)
				{
					priorityChanged = false;
					priorityMachines.Sort(new MachinePrioritySorter());
				}
				for(int i = 0 ; i < priorityMachines.Count ; i++)
				{
					priorityMachines[i].Tick();
				}
				for(int i = 0 ; i < machines.Count ; i++)
				{
					machines[i].Tick();
				}

				// Removals are applied before additions; schematics added here first run on the
				// next Tick, and new priority entries set priorityChanged so they are sorted
				// before then.
				if(removePriorityMachines.Count > 0)
				{
					foreach(Schematic machine in removePriorityMachines)
					{
						priorityMachines.Remove(machine);
					}
					removePriorityMachines.Clear();
				}

				if(addPriorityMachines.Count > 0)
				{
					priorityMachines.AddRange(addPriorityMachines);
					addPriorityMachines.Clear();
					priorityChanged = true;
				}

				if(removeMachines.Count > 0)
				{
					foreach(Schematic machine in removeMachines)
					{
						machines.Remove(machine);
					}
					removeMachines.Clear();
				}

				if(addMachines.Count > 0)
				{
					machines.AddRange(addMachines);
					addMachines.Clear();
				}

				isTicking = false;
			}
		}
	}
}
