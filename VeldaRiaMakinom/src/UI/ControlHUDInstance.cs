/*
 * Drives one HUD that the constructor builds once from the control HUD settings and places in the
 * screen layout those settings name. The base Tick asks IsVisible, which also needs the HUD to
 * exist, and then calls Open or Close, which pass on to that HUD.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class ControlHUDInstance : HUDInstance
    {
        protected ControlHUDSetting typeSettings;
        protected UIBaseLayout layout;

        protected IHUD hud;

        public ControlHUDInstance(HUDSetting settings, ControlHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;
            this.layout = this.typeSettings.layout.GetScreen();

            // Set before CreateHUD runs. isOpen is still false at this point, so the HUD is only
            // initialised here and the first visible Tick opens it.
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
            // The as cast gives null when the created object is not an IHUD. Every member then
            // acts as if there is no HUD, and IsVisible stays false.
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
            return hud != null && typeSettings.gameState.Check() && typeSettings.variableCondition.CheckVariables(call);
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
