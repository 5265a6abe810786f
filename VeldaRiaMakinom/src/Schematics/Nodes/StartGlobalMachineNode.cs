/*
 * Calls the selected global machine with a machine object and a starting object. Each object comes
 * from its selection's GetObject or, when that returns null, from GetFormulaObject. With wait off,
 * or with no asset selected, the schematic moves on to next at once. With wait on, the schematic
 * is passed to Call and this node does not finish itself.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Start Global Machine", "Calls a global machine.\nThe event will continue after the global machine has finished.\nIf the global machine can't be executed (e.g. event file not found), the next node will be executed immediately.", "")]
	[NodeInfo("Machine")]
	public class StartGlobalMachineNode : BaseSchematicNode
	{
		[EditorCondition("setInputID", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicInputID inputID;

		[EditorHelp("Global Machine", "Select the global machine that will be called.", "")]
		public AssetSelection<GlobalMachineAsset> globalMachine = new AssetSelection<GlobalMachineAsset>();

		[EditorHelp("Wait", "Wait for the global machine to finish playing before continuing with this schematic.", "")]
		public bool wait = false;

		[EditorHelp("Set Input ID", "Override the global machine's input ID.", "")]
		[EditorSeparator]
		public bool setInputID = false;

		[EditorSeparator]
		[EditorTitleLabel("Machine Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorSeparator]
		[EditorTitleLabel("Starting Object")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			GlobalMachineAsset machine = globalMachine;
			if (machine != null)
			{
				// The next node is recorded before Call, so it is already set for whatever resumes
				// the schematic when wait hands the schematic over.
				schematic.SetNextNode(next);

				object mObject = usedObject.GetObject(schematic);
				if (mObject == null)
				{
					mObject = usedObject.GetFormulaObject(schematic);
				}

				object sObject = usedObject2.GetObject(schematic);
				if (sObject == null)
				{
					sObject = usedObject2.GetFormulaObject(schematic);
				}

				// inputID is only evaluated when setInputID is on; otherwise Call is made without
				// an input ID argument.
				if (setInputID)
				{
					machine.Settings.Call(mObject, sObject, wait ? schematic : null, inputID.GetInputID(schematic));
				}
				else
				{
					machine.Settings.Call(mObject, sObject, wait ? schematic : null);
				}

				// Continue immediately if not waiting for the global machine.
				if (!wait)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return globalMachine.ToString();
		}

		public override UnityEngine.Color EditorColor
		{
			get { return Maki.EditorSettings.machineNodeColor; }
		}
	}
}
