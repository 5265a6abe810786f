/*
 * Draws a value bar with up to four UI Images: the value, the empty background, and two images
 * that show a positive or negative change between the real value and the displayed value.
 * UpdateContent either applies new numbers at once or starts an interpolation, which Update
 * advances each frame and feeds back into UpdateValues. It fades only when fading is set and this
 * is not the first update since the source changed. UpdateValues sets fill amounts or image
 * visibility, then turns the displayed value into a 0..1 percent that drives sprite and color
 * changes. When no change applies, the images get back their original sprite and color. Settings
 * are kept out of Unity serialization and stored through a data file in the serialization
 * callbacks.
 */
using System; // Serializable, NonSerialized
using UnityEngine; // Object, RectTransform, Time, ISerializationCallbackReceiver, SerializeField, HideInInspector
using UnityEngine.UI; // Image
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A value bar content component. Uses sprite to display the value bar.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/Bar/HUD Value Bar (Sprite)")]
    public class HUDSpriteValueBarComponent : HUDValueBarComponent, ISerializationCallbackReceiver
    {
        // serialize setting
        [SerializeField, HideInInspector]
        private ComponentDataFile serialize_setting;

        // settings

        [Serializable]
        public class Settings : BaseData
        {
            [EditorHelp("Value Image", "Select the 'Image' component that displays the value bar's value.")]
            [EditorInfo(allowSceneObjects = true)]
            public Image valueImage;

            [EditorHelp("Empty Image", "Select the 'Image' component that displays the empty value bar (background).\nOnly needed if you want to change the empty image's sprite/color based on the percent filled.")]
            [EditorInfo(allowSceneObjects = true)]
            public Image emptyImage;

            [EditorHelp("Positive Change Image", "Select the 'Image' component that display positive value changes.")]
            [EditorInfo(allowSceneObjects = true)]
            public Image positiveChangeImage;

            [EditorHelp("Negative Change Image", "Select the 'Image' component that displays negative value changes.")]
            [EditorInfo(allowSceneObjects = true)]
            public Image negativeChangeImage;

            /// <summary>
            /// Holds fadeChange, fadeInterpolation, fadeTime, the changeFillAmount mode and the
            /// percent-based sprite and color changes applied through Change.
            /// </summary>
            [EditorSeparator]
            public HUDValueBarChangeSettings changes = new HUDValueBarChangeSettings();
        }

        /// <summary>
        /// The settings used for this component.
        /// </summary>
        [NonSerialized]
        public Settings settings = new Settings();

        /// <summary>
        /// An original image value member.
        /// </summary>
        public class OriginalValue
        {
            public Sprite sprite;
            public Color color;

            /// <summary>
            /// Captures sprite and color when constructed; a null image leaves the defaults, a null
            /// sprite and a zero color.
            /// </summary>
            public OriginalValue(Image image)
            {
                if (image != null)
                {
                    sprite = image.sprite;
                    color = image.color;
                }
            }

            public void Set(Image image)
            {
                if (image != null)
                {
                    // Restores through overrideSprite, so the image's own sprite field is not
                    // written.
                    image.overrideSprite = sprite;
                    image.color = color;
                }
            }
        }

        #region Fields

        /// <summary>
        /// Snapshots taken once in Init and used to undo percent-based changes when Change returns
        /// false.
        /// </summary>
        protected OriginalValue originalValueImage, originalEmptyImage, originalPositiveChangeImage, originalNegativeChangeImage;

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

        protected virtual void Awake()
        {
            Init();
        }

        /// <summary>
        /// Initialize component.
        /// </summary>
        protected virtual void Init()
        {
            // The value image snapshot guards this, so setup runs only once; UpdateContent also
            // calls Init in case content arrives before Awake.
            if (originalValueImage == null)
            {
                originalValueImage = new OriginalValue(settings.valueImage);
                originalEmptyImage = new OriginalValue(settings.emptyImage);
                originalPositiveChangeImage = new OriginalValue(settings.positiveChangeImage);
                originalNegativeChangeImage = new OriginalValue(settings.negativeChangeImage);

                // deactivate if not needed
                if (!settings.changes.changeFillAmount)
                {
                    // Without fill mode the change images stay off until UpdateValues enables one
                    // because value and displayed value differ.
                    if (settings.positiveChangeImage != null) { settings.positiveChangeImage.enabled = false; }
                    if (settings.negativeChangeImage != null) { settings.negativeChangeImage.enabled = false; }
                }
            }
        }

        protected virtual void OnDisable()
        {
            // Disabling drops a running fade and resets the first-change flag, so the bar jumps to
            // the next value when enabled again.
            SourceChanged();
        }

        /// <summary>
        /// The source data changed.
        /// </summary>
        public override void SourceChanged()
        {
            fade = null;
            firstChange = true;
        }

        #region Update

        // changes

        protected virtual void Update()
        {
            if (fade != null)
            {
                // Unscaled delta time keeps the fade running while the time scale is 0. The
                // interpolated number replaces only the displayed value; value and range stay as
                // stored.
                float t = fade.Tick(Time.unscaledDeltaTime);
                UpdateValues(lastValue, t, lastMinValue, lastMaxValue);
                if (fade.Finished) { fade = null; }
            }
        }

        public override void UpdateContent(DataCall call, float value, float displayedValue, float minValue, float maxValue)
        {
            Init();
            // The first update after creation or SourceChanged is applied directly. Later ones
            // fade from lastDisplayedValue, which UpdateValues rewrites each frame, so a change
            // arriving mid-fade starts from where the bar is: a fade from 100 to 50 cut at 80
            // continues from 80.
            if (settings.changes.fadeChange && !firstChange)
            {
                fade = settings.changes.fadeInterpolation.CreateFloat(lastDisplayedValue, displayedValue, settings.changes.fadeTime);
                // Stored for Update, which passes them unchanged on every tick of the fade.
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
            // Marks the first update as done so that later updates may fade.
            firstChange = false;

            lastDisplayedValue = displayedValue;

            // change image 'positive/negative change image'
            if (settings.changes.changeFillAmount)
            {
                float diff = maxValue - minValue;
                // A zero range would divide by zero, so diff becomes 1 and the fills use the raw
                // offsets from the minimum.
                if (diff == 0) { diff = 1; }
                // A falling value: in range 0..100, a value of 40 with a displayed value of 60
                // fills the value image to 0.4 and the negative image to 0.6, showing the lost
                // part.
                if (value < displayedValue && settings.negativeChangeImage != null)
                {
                    if (settings.valueImage != null) { settings.valueImage.fillAmount = (value - minValue) / diff; }
                    if (settings.positiveChangeImage != null) { settings.positiveChangeImage.fillAmount = 0; }
                    settings.negativeChangeImage.fillAmount = (displayedValue - minValue) / diff;
                }
                else if (value > displayedValue && settings.positiveChangeImage != null)
                {
                    // A rising value: the value image stops at the displayed value and the
                    // positive image reaches ahead to the real value.
                    if (settings.valueImage != null) { settings.valueImage.fillAmount = (displayedValue - minValue) / diff; }
                    settings.positiveChangeImage.fillAmount = (value - minValue) / diff;
                    if (settings.negativeChangeImage != null) { settings.negativeChangeImage.fillAmount = 0; }
                }
                else
                {
                    // Equal values, or no matching change image: only the value image fills, up to
                    // the real value.
                    if (settings.valueImage != null) { settings.valueImage.fillAmount = (value - minValue) / diff; }
                    if (settings.positiveChangeImage != null) { settings.positiveChangeImage.fillAmount = 0; }
                    if (settings.negativeChangeImage != null) { settings.negativeChangeImage.fillAmount = 0; }
                }
            }
            else
            {
                // Without fill mode, one image is shown whole: the negative or positive change
                // image while the values differ, otherwise the value image.
                if (value < displayedValue && settings.negativeChangeImage != null)
                {
                    if (settings.valueImage != null) { settings.valueImage.enabled = false; }
                    if (settings.positiveChangeImage != null) { settings.positiveChangeImage.enabled = false; }
                    settings.negativeChangeImage.enabled = true;
                }
                else if (value > displayedValue && settings.positiveChangeImage != null)
                {
                    if (settings.valueImage != null) { settings.valueImage.enabled = false; }
                    settings.positiveChangeImage.enabled = true;
                    if (settings.negativeChangeImage != null) { settings.negativeChangeImage.enabled = false; }
                }
                else
                {
                    // The value image is hidden when the displayed value is 0 or less.
                    if (settings.valueImage != null) { settings.valueImage.enabled = displayedValue > 0; }
                    if (settings.positiveChangeImage != null) { settings.positiveChangeImage.enabled = false; }
                    if (settings.negativeChangeImage != null) { settings.negativeChangeImage.enabled = false; }
                }
            }

            // calculate percentage
            float d = maxValue - minValue;
            // For example, range 0..200 with a displayed value of 50 gives 0.25; a zero range
            // gives 0, and the result is clamped to 0..1.
            float percent = d != 0 ? (displayedValue - minValue) / d : 0;
            // limit it
            if (percent < 0) { percent = 0; }
            else if (percent > 1) { percent = 1; }

            // Images are changed only when the percent differs from the last one applied, so
            // frames with the same percent skip Change.
            if (lastPercent != percent)
            {
                lastPercent = percent;
                // change images
                if (!settings.changes.Change(percent, settings.valueImage, settings.emptyImage, settings.positiveChangeImage, settings.negativeChangeImage))
                {
                    // Change returned false, so all four images go back to their captured sprite
                    // and color.
                    originalValueImage.Set(settings.valueImage);
                    originalEmptyImage.Set(settings.emptyImage);
                    originalPositiveChangeImage.Set(settings.positiveChangeImage);
                    originalNegativeChangeImage.Set(settings.negativeChangeImage);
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
            // settings is not serialized by Unity; on save it is written into this data file
            // instead.
            serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
        }

        /// <summary>
        /// Called on load.
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                // Loads settings from the data file, then drops the file, so it exists only
                // between load and the next save.
                settings.SetData(serialize_setting.ToDataObject());
                serialize_setting = null;
            }
        }

        #endregion ISerializationCallbackReceiver
    }
}
