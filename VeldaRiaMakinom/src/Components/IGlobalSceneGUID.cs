/*
 * Extends ISceneGUID with a settable IsGlobalSceneGUID bool flag.
 */
namespace VeldaRia.Makinom.Components
{
	public interface IGlobalSceneGUID : ISceneGUID
	{
		bool IsGlobalSceneGUID { get; set; }
	}
}
