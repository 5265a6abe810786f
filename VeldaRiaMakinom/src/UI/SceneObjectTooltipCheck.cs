using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Tooltip check type to check for scene objects.
    /// </summary>
    [EditorSettingInfo("Scene Object", "Tooltips from scene objects will be displayed.")]
    public class SceneObjectTooltipCheck : BaseTooltipCheck
    {
        #region Variables
        /// <summary>
        /// All Scene Object Types
        /// </summary>
        [EditorHelp("All Scene Object Types", "All scene object types will be used.\nIf disabled, only defined scene object types will be used.", "")]
        public bool allSceneObjectTypes = true;
        /// <summary>
        /// Scene Object Type
        /// </summary>
        [EditorHelp("Scene Object Type", "Select the scene object type that will be used.", "")]
        [EditorArray("Add Scene Object Type", "Adds a scene object type that will be used.", "", "Remove", "Removes this scene object type.", "", isHorizontal = true)]
        [EditorCondition("allSceneObjectTypes", false)]
        [EditorEndCondition]
        public AssetSelection<SceneObjectTypeAsset>[] sceneObjectType = new AssetSelection<SceneObjectTypeAsset>[0];
        #endregion
        
        #region Methods
        /// <summary>
        /// Check the tooltip.
        /// </summary>
        /// <param name="content">Content.</param>
        protected override bool CheckTooltip(object content)
        {
            // The content is tried as a scene object and as a scene object component; the failed
            // cast yields null, which each helper rejects.
            return IsSceneObject(content as SceneObject) || IsSceneObjectComponent(content as Components.SceneObjectComponent);
        }
        /// <summary>
        /// Check if the object is a scene object.
        /// </summary>
        /// <param name="sceneObject">Scene object.</param>
        protected virtual bool IsSceneObject(SceneObject sceneObject)
        {
            // A scene object flagged with noTooltip never matches, even when all types are
            // accepted.
            if(sceneObject != null && !sceneObject.noTooltip)
            {
                if(allSceneObjectTypes)
                    return true;
                // The type of the scene object is matched against each selected type; an empty
                // selection with allSceneObjectTypes off matches nothing.
                for(int i = 0; i < sceneObjectType.Length; i++)
                {
                    if(sceneObjectType[i].Is(sceneObject.TypeAsset))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check if the object is a scene object component.
        /// </summary>
        /// <param name="sceneObject">Scene object.</param>
        protected virtual bool IsSceneObjectComponent(Components.SceneObjectComponent sceneObject)
        {
            // A component flagged with NoTooltip is rejected before any type test.
            if(sceneObject != null && !sceneObject.NoTooltip)
            {
                if(allSceneObjectTypes)
                    return true;
                // A component without a scene object can only match through allSceneObjectTypes.
                if(sceneObject.SceneObject != null)
                {
                    for(int i = 0; i < sceneObjectType.Length; i++)
                    {
                        // Unlike IsSceneObject, this reads the scene object's sceneObjectType
                        // field rather than TypeAsset.
                        if(sceneObjectType[i].Is(sceneObject.SceneObject.sceneObjectType))
                            return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
