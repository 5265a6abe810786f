/*
 * A settable scene GUID string, paired with a UseSceneGUID bool toggle.
 */
namespace VeldaRia.Makinom.Components
{
	public interface ISceneGUID
	{
		bool UseSceneGUID { get; set; }
		string SceneGUID { get; set; }
	}
}
