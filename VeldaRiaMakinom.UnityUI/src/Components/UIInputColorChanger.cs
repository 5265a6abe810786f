using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Component that handles 'UI Input' color changes.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Input Color Changer")]
	public class UIInputColorChanger : UIColorChanger {
		/// <summary>
		/// The input that has to be handled.
		/// </summary>
		[Tooltip("Select the input's 'UI Input' component, e.g. a 'UI Button Input' or 'UI Int Slider Input'.")]
		public UIInputComponent input;

		/// <summary>
		/// Combine the disabled and selected color if the
		/// input is currently selected in the UI box.
		/// Only used if the input's 'Selectable' uses color tint.
		/// </summary>
		[Tooltip("Combine the disabled and selected color if the input is currently selected in the UI box.\nOnly used if the input's 'Selectable' uses color tint.")]
		public bool disabledSelected = true;
		/// <summary>
		/// Use the UI input's 'Selectable' component's state color to
		/// change the child object colors (via 'Canvas Renderer' components).
		/// Only used if 'In Children' is enabled.
		/// Only used if the input's 'Selectable' uses color tint.
		/// </summary>
		[Tooltip("Use the UI input's 'Selectable' component's state color to change the child object colors (via 'Canvas Renderer' components).\nOnly used if 'In Children' is enabled.\nOnly used if the input's 'Selectable' uses color tint.")]
		public bool childStateColor = true;

		/// <summary>
		/// Fills the input in the editor when the component is added or reset.
		/// </summary>
		protected virtual void Reset() {
			if(input == null) {
				input = GetComponentInChildren<UIInputComponent>();
			}
		}
		/// <summary>
		/// The same lookup at runtime covers instances whose field was left empty.
		/// </summary>
		protected virtual void Awake() {
			if(input == null) {
				input = GetComponentInChildren<UIInputComponent>();
			}
		}

		/// <summary>
		/// Get the appropriate color based on the 'Selectable' component's state.
		/// </summary>
		/// <returns>The state based color.</returns>
		public virtual Color GetStateColor() {
			if(input != null) {
				// The content's highlight color is the base that every state color is multiplied
				// with; without content, white leaves state colors unchanged.
				Color useColor = input.Content != null ? input.Content.HighlightColor : Color.white;
				// State colors only apply to color tint transitions; any other transition returns
				// the base color unchanged.
				if(input.Selectable != null && Selectable.Transition.ColorTint == input.Selectable.transition) {
					UIExtensions.SelectionState currentState = input.Selectable.GetCurrentState();
					if(UIExtensions.SelectionState.Normal == currentState) {
						return useColor * input.Selectable.colors.normalColor * input.Selectable.colors.colorMultiplier;
					}
					else if(UIExtensions.SelectionState.Highlighted == currentState) {
						return useColor * input.Selectable.colors.highlightedColor * input.Selectable.colors.colorMultiplier;
					}
					else if(UIExtensions.SelectionState.Pressed == currentState) {
						return useColor * input.Selectable.colors.pressedColor * input.Selectable.colors.colorMultiplier;
					}
					else if(UIExtensions.SelectionState.Selected == currentState) {
						// The selected color only shows when there is no box, unfocused
						// highlighting is on, or the box holds the input focus; otherwise it looks
						// normal.
						if(box == null || box.BoxSettings.Controls.inputUnfocusedHighlight || box.CheckInputFocus()) {
							// on input focus combine 'Selectable' component's selected color
							return useColor * input.Selectable.colors.selectedColor * input.Selectable.colors.colorMultiplier;
						}
						else {
							return useColor * input.Selectable.colors.normalColor * input.Selectable.colors.colorMultiplier;
						}
					}
					else if(UIExtensions.SelectionState.Disabled == currentState) {
						// A disabled input that is still selected gets both the disabled and
						// selected colors multiplied, under the same focus rule.
						if(disabledSelected && input.IsSelected && (box == null || box.BoxSettings.Controls.inputUnfocusedHighlight || box.CheckInputFocus())) {
							// on input focus combine 'Selectable' component's selected color
							return useColor * input.Selectable.colors.disabledColor * input.Selectable.colors.selectedColor * input.Selectable.colors.colorMultiplier;
						}
						else {
							return useColor * input.Selectable.colors.disabledColor * input.Selectable.colors.colorMultiplier;
						}
					}
				}
				return useColor;
			}
			return Color.white;
		}

		#region From Unity UI

		/// <summary>
		/// Notify color change and do the actual updating of colors.
		/// </summary>
		/// <param name="color">The color that should be displayed (e.g. faded).</param>
		/// <param name="isFlash">True when the color flashes, false if it fades.</param>
		public override void UpdateColors(Color color, bool isFlash) {
			// Without a color tint selectable, fading and flashing are left entirely to the base
			// class.
			if(input != null && input.Selectable != null && Selectable.Transition.ColorTint == input.Selectable.transition) {
				if(childStateColor) {
					// combine 'Selectable' component's color with the fade/flash color
					color *= GetStateColor();
					// base only applies color for children
					base.UpdateColors(color, isFlash);
					// state colors don't work for children, see StartColorTween() in UI.Selectable
					// apply the state color instead for the target graphic
					if(input.Selectable.targetGraphic != null) {
						// finalColor already includes the state color here, so the target graphic
						// receives the same color as the children; zero duration applies it at
						// once.
						input.Selectable.targetGraphic.CrossFadeColor(finalColor, 0f, true, true); // true = ignore timescale
					}
				}
				else {
					// base applies fade/flash color for target graphic and children
					base.UpdateColors(color, isFlash);
					// state colors don't work for children, see StartColorTween() in UI.Selectable
					// apply state colors instead for the target graphic
					if(input.Selectable.targetGraphic != null) {
						// Here the base class already colored the target graphic, and the state
						// color is multiplied on top.
						input.Selectable.targetGraphic.CrossFadeColor(finalColor * GetStateColor(), 0f, true, true); // true = ignore timescale
					}
				}
			}
			else {
				base.UpdateColors(color, isFlash);
			}
		}

		#endregion
	}
}
