using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// <para>HUD contents additional add to a menu's content.</para>
    /// </summary>
    public class HUDContent : BaseData
    {
        /// <summary>
        /// <para>Add HUD Content</para>
        /// <para>Add HUDs to the displayed content.</para>
        /// </summary>
        [EditorHelp("Add HUD Content", "Add HUDs to the displayed content.")]
        public bool addHUD = false;

        /// <summary>
        /// <para>Main Content HUD</para>
        /// <para>HUD added to the main content.</para>
        /// <para>Select no HUD to only use the displaying UI's HUD.</para>
        /// </summary>
        [EditorHelp("Main Content HUD", "HUD added to the main content.\nSelect no HUD to only use the displaying UI's HUD.")]
        [EditorCondition("addHUD", true)]
        [EditorAutoInit]
        public AssetSelection<HUDAsset> mainContent;

        /// <summary>
        /// <para>Add Additional Content</para>
        /// <para>Adds an additional content, identified by a content ID.</para>
        /// <para>Additional content is displayed by UI boxes in content components with matching IDs.</para>
        /// </summary>
        [EditorArray("Add Additional Content", "Adds an additional content, identified by a content ID.\nAdditional content is displayed by UI boxes in content components with matching IDs.", "", "Remove", "Removes this additional content.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[]
        {
            "Additional Content",
            "Additional content is displayed by UI boxes in content components with matching IDs.",
            "",
        })]
        [EditorEndCondition]
        [EditorAutoInit]
        public ContentID<AdditionalHUDContent>[] additionalContent;

        /// <summary>
        /// Only runs when addHUD is set; otherwise the HUDs already on the content stay as they
        /// are. A new UIHUD is built for the given user on every call.
        /// </summary>
        public void UpdateContent(UIContent content, object user)
        {
            if (addHUD)
            {
                // The main content always receives a new HUD here, even when no HUD asset is
                // selected, so a previous main HUD is replaced.
                content.mainContent.hud = new UIHUD(mainContent.StoredAsset, user);

                for(int i = 0; i < additionalContent.Length; i++)
                {
                    // GetAdditionalContent creates an empty UIText for an ID that is not present
                    // yet, so every configured ID ends up with a HUD. If an ID is listed twice,
                    // the later entry's HUD wins.
                    content.GetAdditionalContent(additionalContent[i].contentID).hud = new UIHUD(additionalContent[i].content.hud.StoredAsset, user);
                }
            }
        }
    }
}
