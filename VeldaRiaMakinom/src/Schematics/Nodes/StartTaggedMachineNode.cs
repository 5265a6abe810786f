/*
 * Collects active, enabled TaggedMachineComponents whose start settings match the tag array under
 * needed, and starts them through StartTag. The components come either from
 * TaggedMachineComponent.Available or from the objects of usedObject within scope. Execute builds
 * the machine list and hands it, with the starting objects, to a Runtime. The Runtime walks
 * machine and starting object pairs through Continue and CheckEnd and is called back through
 * MachineEnded. singleExecution makes each start wait for the previous machine to end, and
 * waitBetween decides whether the schematic waits for all starts or holds a lock node instead.
 * wait decides whether it also waits for every started machine to end.
 */
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Start Tagged Machine", "Starts 'Tagged Machine' components added to a game object.\nAll tagged machines with valid variable conditions that match the defined tags will be started.\nThis schematic will continue while the tagged machines are executed.", "")]
	[NodeInfo("Machine")]
	public class StartTaggedMachineNode : BaseSchematicNode
	{
		[EditorHelp("Share Local Variables", "The called machine will share the local variables with this schematic.", "")]
		public bool shareVariables = false;

		[EditorHelp("Copy Variables", "The called machine will copy the variables, not use the same set.\nIf disabled, the actual variables will be shared - changing the variable in the called machine will also change it in this schematic.", "")]
		[EditorCondition("shareVariables", true)]
		[EditorEndCondition]
		public bool copyVariables = false;

		[EditorHelp("Time Between (s)", "The time in seconds between starting two machines.\nOnly used if greater than 0 and more than one machine will be started.", "")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Wait Between", "Wait for all machines to start before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorHelp("Wait", "Wait for all machines to finish before executing the next node.", "")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition]
		public bool wait = true;

		[EditorHelp("Single Execution", "Wait for a machine to finish before starting the next machine.", "")]
		public bool singleExecution = false;

		[EditorHelp("Limit Starts per Frame", "Limit the machines started per frame.\nUse this option if you get a 'StackOverflowException' error message - this can happen if too many machines are started in a single frame.", "")]
		[EditorSeparator]
		[EditorCondition("timeBetween", 0.0f)]
		[EditorDefaultValue(false)]
		public bool limitStartsPerFrame = false;

		[EditorHelp("Starts per Frame", "Define the number of machines that can be started in a single frame.", "")]
		[EditorCondition("limitStartsPerFrame", true)]
		[EditorEndCondition(2)]
		[EditorLimit(1.0f, false)]
		public int startsPerFrame = 100;

		[EditorHelp("All Machines", "All available 'Tagged Machine' components in the scene will be used.", "")]
		[EditorTitleLabel("Machine Object")]
		[EditorLabel("The game object on which the machine will be started.")]
		[EditorSeparator]
		public bool all = false;

		[EditorCondition("all", false)]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of tagged machines that will be used:\n- Single: A single tagged machine attached to the game object.\n- In Children: A single tagged machine attached to the game object or any child object.\n- In Parent: A single tagged machine attached to the game object or any parent object.\n- From Root: A single tagged machine attached to the game object's root or any child object (from the root).\n- All: All tagged machines attached to the game object.\n- All In Children: All tagged machines attached to the game object and child objects.\n- All In Parent: All tagged machines attached to the game object and parent objects.\n- All From Root: All tagged machines attached to the game object's root and child objects (from the root).", "")]
		[EditorEndCondition]
		public ComponentScope scope = ComponentScope.AllInChildren;

		[EditorHelp("Use Same Object", "Use the same game object that's used as machine object as starting object.\nI.e. each machine object will start with itself as starting object. Otherwise (e.g. selecting the same game object) it'll use every possible combination of machine and starting objects.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Starting Object")]
		[EditorLabel("The game object used as starting object.\nThe machine will be started for each object.")]
		public bool useSameObject = false;

		[EditorCondition("useSameObject", false)]
		[EditorEndCondition]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

		[EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tag Settings")]
		public Needed needed = Needed.One;

		[EditorHelp("Tag", "Define the tag that will be used to start 'Tagged Machine' components.\nIf the tags of the machine match this tag (and its conditions are valid), it will be started.", "")]
		[EditorArray("Add Tag", "Adds a tag that will be used to start 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		[EditorWidth(500)]
		public string[] tag = new string[0];

		#region [ Constructors ]
		public StartTaggedMachineNode()
		{
		}
		#endregion

		public override void Execute(Schematic schematic)
		{
			// startList stays null with useSameObject, because each machine then starts with its
			// own game object.
			List<GameObject> startList = useSameObject ? null : usedObject2.GetObjects(schematic);
			List<TaggedMachineComponent> machineList = new List<TaggedMachineComponent>();

			if (all)
			{
				// With all set, usedObject and scope are not used.
				var available = TaggedMachineComponent.Available;
				if (available != null)
				{
					for (int i = 0; i < available.Count; i++)
					{
						if (available[i].isActiveAndEnabled && available[i].settings.startSetting.CheckTags(tag, needed))
						{
							machineList.Add(available[i]);
						}
					}
				}
			}
			else
			{
				List<GameObject> machineObjects = usedObject.GetObjects(schematic);
				// Single scopes give at most one component per object, and the other scopes give
				// an array. Matches are appended in object order and duplicates are not removed,
				// so a component reached from two selected objects is listed twice.
				if (ComponentHelper.IsSingleScope(scope))
				{
					for (int o = 0; o < machineObjects.Count; o++)
					{
						TaggedMachineComponent machine = ComponentHelper.GetSingle<TaggedMachineComponent>(machineObjects[o], scope);
						if (machine != null && machine.isActiveAndEnabled && machine.settings.startSetting.CheckTags(tag, needed))
						{
							machineList.Add(machine);
						}
					}
				}
				else
				{
					for (int o = 0; o < machineObjects.Count; o++)
					{
						TaggedMachineComponent[] machine = ComponentHelper.GetAll<TaggedMachineComponent>(machineObjects[o], scope);
						if (machine != null)
						{
							for (int m = 0; m < machine.Length; m++)
							{
								if (machine[m].isActiveAndEnabled && machine[m].settings.startSetting.CheckTags(tag, needed))
								{
									machineList.Add(machine[m]);
								}
							}
						}
					}
				}

				Maki.Pooling.GameObjectLists.Add(machineObjects);
			}

			// When nothing matched, no Runtime is created and the schematic moves on at once,
			// whatever the wait settings are.
			if (machineList.Count > 0)
			{
				new Runtime(this, schematic, machineList, startList).Continue();

				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(startList);
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			StringBuilder b = new StringBuilder();
			if (all)
			{
				b.Append("All: ");
			}
			else
			{
				b.Append(usedObject.ToString()).Append(": ");
			}

			for (int a = 0; a < tag.Length; a++)
			{
				if (a > 0) b.Append(", ");
				b.Append(tag[a]);
			}
			return b.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.machineNodeColor; }
		}

		public class Runtime : SchematicRuntimeNode<StartTaggedMachineNode>
		{
			// FIELDS: -------------------------------------------------------------------------------

			private List<TaggedMachineComponent> machineList = null;
			private List<GameObject> startList = null;
			/// <summary>
			/// The MachineEnded delegate is created once, and the same instance is passed to every
			/// StartTag call.
			/// </summary>
			private MachineEnded machineEndedCall = null;

			private int machineIndex = 0;
			private int startIndex = 0;
			/// <summary>
			/// startCounter counts starts that StartTag accepted, and endCounter counts
			/// MachineEnded calls. With wait on, the run finishes only when the two are equal.
			/// </summary>
			private int startCounter = 0;
			private int endCounter = 0;
			private int perFrameCounter = 0;

			private float timeBetween = 0.0f;


			// CONSTRUCTORS: -------------------------------------------------------------------------

			public Runtime(StartTaggedMachineNode settings, Schematic schematic, List<TaggedMachineComponent> machineList, List<GameObject> startList)
				: base(settings, schematic)
			{
				this.machineList = machineList;
				this.startList = startList;

				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
				machineEndedCall = MachineEnded;

				if (!this.settings.waitBetween)
				{
					this.schematic.AddLockNode(this);
				}
			}


			// METHODS: ------------------------------------------------------------------------------	

			public override void Continue()
			{
				bool doWait = false;
				bool doStart = false;

				// Start machine.
				if (machineList[machineIndex] != null)
				{
					var machineIdx = machineIndex;
					var startIdx = startIndex;

					// Example: with machines M0, M1 and starting objects S0, S1, the order is
					// M0-S0, M0-S1, M1-S0, M1-S1. doWait becomes true once machineIndex passes the
					// last machine, that is, after the final start has been attempted.
					startIndex++;
					if (settings.useSameObject || startIndex >= startList.Count)
					{
						machineIndex++;
						startIndex = 0;
						doWait = machineIndex >= machineList.Count;
					}

					// The counter is raised before StartTag, so it already counts this start if
					// MachineEnded arrives before StartTag returns. It is lowered again when
					// StartTag reports no start.
					startCounter++;
					// With sharing on, the call passes either a new VariableHandler built from
					// schematic.Variables (copyVariables) or schematic.Variables itself. With
					// sharing off it passes null. With useSameObject, the starting object is the
					// machine's own game object.
					if (machineList[machineIdx].StartTag(settings.useSameObject ? machineList[machineIdx].gameObject : startIdx < startList.Count ? startList[startIdx] : null, settings.tag, settings.needed, settings.shareVariables ? (settings.copyVariables ? new VariableHandler(schematic.Variables) : schematic.Variables) : null, machineEndedCall))
					{
						doStart = true;
					}
					else
					{
						startCounter--;
					}
				}
				else
				{
					machineIndex++;
					doWait = machineIndex >= machineList.Count;
				}

				// Continue?
				if (!doStart ||
					(settings.singleExecution && !settings.wait && doWait) ||
					(!settings.singleExecution && (!settings.wait || !doWait)))
				{
					// CheckEnd runs right away when nothing started. Without singleExecution it
					// keeps starting machines up to the last one, and then, with wait on, leaves
					// the finish to MachineEnded. With singleExecution every further start waits
					// for MachineEnded, except that the last start ends the run at once when wait
					// is off.
					CheckEnd(doStart);
				}
			}

			public void MachineEnded(BaseMachineComponent machineComponent)
			{
				endCounter++;
				if (machineList != null)
				{
					// With singleExecution, an ended machine lets the next one start. With wait on
					// and all machines started, each end checks whether endCounter has caught up
					// with startCounter.
					if ((settings.singleExecution && machineIndex < machineList.Count) || (settings.wait && machineIndex >= machineList.Count))
					{
						CheckEnd(true);
					}
				}
			}

			private void CheckEnd(bool doWait)
			{
				if (machineList != null)
				{
					// Start next machine?
					if (machineIndex < machineList.Count)
					{
						// The timeBetween delay only follows a real start; a null entry or a
						// refused StartTag moves on at once.
						if (doWait && timeBetween > 0)
						{
							schematic.StartContinue(timeBetween, this);
						}
						else if (settings.limitStartsPerFrame)
						{
							// This caps the direct recursion of Continue and CheckEnd. After
							// startsPerFrame passes, the counter resets and the walk resumes
							// through StartContinue with zero delay.
							perFrameCounter++;
							if (perFrameCounter > settings.startsPerFrame)
							{
								perFrameCounter = 0;
								schematic.StartContinue(0, this);
							}
							else
							{
								Continue();
							}
						}
						else
						{
							Continue();
						}
					}
					else if (!settings.wait || startCounter == endCounter)
					{
						for (int m = 0; m < machineList.Count; m++)
						{
							if (machineList[m] != null)
							{
								// ClearNotifyEnd is called on every listed machine before the list
								// is emptied, including machines that were never started.
								machineList[m].ClearNotifyEnd();
							}
						}

						machineList.Clear();
						Maki.Pooling.GameObjectLists.Add(startList);
						startList = null;

						// Resume the next node or release the lock? 
						if (settings.waitBetween)
						{
							// Resume the next node.
							schematic.NodeFinished(settings.next);
						}
						else
						{
							// With waitBetween off, Execute already moved on, so only the
							// constructor's lock node is released.
							schematic.RemoveLockNode(this);
						}
					}
				}
			}
		}
	}
}
