using UnityEngine;
using UnityEngine.EventSystems;

using TMPro;

using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	#region Click Forwarder
	/// <summary>
	/// Forwards pointer input from a <see cref="MonoBehaviour"/> (e.g. 'Dropdown'/'InputField' component) to a <see cref="UIInputComponent"/> component.
	/// </summary>
	public class PointerClickForwarder : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Target for pointer events; events are dropped while it is null.
		/// </summary>
		public UIInputComponent parent;

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if(parent != null)
			{
				parent.OnPointerDown(eventData);
			}
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if(parent != null)
			{
				parent.OnPointerUp(eventData);
			}
		}
	}
	#endregion
}
