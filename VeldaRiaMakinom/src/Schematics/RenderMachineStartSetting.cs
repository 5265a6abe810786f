/*
 * Configures a machine that starts on render events: seven flags choose which visibility and
 * camera rendering callbacks count, and AddComponent adds a RenderMachineComponent to the given
 * game object with this instance assigned as its start setting.
 */
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Render", "Starts upon render events, e.g. when an object becomes invisible to cameras or before culling the scene.")]
    public class RenderMachineStartSetting : BaseMachineStartSetting
    {
        #region --- VARIABLES ---

        [EditorHelp("Became Invisible", "Starts when the machine's game object is no longer visible by any camera (OnBecameInvisible).")]
        [EditorTitleLabel("Start Types")]
        public bool isBecameInvisible = false;
        [EditorHelp("Became Visible", "Starts when the machine's game object became visible by any camera (OnBecameVisible).")]
        public bool isBecameVisible = false;
        /// <summary>
        /// According to their help texts, Pre Render and Post Render only apply when the machine's
        /// object is a camera.
        /// </summary>
        [EditorHelp("Pre Render", "Starts before a camera starts rendering the scene (OnPreRender, only on cameras).")]
        public bool isPreRender = false;
        [EditorHelp("Post Render", "Starts after a camera finished rendering the scene (OnPostRender, only on cameras).")]
        public bool isPostRender = false;
        [EditorHelp("Pre Cull", "Starts before the camera culls the scene (OnPreCull).")]
        public bool isPreCull = false;
        [EditorHelp("Will Render Object", "Starts once for each camera the object is visible in during culling (OnWillRenderObject).")]
        public bool isWillRenderObject = false;
        [EditorHelp("Render Object", "Starts after the camera has rendered the scene (OnRenderObject).\nThis is similar to 'Post Render', but is called on all game objects, not only the camera")]
        public bool isRenderObject = false;

        #endregion

        #region --- COMPONENT ---

        /// <summary>
        /// Each call adds another component to the game object; the returned one is the newly
        /// created instance.
        /// </summary>
        public override BaseMachineComponent AddComponent(GameObject gameObject)
        {
            var component = gameObject.AddComponent<RenderMachineComponent>();
            component.settings.startSetting = this;
            return component;
        }

        #endregion
    }
}
