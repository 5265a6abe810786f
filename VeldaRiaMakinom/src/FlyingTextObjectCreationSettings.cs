/*
 * Decides which world-space game object, if any, a flying text gets, and copies the
 * follow-world-position choice onto the flying text.
 */
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
  [System.Serializable]
  public class FlyingTextObjectCreationSettings : BaseData
  {
    [EditorHelp("Prefab","Select the prefab that will be used.\nThe instance of the prefab will be used by the flying text UI to position itself on screen.")]
    [EditorIndent]
    [EditorLabel("Unity UI: Add a 'Canvas' to the prefab set to 'World Space' render mode to use world space flying texts.")]
    [EditorCondition("type",FlyingTextObjectCreationType.Prefab)]
    [EditorEndCondition]
    [EditorAutoInit]
    public AssetSource<UnityEngine.GameObject> prefab;
    
    [EditorHelp("Create Object Type","Select if a game object is created to change the position of the flying text in world space.\n- None: Doesn't create a game object in the scene, movement is only possible by moving the UI itself.\n- Empty: Creates an empty game object.\n- Prefab: Creates an instance of a defined prefab (e.g. to use physics).")]
    public FlyingTextObjectCreationType type = FlyingTextObjectCreationType.None;

	  [EditorHelp("Follow World Position","Follow the world position the flying text is displayed on.\nIf disabled, the flying text will only be placed at the position, but stay at it's current screen position.\nThe UI itself can still be moved in any case (e.g. via schematics to animate it).")]
	  public bool followWorldPosition = true;

    public FlyingTextObjectCreationSettings()
    {}

    /// <summary>
    /// Sets FollowWorldPosition first, so it applies even when no object is made. Empty returns a
    /// new object named "_FlyingText", and Prefab returns an instance only when a prefab is stored.
    /// None, or Prefab with no stored asset, returns null.
    /// </summary>
    public virtual UnityEngine.GameObject Create(FlyingText flyingText)
    {
			flyingText.FollowWorldPosition = followWorldPosition;
      
      if(FlyingTextObjectCreationType.Empty == type)
        return new UnityEngine.GameObject("_FlyingText");
      
      if(FlyingTextObjectCreationType.Prefab == type)
      {
        if(prefab.StoredAsset != null)
          return UnityWrapper.Instantiate(prefab);
      }
      return null;
    }
  }
}    
