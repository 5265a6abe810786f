/*
 * Configures a machine that starts on update ticks: three flags select Update, LateUpdate and
 * FixedUpdate, and AddComponent adds a TickMachineComponent to the given game object with this
 * instance assigned as its start setting.
 */
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Tick", "Starts each update tick, e.g. on update or fixed update.")]
    public class TickMachineStartSetting : BaseMachineStartSetting
    {
        #region --- MEMBERS ---

        [EditorHelp("Update", "Starts every frame (Update).")]
        [EditorTitleLabel("Start Types")]
        public bool isUpdate = false;

        [EditorHelp("Late Update", "Starts every frame after all 'Update' have been started (LateUpdate).\nBest used for game mechanics like camera controls, since the player position should already be updated at this point.")]
        public bool isLateUpdate = false;

        [EditorHelp("Fixed Update", "Starts every fixed framerate frame (FixedUpdate).\nBest used for physic related game mechanics, e.g. moving game objects using rigidbody components")]
        public bool isFixedUpdate = false;

        #endregion

        #region --- COMPONENT ---

        /// <summary>
        /// Unity's AddComponent adds a new component on every call, so calling this twice on one
        /// object leaves two components.
        /// </summary>
        public override BaseMachineComponent AddComponent(GameObject gameObject)
        {
            var component = gameObject.AddComponent<TickMachineComponent>();
            component.settings.startSetting = this;
            return component;
        }

        #endregion
    }
}
