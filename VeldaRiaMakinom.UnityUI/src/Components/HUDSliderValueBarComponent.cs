using System; // Serializable, NonSerialized
using UnityEngine; // Object, RectTransform, Time, ISerializationCallbackReceiver, SerializeField, HideInInspector
using UnityEngine.UI; // Image, Slider
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A value bar content component. Uses a slider to display the value bar.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/Bar/HUD Value Bar (Slider)")]
    public class HUDSliderValueBarComponent : HUDValueBarComponent, ISerializationCallbackReceiver
    {
        // serialize setting
        [SerializeField, HideInInspector]
        private ComponentDataFile serialize_setting;

        // settings

        [Serializable]
        public class Settings : BaseData
        {
            /// <summary>
            /// Slider is driven as a 0..1 fraction, so its own range is overwritten in
            /// UpdateValues.
            /// </summary>
            [EditorHelp("Slider", "Select the 'Slider' component that will be used.")]
            [EditorInfo(allowSceneObjects = true)]
            public Slider slider;

            // fades

            [EditorCondition("fadeChange", true)]
            [EditorEndCondition]
            [EditorAutoInit]
            public Interpolation fadeInterpolation = null;

            [EditorHelp("Fade Change", "Change the displayed value over time from current value to new value.")]
            [EditorSeparator]
            public bool fadeChange = false;

            [EditorHelp("Fade Time (s)", "The time in seconds used to fade to the new value.")]
            [EditorLimit(0)]
            [EditorCondition("fadeChange", true)]
            [EditorEndCondition]
            public float fadeTime = 3f;
        }

        /// <summary>
        /// The settings used for this component.
        /// </summary>
        [NonSerialized]
        public Settings settings = new Settings();

        #region Fields

        /// <summary>
        /// The running fade of the displayed value.
        /// </summary>
        protected Interpolation.FloatInstance fade;

        /// <summary>
        /// The last displayed percentage.
        /// </summary>
        protected float lastPercent = 0;

        /// <summary>
        /// If this was the first change.
        /// </summary>
        protected bool firstChange = true;

        /// <summary>
        /// The last value that was sent.
        /// </summary>
        protected float lastValue = 0;

        /// <summary>
        /// The last displayed value that was sent.
        /// </summary>
        protected float lastDisplayedValue = 0;

        /// <summary>
        /// The last min value that was sent.
        /// </summary>
        protected float lastMinValue = 0;

        /// <summary>
        /// The last max value that was sent.
        /// </summary>
        protected float lastMaxValue = 0;

        #endregion Fields
        #region Methods

        protected virtual void Reset()
        {
            settings.slider = GetComponentInChildren<Slider>();
        }
        /// <summary>
        /// Disabling resets the fade, so re-enabling shows the current value immediately.
        /// </summary>
        protected virtual void OnDisable()
        {
            SourceChanged();
        }

        /// <summary>
        /// The source data changed.
        /// </summary>
        public override void SourceChanged()
        {
            // Next UpdateContent then applies values directly, since firstChange skips fading.
            fade = null;
            firstChange = true;
        }

        #region Update

        // changes

        protected virtual void Update()
        {
            if (fade != null)
            {
                // Unscaled time keeps the fade running while the game's time scale is paused or
                // slowed.
                float t = fade.Tick(Time.unscaledDeltaTime);
                // The fade only animates the displayed value; value, min and max stay as last
                // sent.
                UpdateValues(lastValue, t, lastMinValue, lastMaxValue);
                if (fade.Finished) { fade = null; }
            }
        }

        public override void UpdateContent(DataCall call, float value, float displayedValue, float minValue, float maxValue)
        {
            // The first value after start or a source change is never faded, so the bar does not
            // animate up from 0.
            if (settings.fadeChange && !firstChange)
            {
                // A new change restarts the fade from the last shown value, not from the old
                // target.
                fade = settings.fadeInterpolation.CreateFloat(lastDisplayedValue, displayedValue, settings.fadeTime);
                lastValue = value;
                lastMinValue = minValue;
                lastMaxValue = maxValue;
            }
            else
            {
                UpdateValues(value, displayedValue, minValue, maxValue);
            }
        }

        #endregion Update

        /// <summary>
        /// Update values.
        /// </summary>
        /// <param name="value">Value to display.</param>
        /// <param name="displayedValue">Display value.</param>
        /// <param name="minValue">Minimum value to display.</param>
        /// <param name="maxValue">Maximum value to display.</param>
        protected virtual void UpdateValues(float value, float displayedValue, float minValue, float maxValue)
        {
            firstChange = false;
            lastDisplayedValue = displayedValue;

            // calculate percentage
            float diff = maxValue - minValue;
            // Example: min 0, max 200, displayed 50 gives 0.25. A zero range gives 0 instead of
            // dividing by zero.
            float percent = diff != 0 ? (displayedValue - minValue) / diff : 0;
            if (percent < 0) { percent = 0; }
            else if (percent > 1) { percent = 1; }

            // The slider is only written when the clamped fraction changes.
            if (lastPercent != percent)
            {
                lastPercent = percent;
                // slider
                if (settings.slider != null)
                {
                    settings.slider.minValue = 0;
                    settings.slider.maxValue = 1;
                    settings.slider.value = percent;
                }
            }
        }

        #endregion Methods
        #region ISerializationCallbackReceiver

        /// <summary>
        /// Called on save.
        /// </summary>
        public virtual void OnBeforeSerialize()
        {
            // Settings are stored through a data file because the settings field itself is not
            // serialized by Unity.
            serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
        }

        /// <summary>
        /// Called on load.
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                settings.SetData(serialize_setting.ToDataObject());
                // Cleared after loading so the data file is not held alongside the live settings.
                serialize_setting = null;
            }
        }

        #endregion ISerializationCallbackReceiver
    }
}
