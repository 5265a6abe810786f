/*
 * Contract for a UI input source whose inputs are addressed by index. It covers selection,
 * acceptance and value-change notifications, and exposes a scroll rect.
 */
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
  public interface IUIInputSource
	{
		bool IsHideInactiveInputs();
		bool IsSelectedInput(int index);
			
		void SelectInput(int index);
		void InputSelected(int index);
		void InputAccepted(int index);
		void InputValueChanged(int index);
    ScrollRect GetInputScrollRect();
	}
}
