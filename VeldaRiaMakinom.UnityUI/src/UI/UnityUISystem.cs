/*
 * Provides the Unity UI back end for the UI system: it holds the canvas, camera and event system
 * settings, and creates the handler, screen fader, HUD content and text codes. Building an
 * instance runs FindTypes, which maps each base settings type to its Unity UI version and then
 * lets every extension instance add its own mappings. The handler from CreateHandler is kept in a
 * static field that all instances share and that other code reads through Handler. Text codes are
 * built the first time they are read and reused after that.
 */
using UnityEngine;

using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Uses the Unity UI as UI visualisation and handling.
	/// </summary>
	[EditorSettingInfo("Unity UI", "Uses the 'Unity UI' component based system.")]
	public class UnityUISystem : BaseUISystem
	{
		/// <summary>
		/// Static instance for convenience and internal static access.
		/// </summary>
		static UnityUIHandler handlerInstance = null;

		[EditorHelp("Event System Prefab", "Define the prefab of the event system that will be created."), EditorCondition("eventSystemType", UI.UnityUIEventSystemType.Prefab), EditorEndCondition, EditorAutoInit]
		public AssetSource<GameObject> eventSystemPrefab = null;

		[EditorSeparator, EditorTitleLabel("Find Camera Settings"), EditorEndCondition(2), EditorAutoInit, EditorEndFoldout]
		public FindObjectSetting findCamera = null;

		/// <summary>
		/// Built on the first read of TextCodes, then reused for later reads.
		/// </summary>
		UnityUITextCodes textCodes = null;

		[EditorHelp("Event System", "Select which event system will be created:\n- None: Makinom doesn't create an event system.\n- Default: Makinom creates it's default event system.\n- Prefab: Define a prefab with your event system setup."),
		 EditorFoldout("Unity UI Settings", "Define the base settings for the Unity UI system.")]
		public UnityUIEventSystemType eventSystemType = UnityUIEventSystemType.Default;

		[EditorHelp("Add Canvas Scaler", "Add a 'Canvas Scaler' to a created canvas.\nOnly used if the canvas is created by Makinom, not when using prefabs for your UI layer canvases."),
		 EditorSeparator]
		public bool addCanvasScaler = true;

		[EditorHelp("Scale With Screen Size", "Use a 'Scale With Screen Size' setup for the canvas scaler.\nOtherwise uses the canvas scaler's default setup."),
		 EditorIndent, EditorCondition("addCanvasScaler", true), EditorEndCondition]
		public bool canvasScalerScreenSize = true;

		[EditorHelp("Pixel Drag Threshold", "The event system's soft area for dragging in pixels - mostly used for distinguish between touch on a button and dragging when scrolling.\nThe best value greatly depends on your used (mobile) device.", ""),
		 EditorSeparator, EditorLimit(0, false)]
		public int pixelDragThreshold = 5;


		[EditorHelp("Layer", "Select the layer the UI canvas will be placed at.\nThis can be useful when using a 2nd camera to render the UI.\nPlease note that instantiated game objects (e.g. from the content box prefab) will be placed on the layer defined in the prefab.", ""),
		 EditorInfo(isLayerField = true)]
		public int layer = 0;

		[EditorHelp("Pixel Perfect", "Force elements in the canvas to be aligned with pixels.", "")]
		public bool pixelPerfect = false;

		[EditorHelp("Screen Space Camera", "Set the canvas render mode to 'Screen Space Camera'.\nUses a camera to render the UI instead of laying it over the camera's display.\nIf disabled, 'Screen Space Overlay' render mode will be used.")]
		public bool useScreenSpaceCamera = false;

		[EditorHelp("Plane Distance", "Define the plance distance of the UI to the camera.\nIf 'Near Plane Offset' is enabled, the defined plane distance is used as an offset to the camera's near clipping plane.", ""),
		 EditorSeparator, EditorCondition("useScreenSpaceCamera", true)]
		public float planeDistance = 0.1f;

		[EditorHelp("Near Plane Offset", "The plane distance is used as an offset to the camera's near clipping plane.\nIf disabled, the plane distance is absolute - if it's outside of the camera's clipping plane it won't be visible.", "")]
		public bool nearPlaneOffset = true;

		[EditorHelp("Use Main Camera", "Uses the main camera of a scene to render the UI.\nIf disabled, you have to define the used camera (i.e. settings to find it)."),
		 EditorSeparator]
		public bool useMainCamera = true;

		[EditorHelp("Main Camera Fallback", "If no camera is found, fall back to the main camera."), EditorCondition("useMainCamera", false)]
		public bool mainCameraFallback = true;

		[EditorFoldout("Default UI Prefabs", "The default prefabs used to instantiate UI elements, e.g. choice buttons or value inputs.\nThe default prefabs are used if neither the input nor the used UI box defines a prefab."),
		 EditorEndFoldout]
		public DefaultUIPrefabs prefabs = new DefaultUIPrefabs();

		/// <summary>
		/// Calls FindTypes during construction so the type mappings exist right away, and C#
		/// dispatches to the most-derived override even before a subclass constructor body has run.
		/// </summary>
		public UnityUISystem()
		{
			FindTypes();
		}

		/// <summary>
		/// The setter lets code install or clear the shared handler without calling CreateHandler.
		/// </summary>
		public static UnityUIHandler Handler
        {
			get { return handlerInstance; }
			set { handlerInstance = value; }
        }

		public override BaseUITextCodes TextCodes
        {
			get
            {
				if (textCodes == null)
                {
					textCodes = new UnityUITextCodes();
                }
				return textCodes;
            }
        }

		/// <summary>
		/// Only the opening rich-text tag is produced, without any closing tag; for example, if
		/// GetColorString returns "FF0000", the result is "&lt;color=#FF0000&gt;".
		/// </summary>
		public override string GetColorTextCode(Color color)
        {
			return "<color=#" + TextHelper.GetColorString(color) + ">";
        }

		/// <summary>
		/// Each call creates a fresh handler and overwrites the static instance, so Handler always
		/// returns the handler from the latest call.
		/// </summary>
		public override BaseUIHandler CreateHandler()
        {
			handlerInstance = new UnityUIHandler(this);
			return handlerInstance;
        }

		public override BaseScreenFader CreateScreenFader()
		{
			return new UnityUIScreenFader();
		}

		/// <summary>
		/// Only GameObject HUDs are handled and every other kind yields null, while a parent that
		/// is not a Transform becomes null through the 'as' cast.
		/// </summary>
		public override object CreateUIHUDContent(UIHUD hud, object parent)
		{
			if (hud.hud is GameObject)
			{
				// Casting through object lets the conversion to GameObject compile whatever static
				// type the hud field is declared with.
				return UnityUIHelper.CreateHUD((GameObject)(object)hud.hud, parent as Transform);
			}
			return null;
        }

		/// <summary>
		/// The base registrations run first, then the Unity UI pairs, and finally the extensions,
		/// which get this system after the built-in mappings are already in place.
		/// </summary>
		public override void FindTypes()
		{
			base.FindTypes();

			// Each call pairs an abstract base settings type with the Unity UI class that
			// implements it.
			AddType(typeof(BaseUILayerSettings), typeof(UnityUILayerSettings));
			AddType(typeof(BaseUIBoxSettings), typeof(UnityUIBoxSettings));
			AddType(typeof(BaseUIFlyingTextSettings), typeof(UnityUIFlyingTextSettings));
			AddType(typeof(BaseUIBackgroundSettings), typeof(UnityUIBackgroundSettings));
			AddType(typeof(BaseUICustomInputSettings), typeof(UnityUICustomInputSettings));
			AddType(typeof(BaseUIPortraitSettings), typeof(UnityUIPortraitSettings));
			AddType(typeof(BaseUIControlHUDSettings), typeof(UnityUIControlHUDSettings));
			AddType(typeof(BaseUIInformationHUDSettings), typeof(UnityUIInformationHUDSettings));
			AddType(typeof(BaseUIInteractionHUDSettings), typeof(UnityUIInteractionHUDSettings));
			AddType(typeof(BaseUINavigationBarHUDSettings), typeof(UnityUINavigationBarHUDSettings));
			AddType(typeof(BaseUITooltipHUDSettings), typeof(UnityUITooltipHUDSettings));

			AddType(typeof(Schematics.BaseUISchematicImageFaderSettings), typeof(Schematics.UnityUISchematicImageFaderSettings));

			// Null entries in the returned list are skipped, and each remaining extension receives
			// this system so it can call AddType for its own types.
			List<UnityUISystemExtension> allExtensions = ReflectionTypeHandler.FindAndCreateAll<UnityUISystemExtension>();
			for (int i = 0; i < allExtensions.Count; i++)
			{
				if (allExtensions[i] != null)
				{
					allExtensions[i].FindTypes(this);
				}
			}
		}
	}
}
