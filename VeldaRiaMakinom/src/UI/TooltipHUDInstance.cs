/*
 * Drives one HUD that shows the current tooltip content when the settings accept it. The tooltip's
 * change event updates a flag and the HUD's user. IsVisible adds that flag to the game state and
 * variable checks, so Tick opens and closes the HUD as tooltips come and go.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class TooltipHUDInstance : HUDInstance
    {
        protected TooltipHUDSetting typeSettings;
        protected UIBaseLayout layout;

        protected IHUD hud;
        protected bool tooltipVisible = false;

        public TooltipHUDInstance(HUDSetting settings, TooltipHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;
            this.layout = this.typeSettings.layout.GetScreen();

            isCalled = true;

            hud = CreateHUD();
            Register();

            // Takes the tooltip present at construction instead of waiting for the first change
            // event.
            TooltipChanged();
        }

        /// <summary>
        /// Has no isRegistered guard: each call adds one more subscription, so calls to Register
        /// and Unregister need to be paired.
        /// </summary>
        public override void Register()
        {
            Maki.UI.Tooltip.TooltipChanged += TooltipChanged;
        }

        public override void Unregister()
        {
            Maki.UI.Tooltip.TooltipChanged -= TooltipChanged;
        }

        public virtual void TooltipChanged()
        {
            tooltipVisible = typeSettings.CheckTooltip(Maki.UI.Tooltip.TooltipContent);
            // Content the settings reject leaves the HUD's user as it was. Only the flag turns
            // false, which closes an open HUD on the next Tick.
            if (tooltipVisible && hud != null)
            {
                hud.User = Maki.UI.Tooltip.TooltipContent;
            }
        }

        public override IUIBase GetCursorOver()
        {
            if (hud != null && hud.IsCursorOver)
            {
                return hud;
            }

            return null;
        }

        protected virtual IHUD CreateHUD()
        {
            var hud = typeSettings.CreateHUD(settings) as IHUD;
            if (hud != null)
            {
                hud.Control = this;
                hud.Layout = layout;
                hud.Init(null, settings.inputID.GetInputID());
                if (isOpen)
                {
                    hud.Open();
                }
            }

            return hud;
        }

        protected override bool IsVisible()
        {
            if (hud != null && tooltipVisible && typeSettings.gameState.Check() && typeSettings.variableCondition.CheckVariables(call))
            {
                return true;
            }

            return false;
        }

        protected override void Open()
        {
            if (hud != null)
            {
                hud.Layout = layout;
                hud.Open();
            }
        }

        protected override void Close()
        {
            if (hud != null)
            {
                hud.Close();
            }
        }

        public override IUIBase GetHUD() { return hud; }
    }
}
