/*
 * Holds a list of machines waiting to run and executes them one after another from the front. Add
 * and Remove edit the list by position, while Start begins a run that takes each entry off index 0
 * and starts it. Non-multi machines get the stack itself as their starter, so their
 * SchematicFinished call advances the run; multi machines are started without a starter and
 * followed at once. An optional pause of timeBetween seconds separates entries. The caller of
 * Start is notified through SchematicFinished once the list is empty or Stop has taken effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class MachineStack : ISchematicStarter
    {
        /// <summary>
        /// Entries are removed as they start, so a run consumes the list.
        /// </summary>
        List<MachineStackWrapper> stack = new List<MachineStackWrapper>();

        public bool ContainsSchematicAsset(MakinomSchematicAsset schematicAsset)
        {
            for (int f = 0; f < stack.Count; f++)
                if (stack[f].IsSchematicAsset(schematicAsset))
                    return true;
            return false;
        }
        public bool ContainsMachineObject(object machineObject)
        {
            for (int f = 0; f < stack.Count; f++)
                if (stack[f].IsMachineObject(machineObject))
                    return true;
            return false;
        }
        public bool ContainsStartingObject(object startingObject)
        {
            for (int f = 0; f < stack.Count; f++)
                if (stack[f].IsStartingObject(startingObject))
                    return true;
            return false;
        }

        public void Clear()
        {
            stack.Clear();
        }
        public int Count
        {
            get
            {
                return stack.Count;
            }
        }
        /// <summary>
        /// Insert and Set fall back to appending when the index is outside the list. Random inserts
        /// at, or replaces, a random position, and Last replaces the final entry; on an empty list
        /// both simply append. A change type other than these five leaves the list unchanged.
        /// </summary>
        public void Add(MachineStackWrapper machine, VariableListChangeType change, bool randomInsert, int index)
        {
            if (change == VariableListChangeType.Add)
                stack.Add(machine);
            else if (VariableListChangeType.Insert == change)
            {
                if (index >= 0 && index < stack.Count)
                    stack.Insert(index, machine);
                else
                    stack.Add(machine);
            }
            else if (VariableListChangeType.Set == change)
            {
                if (index >= 0 && index < stack.Count)
                    stack[index] = machine;
                else
                    stack.Add(machine);
            }
            else if (VariableListChangeType.Random == change)
            {
                if (stack.Count > 0)
                {
                    if (randomInsert)
                        stack.Insert(UnityWrapper.Range(0, stack.Count), machine);
                    else
                        stack[UnityWrapper.Range(0, stack.Count)] = machine;
                }
                else
                    stack.Add(machine);
            }
            else if (VariableListChangeType.Last == change)
            {
                if (stack.Count > 0)
                    stack[stack.Count - 1] = machine;
                else
                    stack.Add(machine);
            }
        }
        /// <summary>
        /// For Index, an out-of-range index removes the last entry instead. On an empty list every
        /// branch does nothing.
        /// </summary>
        public void Remove(MachineStackGetType getType, int index)
        {
            if (getType == MachineStackGetType.Index)
            {
                if (index >= 0 && index < stack.Count)
                    stack.RemoveAt(index);
                else if (stack.Count > 0)
                    stack.RemoveAt(stack.Count - 1);
            }
            else if (MachineStackGetType.Random == getType)
            {
                if (stack.Count > 0)
                    stack.RemoveAt(UnityWrapper.Range(0, stack.Count));
            }
            else if (MachineStackGetType.Last == getType)
            {
                if (stack.Count > 0)
                    stack.RemoveAt(stack.Count - 1);
            }
        }
        /// <summary>
        /// Stepping f back after RemoveAt makes the loop check the entry that slid into the freed
        /// slot. Example: with [A, A, B] and all true, both A entries go; with all false, only the
        /// first does.
        /// </summary>
        public void RemoveSchematicAsset(MakinomSchematicAsset schematicAsset, bool all)
        {
            for (int f = 0; f < stack.Count; f++)
                if (stack[f].IsSchematicAsset(schematicAsset))
                {
                    stack.RemoveAt(f--);
                    if (!all)
                        return;
                }
        }
        public void RemoveMachineObject(object machineObject, bool all)
        {
            for (int f = 0; f < stack.Count; f++)
                if (stack[f].IsMachineObject(machineObject))
                {
                    stack.RemoveAt(f--);
                    if (!all)
                        return;
                }
        }
        public void RemoveStartingObject(object startingObject, bool all)
        {
            for (int f = 0; f < stack.Count; f++)
                if (stack[f].IsStartingObject(startingObject))
                {
                    stack.RemoveAt(f--);
                    if (!all)
                        return;
                }
        }
        public void Reverse()
        {
            stack.Reverse();
        }
        public void Shuffle()
        {
            ArrayHelper.Shuffle(ref stack);
        }

        /// <summary>
        /// Run state, set by Start and reset in StartNextMachine once the list is used up or the
        /// run is stopped.
        /// </summary>
        ISchematicStarter starter = null;
        VariableHandler localVariables = null;
        SelectedDataHandler selectedData = null;
        bool executing = false;
        bool stopFlag = false;
        MachineStackWrapper runningMachine = null;
        float timeBetween = 0;

        public bool Executing
        {
            get
            {
                return executing;
            }
        }
        /// <summary>
        /// Only one run happens at a time. A second Start while executing leaves the current run
        /// alone and immediately reports completion to the new starter, if that starter is still
        /// alive.
        /// </summary>
        public void Start(ISchematicStarter starter, float timeBetween, VariableHandler localVariables, SelectedDataHandler selectedData)
        {
            if (!executing)
            {
                this.starter = starter;
                this.timeBetween = timeBetween;
                this.localVariables = localVariables;
                this.selectedData = selectedData;
                runningMachine = null;
                stopFlag = false;
                executing = true;
                // The first entry starts straight away, without the timeBetween delay.
                StartNextMachine();
            }
            else if (ComponentHelper.IsAlive(starter))
                starter.SchematicFinished(null);
        }
        /// <summary>
        /// Stop only raises a flag, so the run ends the next time StartNextMachine is reached. With
        /// stopRunningMachine, the current machine is also stopped.
        /// </summary>
        public void Stop(bool stopRunningMachine)
        {
            if (executing)
            {
                stopFlag = true;
                if (stopRunningMachine && runningMachine != null)
                    runningMachine.Stop();
            }
        }
        /// <summary>
        /// The wait is skipped when stopping or when the list is empty, so the run ends without
        /// delay.
        /// </summary>
        void NextMachine()
        {
            if (timeBetween > 0 && !stopFlag && stack.Count > 0)
                Maki.StartCoroutine(NextMachineWait());
            else
                StartNextMachine();
        }
        /// <summary>
        /// Runs on Maki's coroutine runner. stopFlag is only checked after the wait, inside
        /// StartNextMachine.
        /// </summary>
        IEnumerator NextMachineWait()
        {
            yield return new WaitForSeconds(timeBetween);
            StartNextMachine();
        }
        void StartNextMachine()
        {
            if (!stopFlag && stack.Count > 0)
            {
                // The entry is removed before it starts, so if its Start calls straight back into
                // SchematicFinished, the next call takes the following entry.
                runningMachine = stack[0];
                stack.RemoveAt(0);
                // Multi machines have no starter that would call back, so the stack advances on
                // its own.
                if (runningMachine.IsMulti)
                {
                    runningMachine.Start(null, localVariables, selectedData);
                    NextMachine();
                }
                else
                    runningMachine.Start(this, localVariables, selectedData);
            }
            else
            {
                // State is reset before the starter is notified, so the starter may call Start
                // again from within SchematicFinished.
                executing = false;
                stopFlag = false;
                runningMachine = null;
                if (ComponentHelper.IsAlive(starter))
                    starter.SchematicFinished(null);
            }
        }
        /// <summary>
        /// Callback from a finished non-multi machine. Once the run has ended it only clears
        /// runningMachine.
        /// </summary>
        public void SchematicFinished(Schematic schematic)
        {
            runningMachine = null;
            if (executing)
                NextMachine();
        }
    }
}
