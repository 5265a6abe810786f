/*
 * Drag source hooks for drops on an object or at a world position; both return bool.
 */
using Vector3 = UnityEngine.Vector3;

namespace VeldaRia.Makinom.UI
{
	public interface IDragOrigin
	{
		bool DroppedOnObject( object target, DragInfo drag );
		bool DroppedToWorld( Vector3 position, DragInfo drag );
	}
}
