/*
 * Builds a UIPortrait from one main portrait selection plus any number of additional selections,
 * each keyed by a content ID. Each of the three GetPortrait overloads passes its argument (none, a
 * data call or a portrait content) to the main selection and to every additional selection. As a
 * result, every portrait in the result comes from the same source.
 */
namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Portrait content.
    /// </summary>
    public class PortraitContent<T> : BaseData where T : IPortraitSelection, IBaseData, new()
    {
        /// <summary>
        /// T must have a parameterless constructor, so the main selection can be created here.
        /// </summary>
        public T mainPortrait = new T();

        [EditorArray("Add Additional Portrait",
                            "Adds an additional portrait, identified by a content ID.\nAdditional portraits are displayed by UI boxes in portrait components with matching IDs.",
                            "",
                            "Remove",
                            "Removes this additional portrait.",
                            "",
                            isCopy = true,
                            isMove = true,
                            foldout = true,
                            foldoutText = new string[] {"Additional Portrait", "Additional portraits are displayed by UI boxes in content components with matching IDs.", ""})]
        public ContentID<T>[] additionalPortrait = new ContentID<T>[0];

        //-----

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        public virtual UIPortrait GetPortrait()
        {
            UIPortrait result = new UIPortrait(mainPortrait.GetPortrait());

            // Additional portraits are added in array order under their content IDs, and null
            // results are passed on as they are. An empty array leaves only the main portrait.
            for(int i = 0; i < additionalPortrait.Length; i++)
            {
                result.AddAdditionalPortrait(additionalPortrait[i].contentID, additionalPortrait[i].content.GetPortrait());
            }

            return result;
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="call">Data call.</param>
        public virtual UIPortrait GetPortrait(IDataCall call)
        {
            // Same steps as the parameterless overload, but each selection resolves its portrait
            // from the data call.
            UIPortrait result = new UIPortrait(mainPortrait.GetPortrait(call));

            for(int i = 0; i < additionalPortrait.Length; i++)
            {
                result.AddAdditionalPortrait(additionalPortrait[i].contentID, additionalPortrait[i].content.GetPortrait(call));
            }

            return result;
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="portrait">Portrait.</param>
        public virtual UIPortrait GetPortrait(IPortraitContent portrait)
        {
            // Each selection resolves its portrait from the given portrait content, so a null
            // content reaches every selection unchanged.
            UIPortrait result = new UIPortrait(mainPortrait.GetPortrait(portrait));

            for(int i = 0; i < additionalPortrait.Length; i++)
            {
                result.AddAdditionalPortrait(additionalPortrait[i].contentID, additionalPortrait[i].content.GetPortrait(portrait));
            }

            return result;
        }
    }
}
