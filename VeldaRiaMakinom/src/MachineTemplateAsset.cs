/*
 * Asset type that stores MachineTemplate entries under the data name "Machine Template".
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom
{
    public class MachineTemplateAsset : MakinomGenericAsset<MachineTemplate>
    {
        public override string DataName { get { return "Machine Template"; } }
    }
}
