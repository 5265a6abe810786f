/*
 * Named, indexed data entry holding a machine component setup that can serve as a reusable
 * template. EditorName reads and writes the same name field.
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class MachineTemplate : BaseIndexData
    {
        public MachineTemplate() : base() { }
        /// <summary>
        /// Assigns the local name field as well, so EditorName returns the name passed in.
        /// </summary>
        public MachineTemplate(string name) : base(name) { this.name = name; }

        [EditorHelp("Name", "The name of the template.")]
        [EditorFoldout("Machine Template Settings", "Define the name of the machine template."), EditorEndFoldout]
        [EditorWidth(true)]
        public string name = "";

        public MachineComponentSetup machineSetup = new MachineComponentSetup();
        public override string EditorName { get { return name; } set { name = value; } }
    }
}
