/*
 * A settable int scene ID, paired with a UseSceneID bool toggle.
 */
namespace VeldaRia.Makinom.Components
{
	public interface ISceneID
	{
		bool UseSceneID { get; set; }
		int SceneID { get; set; }
	}
}
