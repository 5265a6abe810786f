/*
 * Abstract base for start settings: each subclass attaches its own machine component through
 * AddComponent. CanStart additionally requires the machine's game object to be active in the
 * hierarchy and its component enabled, while CanStartDisabled only runs the machine's condition
 * check.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics {
	public abstract class BaseMachineStartSetting : BaseTypeData {
		public abstract BaseMachineComponent AddComponent (GameObject gameObject);


		public virtual bool CanStart(BaseConditionComponent machine, GameObject startingObject) {
			return machine.gameObject.activeInHierarchy && machine.enabled && machine.CheckConditions (startingObject, false);
		}

		public virtual bool CanStartDisabled(BaseConditionComponent machine, GameObject startingObject) {
			return machine.CheckConditions (startingObject, false);
		}
	}
}
