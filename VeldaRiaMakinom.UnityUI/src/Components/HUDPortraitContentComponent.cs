/*
 * Shows a portrait of the content provider's current user in a UI portrait component, using the
 * selected portrait type. Start disables the component when the provider or portrait component is
 * missing. UpdateContent runs on start and on each provider change, and clears the portrait when
 * there is no user.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    [AddComponentMenu("Makinom/UI/HUD/Content/HUD Portrait Content")]
    public class HUDPortraitContentComponent : HUDContentComponent<HUDPortraitContentComponent.Settings>
    {
        protected override void Reset()
        {
            base.Reset();

            // Editor default: the portrait component is searched among this object's children,
            // unlike the provider, which is searched among parents.
            settings.portraitComponent = GetComponentInChildren<UIPortraitComponent>();
        }

        protected override void Start()
        {
            if (contentProvider != null && settings.portraitComponent != null)
            {
                base.Start();
            }
            else
            {
                this.enabled = false;
            }
        }

        public override void UpdateContent()
        {
            if (settings.portraitComponent != null)
            {
                if (contentProvider != null && contentProvider.User != null)
                    settings.portraitComponent.SetPortrait(ComponentHelper.GetPortrait(settings.portraitType.StoredAsset, contentProvider.User));
                else
                    settings.portraitComponent.SetPortrait(null);
            }
        }

        public class Settings : BaseData
        {
            [EditorHelp("Portrait Component", "Select the 'UI Portrait' component that will be used to display the portrait.")]
            [EditorInfo(allowSceneObjects = true)]
            public UIPortraitComponent portraitComponent;

            [EditorHelp("Portrait Type", "Select the portrait type that will be displayed.", "")]
            public AssetSelection<PortraitTypeAsset> portraitType = new AssetSelection<PortraitTypeAsset>();
        }
    }
}
