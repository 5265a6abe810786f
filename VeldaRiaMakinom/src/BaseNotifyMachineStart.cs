/*
 * Abstract base for triggers that attach a machine's Notify callback to events and detach it
 * again.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public abstract class BaseNotifyMachineStart : BaseTypeData
    {
        public abstract void Register(GameObject machineObject, Notify notify);
        public abstract void Unregister(GameObject machineObject, Notify notify);
    }
}
