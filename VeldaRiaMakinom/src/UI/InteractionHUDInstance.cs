/*
 * Shows one HUD for the first interaction found by the configured interaction source. IsVisible
 * does the work when control isn't blocked, the game state passes, an interaction is found and the
 * variables pass. It then records a changed interaction, makes that interaction's game object the
 * HUD's user and, depending on placement, attaches the HUD to the interaction or to the player.
 * Close forgets the interaction, so the next opening applies user and placement again.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class InteractionHUDInstance : HUDInstance
    {
        protected InteractionHUDSetting typeSettings;
        protected UIBaseLayout layout;

        protected IHUD hud;
        /// <summary>
        /// The interaction last shown, compared by reference to detect a change.
        /// </summary>
        protected IInteractionBehaviour currentInteraction;

        public InteractionHUDInstance(HUDSetting settings, InteractionHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;

            // Only layout placement gets a screen layout. For the other placements, layout stays
            // null and the HUD is positioned through AtGameObject.
            if (InteractionHUDPlacement.UILayout == this.typeSettings.placement)
            {
                this.layout = this.typeSettings.layout.GetScreen();
            }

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
            if (hud != null && !Maki.Control.Blocked && typeSettings.gameState.Check())
            {
                IInteractionBehaviour newInteraction = typeSettings.interaction.GetFirst(typeSettings.interactionSource);
                if (newInteraction != null)
                {
                    if (typeSettings.variableCondition.CheckVariables(call))
                    {
                        // User and placement are reapplied only when the found interaction
                        // changes, such as when moving from one object to another. Staying on the
                        // same interaction leaves the HUD as it is.
                        if (currentInteraction != newInteraction)
                        {
                            currentInteraction = newInteraction;
                            if (currentInteraction != null)
                            {
                                hud.User = currentInteraction.gameObject;
                            }
                            if (InteractionHUDPlacement.Interaction == typeSettings.placement)
                            {
                                if (currentInteraction != null)
                                {
                                    hud.ScreenOffset = typeSettings.offset;
                                    hud.AtGameObject = typeSettings.childObject.GetChild(currentInteraction.gameObject);
                                }
                                else
                                {
                                    hud.ScreenOffset = Vector3.zero;
                                    hud.AtGameObject = null;
                                }
                            }
                            else if (InteractionHUDPlacement.Player == typeSettings.placement)
                            {
                                if (Maki.Game.Player.GameObject != null)
                                {
                                    hud.ScreenOffset = typeSettings.offset;
                                    hud.AtGameObject = typeSettings.childObject.GetChild(Maki.Game.Player.GameObject);
                                }
                                else
                                {
                                    hud.ScreenOffset = Vector3.zero;
                                    hud.AtGameObject = null;
                                }
                            }
                        }

                        // Returns true for either a new or an unchanged interaction. A failed
                        // search or variable check returns false without clearing
                        // currentInteraction, which is left for Close to clear.
                        return true;
                    }
                }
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
            // Cleared first so the next IsVisible treats any interaction as new and sets user and
            // placement again.
            currentInteraction = null;

            if (hud != null)
            {
                hud.Close();
            }
        }

        public override IUIBase GetHUD() { return hud; }
    }
}
