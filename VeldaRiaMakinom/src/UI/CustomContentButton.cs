/*
 * Extends ContentButton so that every content object it builds, through either GetContent
 * overload, is passed to the customInput settings before it is returned.
 */
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class CustomContentButton : ContentButton
    {
        /// <summary>
        /// Settings that both GetContent overloads apply to the content they return.
        /// </summary>
        public UICustomInputSettings customInput = new UICustomInputSettings();

        public CustomContentButton()
        {

        }

        public CustomContentButton(string name) : base(name) { }

        public override UIButtonInputContent GetContent()
        {
            UIButtonInputContent content = base.GetContent();
            customInput.Use(content);
            return content;
        }

        public override UIButtonInputContent GetContent(Schematic schematic, int index, VariableHandler handler)
        {
            UIButtonInputContent content = base.GetContent(schematic, index, handler);
            customInput.Use(content);
            return content;
        }
    }
}
