/*
 * Stores everything needed to play a schematic asset later: the asset, the machine and starting
 * objects, resource overrides, execution and update types, an input ID, a pause flag and an
 * optional priority. MachineStack matches entries through the Is methods, calls Start to create
 * and play a new Schematic, and calls Stop to halt the one created most recently.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class MachineStackWrapper
    {
        MakinomSchematicAsset schematicAsset = null;
        Schematic schematic = null;
        object machineObject = null;
        object startingObject = null;
        SchematicResourceOverrides resourceOverrides = null;
        MachineExecutionType executionType = MachineExecutionType.Single;
        MachineUpdateType updateType = MachineUpdateType.Update;
        bool inPause = false;
        bool isPriority = false;
        int priority = 0;
        int inputID = 0;

        public MachineStackWrapper(MakinomSchematicAsset schematicAsset, object machineObject, object startingObject, SchematicResourceOverrides resourceOverrides, MachineExecutionType executionType, MachineUpdateType updateType, int inputID, bool inPause)
        {
            this.schematicAsset = schematicAsset;
            this.machineObject = machineObject;
            this.startingObject = startingObject;
            this.resourceOverrides = resourceOverrides;
            this.executionType = executionType;
            this.updateType = updateType;
            this.inputID = inputID;
            this.inPause = inPause;
        }
        /// <summary>
        /// Same as the other constructor, but marks the entry as prioritised so that Start uses the
        /// priority overload of PlaySchematic.
        /// </summary>
        public MachineStackWrapper(int priority, MakinomSchematicAsset schematicAsset, object machineObject, object startingObject, SchematicResourceOverrides resourceOverrides, MachineExecutionType executionType, MachineUpdateType updateType, int inputID, bool inPause)
        {
            this.schematicAsset = schematicAsset;
            this.machineObject = machineObject;
            this.startingObject = startingObject;
            this.resourceOverrides = resourceOverrides;
            isPriority = true;
            this.priority = priority;
            this.executionType = executionType;
            this.updateType = updateType;
            this.inputID = inputID;
            this.inPause = inPause;
        }

        /// <summary>
        /// Only MachineExecutionType.Multi counts; Single and Blocking are both non-multi.
        /// </summary>
        public bool IsMulti
        {
            get
            {
                return MachineExecutionType.Multi == executionType;
            }
        }
        public bool IsSchematicAsset(MakinomSchematicAsset other)
        {
            return schematicAsset == other;
        }
        /// <summary>
        /// Both sides are typed object, so this comparison, like the starting object check, is by
        /// reference.
        /// </summary>
        public bool IsMachineObject(object gameObject)
        {
            return machineObject == gameObject;
        }
        public bool IsStartingObject(object gameObject)
        {
            return startingObject == gameObject;
        }

        /// <summary>
        /// Each call builds a new Schematic from the asset and replaces the reference that Stop
        /// uses.
        /// </summary>
        public void Start(ISchematicStarter starter, VariableHandler localVariables, SelectedDataHandler selectedData)
        {
            // Without an asset nothing is played, and a live starter is notified at once so that a
            // MachineStack waiting on this entry moves on.
            if (schematicAsset != null)
            {
                schematic = new Schematic(schematicAsset);
                // The shared local variables and selected data replace the schematic's own only
                // when they are supplied.
                if (localVariables != null)
                    schematic.Variables = localVariables;
                if (selectedData != null)
                    schematic.SelectedData = selectedData;
                schematic.InPause = inPause;
                if (resourceOverrides != null)
                    resourceOverrides.UseOverrides(schematic);
                // The blocking flag is derived from the execution type, and the wrapper passes
                // itself as the first argument in both calls.
                if (isPriority)
                    schematic.PlaySchematic(priority, this, starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, inputID);
                else
                    schematic.PlaySchematic(this, starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, inputID);
            }
            else if (ComponentHelper.IsAlive(starter))
                starter.SchematicFinished(null);
        }
        /// <summary>
        /// Does nothing before Start has created a schematic, or once that schematic has stopped
        /// executing.
        /// </summary>
        public void Stop()
        {
            if (schematic != null && schematic.Executing)
                schematic.Stop();
        }
    }
}
