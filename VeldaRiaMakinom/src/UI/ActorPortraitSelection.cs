/*
 * Picks a portrait for one actor and one portrait type, either through a schematic that looks up
 * the actor or from a given portrait content. The data-call overload passes schematic calls on to
 * the schematic overload. Any other call, and the parameterless overload, yield null in this
 * class. So a portrait is only found when a schematic or a non-null portrait content supplies it.
 */
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    public class ActorPortraitSelection : BaseData, IPortraitSelection
    {
        [EditorHelp("Actor", "Select the actor who's portrait will be used.", "")]
        [EditorInfo(isTabPopup = true, tabPopupID = 0)]
        public int actorID = 0;

        [EditorHelp("Portrait Type", "Select the portrait type that will be displayed.\nIf the actor doesn't have the selected portrait type, no portrait will be displayed.", "")]
        public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();

        //-----

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        public virtual IPortrait GetPortrait()
        {
            return null;
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="call">Data call.</param>
        public virtual IPortrait GetPortrait(IDataCall call)
        {
            // Only a schematic call can resolve an actor by ID; every other data call gets no
            // portrait here.
            if(call is Schematic)
            {
                return GetPortrait((Schematic)call);
            }

            return null;
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="schematic">Schematic.</param>
        public virtual IPortrait GetPortrait(Schematic schematic)
        {
            // The actor ID and the portrait type are passed on unchanged, and the schematic looks
            // up the actor and its portrait.
            return schematic.GetActorPortrait(actorID, portraitType);
        }

        /// <summary>
        /// Gets the portrait.
        /// </summary>
        /// <returns>The portrait.</returns>
        /// <param name="portrait">Portrait.</param>
        public virtual IPortrait GetPortrait(IPortraitContent portrait)
        {
            // A null content yields null without a lookup. This path uses only the portrait type
            // and ignores the actor ID.
            if(null != portrait)
            {
                return portrait.GetPortrait(portraitType);
            }

            return null;
        }
    }
}
