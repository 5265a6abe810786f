/*
 * Tests a texture against a configured texture selection. With any set, being among all of the
 * selection's textures counts; otherwise only the currently selected texture matches.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicTextureCheck : BaseData
    {
        [EditorHelp("Texture", "Select the texture used for the check.")]
        public SchematicTextureSelection texture = new SchematicTextureSelection();
        [EditorHelp("Any Texture", "When using a texture resource, any of the defined textures can match.\n" +
            "If disabled, only the current texture (based on the 'Use Order') will be checked.")]
        public bool any = false;
        [EditorHide]
        public int next = -1;
        public bool Check(Texture tex, Schematic schematic)
        {
            if(any)
            {
                return texture.Contains(tex, schematic);
            }
            // Uses Unity object equality, so a null tex only matches when the selection yields no
            // texture.
            return texture.GetTexture(schematic) == tex;
        }
        public override string ToString()
        {
            return texture.ToString();
        }
    }
}
