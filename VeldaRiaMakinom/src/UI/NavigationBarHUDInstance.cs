/*
 * Drives one navigation bar HUD that the constructor builds in the screen layout from its
 * settings. The base Tick opens or closes it by the game state and variable condition, and never
 * opens it when no HUD was created.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class NavigationBarHUDInstance : HUDInstance
    {
        protected NavigationBarHUDSetting typeSettings;
        protected UIBaseLayout layout;

        protected IHUD hud;

        public NavigationBarHUDInstance(HUDSetting settings, NavigationBarHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;
            this.layout = this.typeSettings.layout.GetScreen();

            // Set before CreateHUD runs while isOpen is still false, so the HUD is only
            // initialised here and opened by the first visible Tick.
            isCalled = true;

            hud = CreateHUD();
            Register();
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
            if (hud != null && typeSettings.gameState.Check() && typeSettings.variableCondition.CheckVariables(call))
            {
                return true;
            }

            return false;
        }

        protected override void Open()
        {
            if (hud != null)
            {
                // Layout is reassigned before every opening, not only at creation.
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
