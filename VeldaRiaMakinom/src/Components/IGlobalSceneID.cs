/*
 * Extends ISceneID with a settable IsGlobalSceneID bool flag.
 */
namespace VeldaRia.Makinom.Components
{
	public interface IGlobalSceneID : ISceneID
	{
		bool IsGlobalSceneID { get; set; }
	}
}
