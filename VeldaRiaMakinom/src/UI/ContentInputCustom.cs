/*
 * Extends ContentInput so that each GetContent overload also hands its finished result to
 * customInput.Use. Because the base has already added the description and tooltip, Use sees the
 * complete content. UpdateContent is not overridden, so refreshing an existing content does not
 * reapply the custom input settings.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>Data class to manage an input's content, description and optional custom input.</para>
    /// </summary>
    public class ContentInputCustom : ContentInput
    {
        /// <summary>
        /// <para>Custom input options.</para>
        /// </summary>
        public UICustomInputSettings customInput = new UICustomInputSettings();

        public ContentInputCustom()
        {
        }

        public ContentInputCustom(string name) : base(name)
        {
        }

        public override UIButtonInputContent GetContent()
        {
            var content = base.GetContent();
            customInput.Use(content);
            return content;
        }
        public override UIButtonInputContent GetContent(Schematics.Schematic schematic, int actorID, VariableHandler handler)
        {
            var content = base.GetContent(schematic, actorID, handler);
            customInput.Use(content);
            return content;
        }

        /// <summary>
        /// Use runs after the base call returns, so it works on content whose description and
        /// tooltip are already set.
        /// </summary>
        public override V GetContent<V>()
        {
            var content = base.GetContent<V>();
            customInput.Use(content);
            return content;
        }
        public override V GetContent<V>(Schematics.Schematic schematic, int actorID, VariableHandler handler)
        {
            var content = base.GetContent<V>(schematic, actorID, handler);
            customInput.Use(content);
            return content;
        }
    }
}
