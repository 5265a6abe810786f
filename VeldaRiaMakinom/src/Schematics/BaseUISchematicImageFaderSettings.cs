/*
 * Default fader settings: CreateImageFader ignores the schematic and builds a plain BaseImageFader
 * from the layer, id, bounds and color.
 */
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class BaseUISchematicImageFaderSettings : BaseTypeData
    {
        public virtual BaseImageFader CreateImageFader(Schematic schematic, UILayerSetting layer, int id, Rect bounds, Color color)
        {
            return new BaseImageFader(layer, id, bounds, color);
        }
    }
}
