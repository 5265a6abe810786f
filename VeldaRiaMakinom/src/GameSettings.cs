using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The general game settings of the project: horizontal plane, raycasts, rounding, random
	/// numbers, the engine wrapper, performance, asset bundles and the initial global variables.
	/// </summary>
	public class GameSettings : BaseData
	{
		/// <summary>
		/// The plane the game's horizontal movement and angles are calculated on.
		/// </summary>
		[EditorHelp("Horizontal Plane", "Select the horizontal plane of your game:\n- XZ: The horizontal plane is along the X and Z axes (3D games).\n- XY: The horizontal plane is along the X and Y axes (2D games).", "")]
		[EditorFoldout("Base Settings", "The base settings of the game.", "")]
		public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;

		/// <summary>
		/// The raycast type used when nothing overrides it.
		/// </summary>
		[EditorHelp("Raycast Type", "Select the default raycast type, e.g. use 3D or 2D physics for raycasts.\nRaycasts can override the default type.", "")]
		public RaycastType raycastType = RaycastType.Only3D;

		/// <summary>
		/// Used when a value uses the 'Default' rounding.
		/// </summary>
		[EditorHelp("Default Rounding", "Select the rounding that is used when a value uses 'Default' rounding:\n- Ceil: Rounds up.\n- Floor: Rounds down.\n- Round: Rounds to the nearest integer.", "")]
		public RoundingDefault defaultRounding = RoundingDefault.Round;

		/// <summary>
		/// The range of the random number that chance checks (Chance node, chance conditions) use.
		/// </summary>
		[EditorHelp("Minimum Random Chance", "The minimum value of the random number a chance is checked against.\nThe default is 0.", "")]
		public float minRandomChance = 0;

		[EditorHelp("Maximum Random Chance", "The maximum value of the random number a chance is checked against.\nThe default is 100.", "")]
		[EditorEndFoldout]
		public float maxRandomChance = 100;

		/// <summary>
		/// Screen fade used by scene changes that don't define their own.
		/// </summary>
		[EditorFoldout("Default Screen Fade", "The default screen fade settings used when changing scenes.", "")]
		[EditorEndFoldout]
		public ScreenFadeSettings defaultScreenFade = new ScreenFadeSettings();

		/// <summary>
		/// Used by the static visibility checks.
		/// </summary>
		[EditorFoldout("Visibility Check", "Define how the visibility of game objects is checked.", "")]
		[EditorEndFoldout]
		public VisibilityCheck visibilityCheck = new VisibilityCheck();

		/// <summary>
		/// The engine functions used to instantiate, destroy, load scenes and create random numbers.
		/// </summary>
		[EditorFoldout("Unity Wrapper", "Optionally replace Unity's instantiate, destroy, scene load and random number functions with your own static functions.", "")]
		[EditorEndFoldout]
		public UnityWrapper unityWrapper = new UnityWrapper();

		/// <summary>
		/// List pools and data initialization.
		/// </summary>
		[EditorFoldout("Performance Settings", "Pool lists and define how data assets are initialized.", "")]
		[EditorEndFoldout]
		public PerformanceSettings performance = new PerformanceSettings();

		/// <summary>
		/// Asset bundles loaded when the game starts.
		/// </summary>
		[EditorFoldout("Asset Settings", "Define asset bundles that are loaded when the game starts.", "")]
		[EditorEndFoldout]
		public AssetSettings assetSettings = new AssetSettings();

		/// <summary>
		/// Set to the global variables each time the game is cleared.
		/// </summary>
		[EditorFoldout("Initial Global Variables", "The global variables that are set when starting a new game.", "")]
		[EditorEndFoldout]
		public SimpleVariableSetter<GameObjectSelection> initialVariables = new SimpleVariableSetter<GameObjectSelection>();

		public GameSettings()
		{
		}

		/// <summary>
		/// A random value between the minimum and maximum random chance (default 0 and 100), from
		/// the random number generation of the Unity wrapper.
		/// </summary>
		public float GetRandom()
		{
			return unityWrapper.randomNumberSettings.Range(minRandomChance, maxRandomChance);
		}

		/// <summary>
		/// True when a random value between the minimum and maximum random chance is below the
		/// given chance, e.g. with the default range of 0 to 100 a chance of 25 is true in about a
		/// quarter of the checks; 0 or less is never true, 100 always.
		/// </summary>
		public bool CheckRandom(float chance)
		{
			return GetRandom() < chance;
		}
	}
}
