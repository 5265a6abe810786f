/*
 * Asset type that stores a GlobalMachine under the data name "Global Machine".
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    public class GlobalMachineAsset : MakinomGenericAsset<GlobalMachine>
    {
        public override string DataName { get { return "Global Machine"; } }
    }
}
