/*
 * Scene change callback: flags for old scene and before fade, the load type, and a custom type
 * string.
 */
namespace VeldaRia.Makinom.Components
{
	public delegate void SceneChangeInfoNotify( bool inOldScene, bool beforeFade, GlobalMachineSceneChangeType loadType, string customType );
}
