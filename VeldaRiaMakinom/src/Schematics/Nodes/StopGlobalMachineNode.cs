/*
 * Stops either every global machine through Maki.GlobalMachines.StopAll or the one selected asset
 * through its Settings.Stop. It always continues with next straight away, without waiting for
 * anything to end.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Stop Global Machine", "Stops a global machine.\nThe global machine is only stopped if it's currently running and not using the 'Multi' execution type.", "")]
	[NodeInfo("Machine")]
	public class StopGlobalMachineNode : BaseSchematicNode
	{
		[EditorHelp("Stop All", "Stop all global machines.")]
		public bool stopAll = false;

		[EditorHelp("Global Machine", "Select the global machine that will be called.", "")]
		[EditorCondition("stopAll", false)]
		[EditorEndCondition]
		public AssetSelection<GlobalMachineAsset> globalMachine = new AssetSelection<GlobalMachineAsset>();

		public override void Execute(Schematic schematic)
		{
			if (stopAll)
			{
				Maki.GlobalMachines.StopAll();
			}
			else
			{
				GlobalMachineAsset machine = globalMachine;
				// With stopAll off and no asset selected, nothing is stopped, but the node still
				// finishes.
				if (machine != null)
				{
					machine.Settings.Stop();
				}
			}
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return stopAll ? "All" : globalMachine.ToString();
		}

		public override UnityEngine.Color EditorColor
		{
			get { return Maki.EditorSettings.machineNodeColor; }
		}
	}
}
