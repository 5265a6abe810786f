/*
 * Starts machines from machineStart's schematic asset, or just continues if no asset is stored. A
 * machine is started either once with no objects, or once for each pair of machine object and
 * starting object. Execute collects the two object lists and hands them to a Runtime. The Runtime
 * walks the lists one start at a time through Continue, StartMachine and CheckEnd, and is called
 * back through SchematicFinished. waitBetween decides whether the schematic continues after all
 * starts or at once while a lock node is held, and wait decides whether it also waits for the
 * machines to finish.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Start Machine", "Starts a machine with a defined schematic and uses game objects of this schematic as machine object and starting object.\nThe machine will be executed for each combination of machine object and starting object. E.g. 1 machine object and 3 starting objects result in 3 started machines.\nOptionally, the machine can start without any machine/starting objects.", "")]
	[NodeInfo("Machine")]
	public class StartMachineNode : BaseSchematicNode
	{
		[EditorHelp("Time Between (s)", "The time in seconds between starting two machines.\nOnly used if greater than 0 and more than one machine will be started.", "")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Wait Between", "Wait for all machines to start before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorHelp("Wait", "Wait for all machines to finish before executing the next node.", "")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition]
		public bool wait = true;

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

		[EditorHelp("Set Counter", "Set an int variable as counter for started machines.\nThe int variable will be set to the number of started machines before starting the machine.\nI.e. the first machine will have the value 0, the 2nd machine will have value 1, etc.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Int Variable Counter")]
		public bool setCounter = false;

		[EditorCondition("setCounter", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public VariableSet<SchematicObjectSelection> variableCounter;

		[EditorHelp("Start Without Objects", "Start the machine without a machine object and starting object.")]
		[EditorSeparator]
		[EditorTitleLabel("Machine Object")]
		public bool startWithoutObjects = false;

		[EditorCondition("startWithoutObjects", false)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Same Object", "Use the same game object that's used as machine object as starting object.\nI.e. each machine object will start with itself as starting object. Otherwise (e.g. selecting the same game object) it'll use every possible combination of machine and starting objects.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Starting Object")]
		public bool useSameObject = false;

		[EditorCondition("useSameObject", false)]
		[EditorEndCondition(2)]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
		public SchematicResourceOverrides resourceOverrides = new SchematicResourceOverrides();
		public SchematicMachineStart machineStart = new SchematicMachineStart();

		#region [ Constructors ]
		public StartMachineNode()
		{
		}
		#endregion

		public override void Execute(Schematic schematic)
		{
			if (machineStart.schematicAsset.StoredAsset != null)
			{
				if (startWithoutObjects)
				{
					// In this path the wait settings are not consulted; the next node runs from
					// the Notify callback passed to Start.
					machineStart.Start(schematic, null, null, null, resourceOverrides, new Notify(() => { schematic.NodeFinished(next); }));
				}
				else
				{
					List<object> machines = usedObject.GetAllAsObjects(schematic);
					// starts stays null with useSameObject, because each machine object then
					// starts with itself.
					List<object> starts = useSameObject ? null : usedObject2.GetAllAsObjects(schematic);

					if (machines.Count > 0)
					{
						new Runtime(this, schematic, machines, starts).Continue();

						// With waitBetween off, the Runtime has already added itself as a lock
						// node, so the schematic continues now while the Runtime keeps starting
						// machines.
						if (!waitBetween)
						{
							schematic.NodeFinished(next);
						}
					}
					else
					{
						Maki.Pooling.ObjectLists.Add(machines);
						Maki.Pooling.ObjectLists.Add(starts);
						schematic.NodeFinished(next);
					}
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return machineStart.ToString() + (waitBetween && wait ? " (wait)" : "");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.machineNodeColor; }
		}

		public class Runtime : SchematicRuntimeNode<StartMachineNode>, ISchematicStarter
		{
			// FIELDS: -------------------------------------------------------------------------------

			private List<object> machineList = null;
			private List<object> startList = null;
			private SchematicMachineStart.Runtime machineStart = null;

			/// <summary>
			/// counter is the value written to the counter variable (0 for the first start).
			/// runningCounter is the number of starts minus SchematicFinished calls.
			/// perFrameCounter counts CheckEnd passes for the per-frame limit.
			/// </summary>
			private int counter = 0;
			private int machineIndex = 0;
			private int startIndex = 0;
			private int runningCounter = 0;
			private int perFrameCounter = 0;

			private float timeBetween = 0.0f;


			// CONSTRUCTORS: -------------------------------------------------------------------------

			public Runtime(StartMachineNode settings, Schematic schematic, List<object> machineList, List<object> startList)
				: base(settings, schematic)
			{
				this.machineList = machineList;
				this.startList = startList;

				// The delay is evaluated once here and reused for every gap between starts.
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
				machineStart = this.settings.machineStart.CreateRuntime();

				if (!this.settings.waitBetween)
				{
					this.schematic.AddLockNode(this);
				}
			}


			// METHODS: ------------------------------------------------------------------------------	

			public override void Continue()
			{
				// Start machine with next machine object and starting object.
				bool doStart = false;

				if (machineList[machineIndex] != null)
				{
					// Example: with 2 machine objects and 3 starting objects, the pairs come out
					// as (0,0),(0,1),(0,2),(1,0),(1,1),(1,2). The walk moves to the next machine
					// once startIndex reaches startList.Count. With useSameObject each machine is
					// used once, with itself. With an empty starting list each machine starts once
					// with a null starting object.
					var machineIdx = machineIndex;
					var startIdx = startIndex;

					startIndex++;
					if (settings.useSameObject || startIndex >= startList.Count)
					{
						machineIndex++;
						startIndex = 0;
					}

					doStart = true;
					StartMachine(machineList[machineIdx], settings.useSameObject ? machineList[machineIdx] : startIdx < startList.Count ? startList[startIdx] : null);
				}
				else
				{
					// A null machine entry is skipped without a start, and CheckEnd then runs with
					// no delay.
					machineIndex++;
				}

				// After a non-multi start, CheckEnd is left to SchematicFinished, so those
				// machines run one after another. It runs straight away when nothing started, when
				// the start is multi, or when wait is off and the last machine has started.
				if (machineList != null)
				{
					// Single machines are waited for until they finish.
					if (!doStart || machineStart.IsMulti ||
						(!settings.wait && machineIndex >= machineList.Count))
					{
						CheckEnd(doStart);
					}
				}
			}

			private void StartMachine(object machineObject, object startingObject)
			{
				if (settings.setCounter)
				{
					string cKey = settings.variableCounter.key.GetValue(schematic);
					List<VariableHandler> handlers = settings.variableCounter.GetHandlers(schematic);
					for (int h = 0; h < handlers.Count; h++)
					{
						settings.variableCounter.ChangeInt(schematic, handlers[h], cKey, counter, FloatOperator.Set);
					}
					Maki.Pooling.VariableHandlerLists.Add(handlers);
					counter++;
				}

				// The count is raised before Start, so it already includes this machine if
				// SchematicFinished runs before Start returns.
				runningCounter++;
				machineStart.Start(schematic, this, machineObject, startingObject, settings.resourceOverrides, null);
			}

			public void SchematicFinished(Schematic schematic)
			{
				runningCounter--;
				if (machineList != null)
				{
					// This resumes the walk after a non-multi machine ends while machines remain.
					// With wait on and all machines started, it tries to finish, and CheckEnd
					// finishes only once runningCounter is back to zero.
					if ((!machineStart.IsMulti && machineIndex < machineList.Count) || (settings.wait && machineIndex >= machineList.Count))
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
						// The delay only follows a real start; a skipped null entry moves on at
						// once.
						if (doWait && timeBetween > 0)
						{
							schematic.StartContinue(timeBetween, this);
						}
						else if (settings.limitStartsPerFrame)
						{
							perFrameCounter++;
							// Without this cap, each start recurses Continue into CheckEnd into
							// Continue on the same stack. Example: with startsPerFrame at 100,
							// passes 1 to 100 recurse, and the 101st resets the counter and
							// resumes through StartContinue with zero delay.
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
					else if (!settings.wait || runningCounter == 0)
					{
						Maki.Pooling.ObjectLists.Add(machineList);
						// Setting machineList to null marks the run as done, so any later
						// SchematicFinished or CheckEnd call does nothing.
						machineList = null;
						Maki.Pooling.ObjectLists.Add(startList);
						startList = null;

						// Resume the next node or release the lock? 
						if (settings.waitBetween)
						{
							// Resume the next node.
							schematic.NodeFinished(settings.next);
						}
						else
						{
							// Execute already moved on to next when waitBetween was off, so here
							// only the lock added in the constructor is released.
							schematic.RemoveLockNode(this);
						}
					}
				}
			}
		}
	}
}
