using System;
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Setup for machine components that is used by MachineComponent.
	/// </summary>
	public class MachineComponentSetup : BaseData
	{
		#region Start Settings

		/// <summary>
		/// This holds the full type name of the start setting class. EditorAutoSetup replaces
		/// startSettings whenever its type stops matching this string.
		/// </summary>
		[EditorHelp("Component Type", "Select the machine component that will be used:")]
		[EditorFoldout("Start Settings", "Define how this machine can be started.")]
		[EditorInfo(settingBaseType = typeof(BaseMachineStartSetting), settingAutoSetup = "startSettings")]
		public string type = typeof(InteractionMachineStartSetting).ToString();

		/// <summary>
		/// The default instance matches the default type string, so both agree before any editor
		/// change.
		/// </summary>
		[EditorEndFoldout]
		public BaseMachineStartSetting startSettings = new InteractionMachineStartSetting();

		#endregion

		#region Asset Settings

		[EditorFoldout("Asset Settings", "Select the schematic asset and define the machine's execution settings.")]
		[EditorEndFoldout]
		public MachineAssetSetting assetSetting = new MachineAssetSetting();

		#endregion

		#region Condition Settings

		[EditorFoldout("Condition Settings", "Define variable conditions that must be valid to start the machine.")]
		[EditorEndFoldout]
		public ComponentConditionSetting conditionSetting = new ComponentConditionSetting();

		#endregion

		#region Start Variable Settings

		[EditorFoldout("Start Variable Settings", "Define local variable changes when starting the machine.")]
		[EditorEndFoldout]
		public MachineStartVariableSetting startVariableSetting = new MachineStartVariableSetting();

		#endregion

		#region Change After Settings

		[EditorFoldout("Change After Settings", "Define variable changes after the machine finished execution.")]
		[EditorEndFoldout]
		public MachineChangeAfterSetting changeAfterSetting = new MachineChangeAfterSetting();

		#endregion

		/// <summary>
		/// Auto setup field after editor changed
		/// </summary>
		/// <param name="fieldName">The field that was changed</param>
		public override void EditorAutoSetup(string fieldName)
		{
			// Get machine component
			if (!startSettings.IsType(type))
			{
				// Get data from old object
				DataObject data = startSettings.GetData();

				// Create new instance
				var comp = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseMachineStartSetting));
				// The pattern check also fails on a null result, so both a null and a wrong type
				// go to the fallback branch.
				if (comp is BaseMachineStartSetting)
				{
					startSettings = (BaseMachineStartSetting)comp;
					// The data read from the old start settings before the swap is applied to the
					// new instance, so matching fields carry over the type change.
					startSettings.SetData(data);
				}
				else
				{
					startSettings = new InteractionMachineStartSetting();
					startSettings.SetData(data);
					// The type string is reset to the fallback class, so the next EditorAutoSetup
					// does not retry the type that failed.
					type = startSettings.GetType().ToString();
				}
			}
		}

		/// <summary>
		/// Adds a new component to the game object and sets up its settings
		/// </summary>
		/// <param name="gameObject">The game object to add the component to</param>
		/// <returns>The new component or null</returns>
		public BaseMachineComponent AddComponent(GameObject gameObject)
		{
			// Check game object
			if (gameObject != null)
			{
				// Add component
				BaseMachineComponent comp = startSettings.AddComponent(gameObject);
				// Setup settings
				ComponentSetup(comp);

				// Return 
				return comp;
			}

			// Nothing to add
			return null;
		}

		/// <summary>
		/// Sets up the settings of a machine component
		/// </summary>
		/// <param name="comp">The component to setup</param>
		private void ComponentSetup(BaseMachineComponent comp)
		{
			// Setup settings
			comp.assetSetting.SetData(assetSetting.GetData());
			// These three are assigned by reference, so the component shares them with this setup
			// and later changes here show on the component. Only assetSetting is filled through
			// GetData and SetData instead.
			comp.conditionSetting = conditionSetting;
			comp.startVariableSetting = startVariableSetting;
			comp.changeAfterSetting = changeAfterSetting;
		}

		/// <summary>
		/// Gets an existing machine component using the same schematic
		/// </summary>
		/// <param name="gameObject">The game object to get the component from</param>
		/// <returns>The existing component or null</returns>
		public BaseMachineComponent GetComponent(GameObject gameObject)
		{
			// Check game object
			if (gameObject != null)
			{
				// Get all components
				var comps = gameObject.GetComponents<BaseMachineComponent>();

				// Get component
				for (int i = 0; i < comps.Length; i++)
				{
					// A component matches on the schematic asset alone, so the first component
					// running the same schematic is returned, whatever its start type. A null
					// asset matches a component with no asset set.
					if (comps[i] != null && comps[i].assetSetting.schematicAsset == assetSetting.schematicAsset)
					{
						// Return component
						return comps[i];
					}
				}
			}

			// Nothing found
			return null;
		}

		/// <summary>
		/// Removes an existing machine component using the same schematic
		/// </summary>
		/// <param name="gameObject">The game object to remove the component from</param>
		public void RemoveComponent(GameObject gameObject)
		{
			// Check game object
			if (gameObject != null)
			{
				// Get all components
				var comps = gameObject.GetComponents<BaseMachineComponent>();

				// Get component
				for (int i = 0; i < comps.Length; i++)
				{
					// Only the first match is removed. Object.Destroy takes effect after the
					// current update loop, so GetComponent can still find this component until
					// then.
					if (comps[i] != null && comps[i].assetSetting.schematicAsset == assetSetting.schematicAsset)
					{
						// Remove component
						UnityEngine.Object.Destroy(comps[i]);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Converts the machine setting to a string
		/// </summary>
		/// <returns>The string</returns>
		public override string ToString()
		{
			// The text "null" keeps the label readable when no schematic asset is selected.
			return (assetSetting.schematicAsset != null ? assetSetting.schematicAsset.name : "null") + " (" + type + ")";
		}
	}
}
