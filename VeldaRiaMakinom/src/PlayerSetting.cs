/*
 * Chooses the player prefab and spawn offset. PlayerSetting has a base prefab and offset, plus
 * ConditionalPrefab entries, each with its own prefab, offset and variable conditions. GetPrefab
 * returns the first entry whose prefab is set and whose conditions pass for the given game object,
 * and reports its index. It reports -1 when it falls back to the base prefab. GetSpawnOffset takes
 * that index back to pick the matching offset, so callers should pass the index from GetPrefab to
 * keep prefab and offset from the same entry.
 */
namespace VeldaRia.Makinom
{
	using UnityEngine;

    public class ConditionalPrefab : BaseData, IFoldoutInfo
	{
		[EditorHelp("Prefab", "Select the prefab of the player.\nThe prefab is used to spawn the player.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		[EditorHelp("Spawn Offset", "Offset added to the player's game object position when spawning.", "")]
		public Vector3 spawnOffset = Vector3.zero;
		[EditorSeparator]
		[EditorTitleLabel( "Variable Conditions" )]
		public VariableCondition<GameObjectSelection> condition = new VariableCondition<GameObjectSelection>();

		public ConditionalPrefab() { }

		public virtual string GetFoldoutInfo()
		{
			return prefab.ToString();
		}

		/// <summary>
		/// Evaluates only the variable conditions; whether a prefab is set is checked separately in
		/// PlayerSetting.GetPrefab.
		/// </summary>
		public bool Check( DataCall call )
		{
			return condition.CheckVariables( call );
		}
    }

	public class PlayerSetting : BaseData
	{
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorAutoInit]
		[EditorCondition("useObjectVariables",true)]
		[EditorEndCondition]
		public ObjectVariableSetting objectVariables;

		[EditorHelp("SC Destroy Player", "Destroy the player's game object before changing scenes.\nEnabling this option can help with some custom player controls that are setting the player to don't destroy on load.", "")]
		public bool sceneChangeDestroyPlayer = false;
		[EditorSeparator]
		[EditorHelp("Prefab", "Select the prefab of the player.\nThe prefab is used to spawn the player.\nThe prefab can be replaced by conditional prefabs when their conditions are met.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
		[EditorHelp("Spawn Offset", "Offset added to the player's game object position when spawning.", "")]
		public Vector3 spawnOffset = Vector3.zero;
		[EditorHelp("Use Object Variables", "Automatically adds an 'Object Variables' component to the player's game object.\nObject variables are used to bind variables to game objects in the scene.", "")]
		[EditorFoldout("Object Variable Settings", "You can automatically add an 'Object Variables' component to the player's prefab.\nThe object variables can be initialized with default values.", "")]
		public bool useObjectVariables = false;
		[EditorArray("Add Conditional Prefab", "Adds a conditional prefab.\nA conditional prefab can replace the player's base prefab upon variable conditions.\nThe first conditional prefab with valid conditions will be used. If none is valid, the base prefab will be used.", "", "Remove", "Removes this conditional prefab.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Conditional Prefab", "A conditional prefab can replace the player's base prefab upon variable conditions.\nThe first conditional prefab with valid conditions will be used. If none is valid, the base prefab will be used.", "" })]
		public ConditionalPrefab[] conditionalPrefab = new ConditionalPrefab[0];

		public PlayerSetting() { }

		public GameObject GetPrefab( GameObject gameObject, ref int prefabIndex )
		{
			// All conditions are evaluated against a single DataCall built for the given game
			// object.
			DataCall dataCall = new DataCall( gameObject );
			for (int i = 0; i < conditionalPrefab.Length; i++)
			{
				// An entry with no prefab is skipped even if its conditions pass, so it can never
				// replace the base prefab.
				GameObject cPrefab = conditionalPrefab[ i ].prefab;
				if( cPrefab != null && conditionalPrefab[ i ].Check( dataCall ) )
				{
					prefabIndex = i;
					return cPrefab;
				}
			}
			// -1 marks the base prefab, which may itself be null; GetSpawnOffset reads -1 the same
			// way.
			prefabIndex = -1;
			return prefab;
		}
		/// <summary>
		/// Maps the index back to an offset: -1 gives the base offset and a valid index gives its
		/// entry's offset. Any other value gives Vector3.zero, such as -2 or an index past the end
		/// after entries were removed.
		/// </summary>
		public Vector3 GetSpawnOffset( int prefabIndex )
		{
			if( prefabIndex == -1 )
				return spawnOffset;
			else if( prefabIndex >= 0 && prefabIndex < conditionalPrefab.Length )
				return conditionalPrefab[ prefabIndex ].spawnOffset;
			return Vector3.zero;
		}
	}
}
