using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Makinom FlyingTextSettings class.
    /// </summary>
    public class FlyingTextSettings : BaseData, IUISystemChanged
    {
        /// <summary>
        /// The UI settings, depending on the UI system used.
        /// </summary>
        public BaseUIFlyingTextSettings settings=Maki.UISystem.settings.Create<BaseUIFlyingTextSettings>();

		/// <summary>
		/// Determines whether texts representing numbers will start with a value to count to the next number.
		/// </summary>
		[EditorHelp("Count to Value", "Texts representing numbers (using '<value>') can optionally be counted to their final values over time.\nIf enabled, the value will start at a defined percent value of the final value and interpolate to its final value.","")]
		[EditorSeparator][EditorTitleLabel("Count to Value")]
		public bool countToValue=false;

		/// <summary>
		/// The percent value (of the final value) the count will start with. E.g. 50 % from a value of 200 will result in start counting by 100.
		/// </summary>
		[EditorHelp("Start from (%)", "The percent of the final value (i.e. the original value) the counting will begin.\nE.g. 50 % from a value of 200 will result in start counting by 100.","")]
		[EditorCondition("countToValue", true)]
		public float startCountFrom=0f;

		/// <summary>
		/// Doesn't start at 0, unless the final value is 0. The minimum start count is 1 (or -1 for negative values).
		/// </summary>
		[EditorHelp("No Zero","Counting doesn't start at 0, unless the final value is 0.\nThe minimum start count is 1 (or -1 for negative values).")]
		public bool countNoZero=false;

		/// <summary>
		/// The interpolation of the count.
		/// </summary>
		[EditorAutoInit]
		public Interpolation countInterpolation;

		/// <summary>
		/// The time used to count over.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds used for counting.\nThe text will display the final (original) value after this time.","")]
		[EditorEndCondition]
		public float countTime=1f;


		/// <summary>
		/// The schematic asset to use.
		/// </summary>
		[EditorHelp("Schematic Asset", "Select a schematic asset that will be used to animate the text's game object in the scene.\nE.g. you can fade and move the text.\nThe flying text's game object is available as 'Machine Object' the game object it's displayed/based on as 'Starting Object'.\nThe UI displaying the flying text is available as local selected data via the selected key 'ui' (e.g. to use in 'Change UI Color' or 'Change UI Offset' nodes).\n\nPlease note: Using a schematic asset will set the flying text's initial color to be fully transparent (A=0), i.e. you need to use a 'Change UI Color' node to set/fade the color.", "")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> schematicAsset=new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The time after which to destroy the flying text's game object. Will be ignored if a schematic asset is used.
		/// </summary>
		[EditorHelp("Destroy Time (s)", "The time in seconds the until the text's game object will be destroyed.\nThis is only used if no schematic is used.","")]
		[EditorLimit(0, false)]
		public float destroyTime=3f;

		/// <summary>
		/// Determines whether this flying text overrides the default object creation settings.
		/// </summary>
		[EditorHelp("Own Object Creation","This flying text overrides the default object creation settings defined in 'UI > UI Settings'.")]
		[EditorSeparator]
		public bool ownObjectCreation=false;

		/// <summary>
		/// The object creation settings of the flying text.
		/// </summary>
		[EditorCondition("ownObjectCreation", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FlyingTextObjectCreationSettings objectCreation;

		/// <summary>
		/// Determines whether this flying text overrides the default position settings.
		/// </summary>
		[EditorHelp("Own Position Settings","This flying text overrides the default position settings defined in 'UI > UI Settings'.","")]
		[EditorFoldout("Position Settings", "Define where the text will be displayed and how it will behave.","")]
		public bool ownPositionSettings=false;

		/// <summary>
		/// The position settings of the flying text.
		/// </summary>
		[EditorCondition("ownPositionSettings", true)]
		[EditorEndFoldout][EditorEndCondition]
		[EditorAutoInit]
		public FlyingTextPositionSettings positionSettings;
		
		/// <summary>
		/// Determines whether the game object the text is displayed at (or object it's created for) will be flashed.
		/// </summary>
		[EditorHelp("Use Flash", "The game object will be flashed.","")]
		[EditorFoldout("Flash Settings", "The game object can be flashed.","")]
		public bool useFlash=false;

		/// <summary>
		/// Determines whether the flash also affects the object's child objects.
		/// </summary>
		[EditorHelp("Flash Children", "All child game objects of the will be flashed.","")]
		[EditorCondition("useFlash", true)]
		public bool flashChildren=false;

		/// <summary>
		/// The flash color settings.
		/// </summary>
		[EditorEndFoldout][EditorEndCondition]
		[EditorAutoInit]
		public PropertyFadeColorSettings flash;

		/// <summary>
		/// Sets the flying text data object.
		/// </summary>
		/// <param name="data">The data object.</param>
		public override void SetData(DataObject data)
		{
			// The UI settings are checked after loading, since the stored data may belong to a
			// different UI system than the current one.
			base.SetData(data);
			CheckUIData();
		}

		/// <summary>
		/// Makes sure the UI settings are of the correct type.
		/// </summary>
		public virtual void CheckUIData()
		{
			// Only rebuilds when the settings don't match the current UI system, so matching
			// settings keep their instance.
			if (!Maki.UISystem.settings.CheckType<BaseUIFlyingTextSettings>(settings))
			{
				UISystemChanged();
			}
		}

		/// <summary>
		/// Callback function for when the (editor) UI system has been changed at runtime.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// The old settings' data is read before replacing them, so values carry over to the
			// new UI system's settings type.
			DataObject data=settings.GetData();
			settings=Maki.UISystem.settings.Create<BaseUIFlyingTextSettings>();
			settings.SetData(data);
		}

		/// <summary>
		/// Gets the flying text's object creation settings.
		/// </summary>
		public virtual FlyingTextObjectCreationSettings ObjectCreation
		{
			get
			{
				if (ownObjectCreation)
				{
					// Returns the own settings only when the override is enabled; otherwise the
					// shared defaults from the UI settings apply.
					return objectCreation;
				}
				return Maki.UISettings.flyingTextObjectCreation;
			}
		}

		/// <summary>
		/// Gets the flying text's position offset settings.
		/// </summary>
		public virtual FlyingTextPositionSettings Position
		{
			get
			{
				if (ownPositionSettings)
				{
					return positionSettings;
				}
				// Falls back to the shared default positions, so their in-order index is shared by
				// every flying text not using own positions.
				return Maki.UISettings.defaultFlyingTextPositions;
			}
		}

		/// <summary>
		/// Flashes the specified game object.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		public virtual void Flash(GameObject gameObject)
		{
			// Inactive objects are never flashed, and a missing flash setting is ignored instead
			// of failing.
			if (useFlash && flash!=null && gameObject.activeInHierarchy)
			{
				flash.StartFade(FadeType.Flash, gameObject, flashChildren, null);
			}
		}

		/// <summary>
		/// Displays the text.
		/// </summary>
		/// <returns>The flying text object (if created).</returns>
		/// <param name="content">The content source of the text to display.</param>
		/// <param name="text">The text.</param>
		/// <param name="gameObject">Game object the text is displayed at.</param>
		public virtual FlyingText ShowText(UIContent content, string text, GameObject gameObject)
		{
            FlyingText instance=null;
			// Nothing is shown for a null object, while flying texts are blocked, or when the
			// object is outside the display range; the caller then gets null.
			if (gameObject!=null && !Maki.UI.BlockFlyingTexts && Maki.UISettings.flyingTextDisplayRange.CheckRange(gameObject))
			{
				// Objects are created and placed before the text is set, so the text is shown on
				// an already positioned instance.
				instance=Position.CreateObjects(gameObject, ObjectCreation);
				// The '<value>' placeholder in the content is replaced by the given text before
				// display.
				content.Replace("<value>", text);
				instance.ShowText(content, gameObject, this);
				// The flash runs only after a text was actually shown.
				Flash(gameObject);
			}
			return instance;
		}

        /// <summary>
        /// Displays a number text.
        /// </summary>
        /// <returns>The flying text object (if created).</returns>
        /// <param name="content">The content source of the text to display.</param>
        /// <param name="value">The number value.</param>
        /// <param name="numberFormat">The number format.</param>
        /// <param name="gameObject">Game object the text is displayed at.</param>
        public virtual FlyingText ShowNumber(UIContent content, float value, string numberFormat, GameObject gameObject)
		{
            FlyingText instance=null;
			if (gameObject!=null && !Maki.UI.BlockFlyingTexts && Maki.UISettings.flyingTextDisplayRange.CheckRange(gameObject))
			{
				instance=Position.CreateObjects(gameObject, ObjectCreation);
				// The number is passed on unformatted so the flying text can count up to it using
				// these settings.
				instance.ShowNumber(content, value, numberFormat, gameObject, this);
				Flash(gameObject);
			}
			return instance;
		}

        /// <summary>
        /// Displays a number text.
        /// </summary>
        /// <returns>The flying text object (if created).</returns>
        /// <param name="content">The content source of the text to display.</param>
        /// <param name="value">The number value.</param>
        /// <param name="numberFormatFunction">The number format function.</param>
        /// <param name="gameObject">Game object the text is displayed at.</param>
        public virtual FlyingText ShowNumber(UIContent content, float value, FormatFloatValue numberFormatFunction, GameObject gameObject)
		{
            FlyingText instance=null;
			if (gameObject!=null && !Maki.UI.BlockFlyingTexts && Maki.UISettings.flyingTextDisplayRange.CheckRange(gameObject))
			{
				instance=Position.CreateObjects(gameObject, ObjectCreation);
				// Same as the format-string overload, but formatting is done by the given
				// function.
				instance.ShowNumber(content, value, numberFormatFunction, gameObject, this);
				Flash(gameObject);
			}
            return instance;
        }
    }
}
