using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's global machines: auto and key machines are checked each frame while the game
	/// runs, scene machines start on scene changes.
	/// </summary>
	public class GlobalMachinesSettings : BaseData
	{
		/// <summary>
		/// The project's global machine assets, taken from the loaded project on first use.
		/// </summary>
		protected List<GlobalMachineAsset> machines;

		public GlobalMachinesSettings()
		{
		}

		/// <summary>
		/// The number of global machines.
		/// </summary>
		protected int Count
		{
			get { return Machines.Count; }
		}

		/// <summary>
		/// The global machine at the index, or null if the index is out of range.
		/// </summary>
		protected GlobalMachine Get(int index)
		{
			if(index >= 0 && index < Machines.Count && Machines[index] != null)
			{
				return Machines[index].Settings;
			}
			return null;
		}

		protected List<GlobalMachineAsset> Machines
		{
			get
			{
				if(machines == null)
				{
					machines = Maki.Data != null ? Maki.Data.GetAssets<GlobalMachineAsset>() : new List<GlobalMachineAsset>();
				}
				return machines;
			}
		}

		/// <summary>
		/// Loads the schematics of all global machines for a new or loaded game.
		/// </summary>
		public void InitGlobalMachines()
		{
			for(int i = 0; i < Count; i++)
			{
				GlobalMachine machine = Get(i);
				if(machine != null)
				{
					machine.LoadSchematic();
				}
			}
		}

		/// <summary>
		/// Checks the auto and key machines while the game is running. Outside of a pause all of
		/// them are checked, during a pause only those running in pause; key machines also need the
		/// player control not to be blocked.
		/// </summary>
		public void Tick()
		{
			if(Maki.Game.Running)
			{
				for(int i = 0; i < Count; i++)
				{
					GlobalMachine machine = Get(i);
					if(machine != null && (!Maki.Game.Paused || machine.inPause) &&
						(machine.IsAutoType() || (machine.IsKeyType() && !Maki.Control.Blocked)))
					{
						machine.Tick();
					}
				}
			}
		}

		/// <summary>
		/// Starts the scene machines matching a stage of a scene change (in the old or new scene,
		/// before or after fading) and its type; custom types start machines with the same custom
		/// type. The machines run with the player as machine and starting object.
		/// </summary>
		public void SceneChangeMachines(bool inOldScene, bool beforeFade, GlobalMachineSceneChangeType loadType, string customType)
		{
			for(int i = 0; i < Count; i++)
			{
				GlobalMachine machine = Get(i);
				if(machine != null && machine.IsSceneType() &&
					machine.inOldScene == inOldScene &&
					machine.beforeFade == beforeFade &&
					(GlobalMachineSceneChangeType.All == machine.sceneChangeType ||
						(GlobalMachineSceneChangeType.Custom == machine.sceneChangeType ?
							(GlobalMachineSceneChangeType.Custom == loadType && machine.customSceneChangeType == customType) :
							machine.sceneChangeType == loadType)) &&
					machine.CheckConditions())
				{
					GameObject player = Maki.Game.Player.GameObject;
					machine.Call(player, player, null);
				}
			}
		}

		/// <summary>
		/// Stops all running global machines.
		/// </summary>
		public void StopAll()
		{
			for(int i = 0; i < Count; i++)
			{
				GlobalMachine machine = Get(i);
				if(machine != null)
				{
					machine.Stop();
				}
			}
		}
	}
}
