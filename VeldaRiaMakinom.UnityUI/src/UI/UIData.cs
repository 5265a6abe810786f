/*
 * Holds two serializable settings blocks for UI behaviour. UIPositionSettings stores where a UI is
 * placed: at a game object's canvas, clamped to the screen, or at the cursor. Its editor
 * conditions nest followCursor and followAtClose under atCursor. UIStateChange bundles the
 * feedback for a state change (a one-shot sound, UnityEvents and an animation) and decides when
 * the completion callback fires. The callback either goes through the animation, fires at once, or
 * fires from a coroutine after maxWaitTime.
 */
using UnityEngine;
using UnityEngine.Events;

namespace VeldaRia.Makinom.UI
{
    public class UIPositionSettings : BaseData
    {
        [EditorHelp("At Game Object Canvas", "Transfer the UI to the 'Canvas' of the game object it's using for positioning.\nOnly used if the UI is placed at a game object's position and the game object has a 'Canvas' attached (or one of it's child objects).")]
        public bool useAtGameObjectCanvas = true;

        [EditorHelp("Layout Anchor", "Select the anchor of this UI when using UI layouts or when placing it relative to other UI boxes.")]
        public TextAnchor layoutAnchor = TextAnchor.UpperLeft;

        [EditorHelp("Limit to Screen", "The display of this UI is limited to the screen space, i.e. it can't be displayed outside of the screen.")]
        [EditorSeparator]
        public bool limitToScreen = false;

        /// <summary>
        /// The padding is read as x = left, y = top, z = right, w = bottom; the editor shows it
        /// only when limitToScreen is on.
        /// </summary>
        [EditorHelp("Screen Padding", "The padding at the borders of this UI when limiting to the screen space - left (x), top (y), right (z) and bottom (w).")]
        [EditorCondition("limitToScreen", true), EditorEndCondition, EditorIndent]
        public Vector4 screenPadding = Vector4.zero;


        [EditorHelp("At Cursor", "This UI will be positioned at the cursor's position.")]
        [EditorSeparator]
        public bool atCursor = false;

        [EditorHelp("Follow Cursor", "This UI will follow the cursor.\nIf disabled, it will be displayed at the position the cursor had when opened.")]
        [EditorCondition("atCursor", true), EditorIndent]
        public bool followCursor = false;

        [EditorHelp("Follow At Close", "Follow the cursor while this UI closes (e.g. fades out).\nIf disabled, it will stop following the cursor when closing.")]
        [EditorCondition("followCursor", true), EditorEndCondition, EditorIndent]
        public bool followAtClose = false;

        /// <summary>
        /// This field is shown under the atCursor condition, and its EditorEndCondition closes the
        /// block that atCursor opened.
        /// </summary>
        [EditorHelp("Cursor Offset", "The offset to the cursor when placing this UI.")]
        [EditorEndCondition, EditorIndent]
        public Vector2 cursorOffset = Vector2.zero;
    }

    [System.Serializable]
    public class UIStateChange
    {
        [Tooltip("Select an audio clip that will be played.")]
        public AudioClip audioClip;

        [EditorHelp("Sound Channel", "Define the sound channel that will used.\nThe default channel is 0.", "")]
        [EditorLimit(0, false)]
        public int channel = 0;

        [Tooltip("The volume (0-1) used to play the audio clip.")]
        [Range(0.0f, 1.0f)]
        public float volume = 1.0f;

        [Tooltip("Animator: The name of the trigger parameter that will be set.\nAnimation: The name of the animation that will be played.")]
        [Space(10)]
        public string animation = "";

        [Tooltip("The maximum time in seconds the UI will wait for the animation to finish.")]
        [Range(0.0f, 60.0f)]
        public float maxWaitTime = 1.0f;

        [Tooltip("The max wait time is used as a general wait time, waiting in any case for the defined amount of time.")]
        public bool generalWaitTime = false;

        [Tooltip("Select events that will be executed.")]
        [Space(10)]
        public UnityEvent onChange = new UnityEvent();

        /// <summary>
        /// Sound and events always run first. The callback path then depends on generalWaitTime and
        /// wait. With both true, the callback comes only from the coroutine after maxWaitTime,
        /// whether or not there is an animation. If either is false and there is an animation, Play
        /// receives the callback. If either is false and there is no animation, the callback runs
        /// at once.
        /// </summary>
        public void Use(BaseWaitForAnim waitForAnim, Notify callback, bool wait = true)
        {
            // play audio
            if (audioClip != null)
            {
                // The clip is played on the sound channel picked by its index; the editor limits
                // the index to a minimum of 0.
                Maki.Audio.GetSoundChannel(channel).PlayOneShot(audioClip, volume);
            }
            // execute events
            this.onChange.Invoke();

            // do animation
            if (waitForAnim != null && !string.IsNullOrEmpty(animation))
            {
                // With a general wait time while waiting the animation gets no callback, because the
                // coroutine below fires it after maxWaitTime instead.
                waitForAnim.Play(animation, (generalWaitTime && wait) ? null : callback, wait, maxWaitTime);
            }
            else if (!wait || !generalWaitTime)
            {
                // When generalWaitTime and wait are both true, this branch is skipped, so an
                // animation-less change still waits the full maxWaitTime.
                if (callback != null) callback();
            }
            if (generalWaitTime && wait)
            {
                // The coroutine runs on Maki rather than on this object, because UIStateChange is
                // a plain serializable class and not a MonoBehaviour.
                Maki.StartCoroutine(Wait(callback));
            }
        }

        System.Collections.IEnumerator Wait(Notify callback)
        {
            // WaitForSeconds uses scaled time, so a timeScale of 0 holds the callback back until
            // time runs again.
            yield return new WaitForSeconds(maxWaitTime);
            if (callback != null) callback();
        }
    }
}
