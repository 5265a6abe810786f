/*
 * Counts down a delay and resumes a waiting runtime node: DoContinue subtracts the given delta,
 * and once time reaches zero or less calls node.Continue and returns true.
 */
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.Makinom.Schematics
{
    public class ContinueAfterTime
    {
        public ISchematicRuntimeNode node;
        public float time = 0f;

        public ContinueAfterTime(float t, ISchematicRuntimeNode node)
        {
            time = t;
            this.node = node;
        }

        public bool DoContinue(float delta)
        {
            time -= delta;
            if (time <= 0f)
            {
                node.Continue();
                return true;
            }
            return false;
        }
    }
}
