/*
 * Extension helpers for Unity UI. They read a Selectable's non-public selection state through
 * reflection, measure a RectTransform in another transform's space, edit RectTransform offsets,
 * and scroll a ScrollRect to a target or test whether it is visible. Every scroll and visibility
 * method first calls GetBoundsIn with the scroll content as the target space. The target's box is
 * therefore compared with content.anchoredPosition in the content's local space. The last methods
 * check a PointerEventData button against the MenuControls flags for accept, select and drag.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
	public static class UIExtensions
	{
		/// <summary>
		/// Cached reflection handle for Selectable's non-public instance property
		/// "currentSelectionState". GetCurrentState and IsSelected both fill it lazily. If the
		/// lookup finds nothing it stays null, and the lookup runs again on the next call.
		/// </summary>
		private static PropertyInfo selectableStateProperty;

		/// <summary>
		/// The reflected value is cast through int into this enum, so each member's position must
		/// keep the same integer as the property's own enum.
		/// </summary>
		public enum SelectionState
		{
			Normal,
			Highlighted,
			Pressed,
			Selected,
			Disabled
		}

		/// <summary>
		/// Returns Normal whenever the property cannot be found, so that case looks the same to
		/// callers as a real Normal state.
		/// </summary>
		public static SelectionState GetCurrentState(this Selectable selectable)
		{
			if (selectableStateProperty == null)
			{
				selectableStateProperty = typeof(Selectable).GetProperty("currentSelectionState", BindingFlags.NonPublic | BindingFlags.Instance);
			}
			if (selectableStateProperty != null)
			{
				return (SelectionState)(int)selectableStateProperty.GetValue(selectable, null);
			}
			return SelectionState.Normal;
		}

		/// <summary>
		/// Compares the raw integer only with Selected, so Highlighted and Pressed give false. It
		/// also gives false when the property cannot be found.
		/// </summary>
		public static bool IsSelected(this Selectable selectable)
		{
			if (selectableStateProperty == null)
			{
				selectableStateProperty = typeof(Selectable).GetProperty("currentSelectionState", BindingFlags.NonPublic | BindingFlags.Instance);
			}
			if (selectableStateProperty != null)
			{
				return (int)SelectionState.Selected == (int)selectableStateProperty.GetValue(selectable, null);
			}
			return false;
		}

		/// <summary>
		/// Returns an axis-aligned box in target's local space that encloses all four world corners
		/// of source, so rotation between the two spaces widens the box. A null source gives a
		/// default Bounds with zero center and zero size.
		/// </summary>
		public static Bounds GetBoundsIn(this RectTransform source, Transform target)
		{
			Bounds bounds = new Bounds();
			if (source != null)
			{
				Vector3[] corners = new Vector3[4];
				source.GetWorldCorners(corners);
				Vector3 vector = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
				Vector3 vector2 = new Vector3(float.MinValue, float.MinValue, float.MinValue);
				// Each corner is moved into target space and folded into a running min and max.
				// Example: corners landing at x 10 and 110 and at y -60 and -10 give min (10,-60)
				// and max (110,-10).
				Matrix4x4 worldToLocalMatrix = target.worldToLocalMatrix;
				for (int i = 0; i < 4; i++)
				{
					Vector3 vector3 = worldToLocalMatrix.MultiplyPoint3x4(corners[i]);
					vector = Vector3.Min(vector3, vector);
					vector2 = Vector3.Max(vector3, vector2);
				}
				// A zero-size box at min that then encapsulates max gives center (60,-35) and size
				// (100,50) for the example above.
				bounds = new Bounds(vector, Vector3.zero);
				bounds.Encapsulate(vector2);
			}
			return bounds;
		}

		/// <summary>
		/// Maps dir onto the border of the rect, treated as a square from -1 to 1 and then
		/// stretched to the rect's size, so (1,1) lands on a corner whatever the aspect ratio. The
		/// result is in the rect's local space. A null rect returns zero, and a zero dir returns
		/// the center.
		/// </summary>
		public static Vector3 GetPointOnRectEdge(this RectTransform rect, Vector2 dir)
		{
			if (rect == null)
			{
				return Vector3.zero;
			}
			if (dir != Vector2.zero)
			{
				// Dividing by the largest absolute component puts dir on that square's border,
				// e.g. (2,1) becomes (1,0.5).
				dir /= Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
			}
			// For a 200x100 rect centered on zero, (1,0.5) becomes (100,25).
			dir = rect.rect.center + Vector2.Scale(rect.rect.size, dir * 0.5f);
			return dir;
		}

		/// <summary>
		/// offsetMin is the lower-left corner relative to the anchors, so left and bottom are
		/// stored as given.
		/// </summary>
		public static void SetLeft(this RectTransform rect, float left)
		{
			rect.offsetMin = new Vector2(left, rect.offsetMin.y);
		}

		/// <summary>
		/// offsetMax is the upper-right corner, so right and top are negated: SetRight(10) stores
		/// -10, placing the right edge 10 units inside its anchor.
		/// </summary>
		public static void SetRight(this RectTransform rect, float right)
		{
			rect.offsetMax = new Vector2(0f - right, rect.offsetMax.y);
		}

		public static void SetTop(this RectTransform rect, float top)
		{
			rect.offsetMax = new Vector2(rect.offsetMax.x, 0f - top);
		}

		public static void SetBottom(this RectTransform rect, float bottom)
		{
			rect.offsetMin = new Vector2(rect.offsetMin.x, bottom);
		}

		/// <summary>
		/// Moves content.anchoredPosition so the target comes into view, and does nothing if
		/// target, viewport or content is null. Axes the ScrollRect does not scroll keep their
		/// value. The visible area is taken as x from -anchoredPosition.x to viewport width minus
		/// anchoredPosition.x, and as -y from anchoredPosition.y to anchoredPosition.y plus
		/// viewport height. padding holds left in x, top in y, right in z and bottom in w. Each
		/// value is added to the matching padding of any LayoutGroup on the content.
		/// </summary>
		public static void ScrollTo(this ScrollRect scrollRect, RectTransform target, bool centerView, Vector4 padding)
		{
			if (!(target == null) && !(scrollRect.viewport == null) && !(scrollRect.content == null))
			{
				Vector2 anchoredPosition = scrollRect.content.anchoredPosition;
				Bounds boundsIn = target.GetBoundsIn(scrollRect.content);
				LayoutGroup component = scrollRect.content.GetComponent<LayoutGroup>();
				// Centre mode places the target's centre at the viewport's centre on each scrolled
				// axis and ignores padding.
				if (centerView)
				{
					float halfViewportWidth = scrollRect.viewport.rect.width / 2f;
					float halfViewportHeight = scrollRect.viewport.rect.height / 2f;
					if (scrollRect.horizontal)
					{
						if (boundsIn.center.x < halfViewportWidth - anchoredPosition.x)
						{
							anchoredPosition.x = halfViewportWidth - boundsIn.center.x;
						}
						else if (boundsIn.center.x > halfViewportWidth - anchoredPosition.x)
						{
							anchoredPosition.x = halfViewportWidth - boundsIn.center.x;
						}
					}
					if (scrollRect.vertical)
					{
						// Example: a center y of -300 with half height 100 gives
						// anchoredPosition.y 200, a visible range from 200 to 400 whose middle is
						// 300.
						if (0f - boundsIn.center.y < anchoredPosition.y + halfViewportHeight)
						{
							anchoredPosition.y = 0f - boundsIn.center.y - halfViewportHeight;
						}
						else if (0f - boundsIn.center.y > anchoredPosition.y + halfViewportHeight)
						{
							anchoredPosition.y = 0f - boundsIn.center.y - halfViewportHeight;
						}
					}
				}
				else
				{
					// The content only moves if an edge lies outside the padded view, and then
					// just far enough to align that edge with the padded border. The left and top
					// tests run first, so a target larger than the view is aligned by its left or
					// top edge.
					if (scrollRect.horizontal)
					{
						// Example: min.x 50, anchoredPosition.x -100, padding.x 5 and layout left
						// 10 give 50 < 115. anchoredPosition.x becomes -35, and the padded left
						// border then sits at 35 + 15 = 50.
						if (boundsIn.min.x < 0f - anchoredPosition.x + (padding.x + (float)((component != null) ? component.padding.left : 0)))
						{
							anchoredPosition.x = 0f - boundsIn.min.x + (padding.x + (float)((component != null) ? component.padding.left : 0));
						}
						else if (boundsIn.max.x > scrollRect.viewport.rect.width - anchoredPosition.x - (padding.z + (float)((component != null) ? component.padding.right : 0)))
						{
							anchoredPosition.x = scrollRect.viewport.rect.width - boundsIn.max.x - (padding.z + (float)((component != null) ? component.padding.right : 0));
						}
					}
					if (scrollRect.vertical)
					{
						if (0f - boundsIn.max.y < anchoredPosition.y + (padding.y + (float)((component != null) ? component.padding.top : 0)))
						{
							anchoredPosition.y = 0f - boundsIn.max.y - (padding.y + (float)((component != null) ? component.padding.top : 0));
						}
						else if (0f - boundsIn.min.y > anchoredPosition.y + scrollRect.viewport.rect.height - (padding.w + (float)((component != null) ? component.padding.bottom : 0)))
						{
							// The target's lower edge, -min.y, is placed padding.w plus the
							// layout's bottom padding above the viewport bottom.
							anchoredPosition.y = 0f - boundsIn.min.y - scrollRect.viewport.rect.height + (padding.w + (float)((component != null) ? component.padding.bottom : 0));
						}
					}
				}
				scrollRect.content.anchoredPosition = anchoredPosition;
			}
		}

		/// <summary>
		/// Scrolls vertically only; x is written back unchanged. The target's lower edge ends up
		/// the LayoutGroup's bottom padding plus one unit above the viewport bottom. Example: min.y
		/// -500, viewport height 300 and bottom padding 4 give 500 - 300 + 4 + 1 = 205.
		/// </summary>
		public static void ScrollToUp(this ScrollRect scrollRect, RectTransform target)
		{
			if (!(target == null) && !(scrollRect.viewport == null) && !(scrollRect.content == null))
			{
				Vector2 anchoredPosition = scrollRect.content.anchoredPosition;
				Bounds boundsIn = target.GetBoundsIn(scrollRect.content);
				LayoutGroup component = scrollRect.content.GetComponent<LayoutGroup>();
				if (scrollRect.vertical)
				{
					anchoredPosition.y = 0f - boundsIn.min.y - scrollRect.viewport.rect.height + (float)((component != null) ? component.padding.bottom : 0) + 1f;
					// Clamping at 0 keeps a target near the start of the content from pulling the
					// content past its top.
					if (anchoredPosition.y < 0f)
					{
						anchoredPosition.y = 0f;
					}
				}
				scrollRect.content.anchoredPosition = anchoredPosition;
			}
		}

		/// <summary>
		/// Scrolls vertically only, so that the target's top edge sits the LayoutGroup's top
		/// padding below the viewport top. Example: max.y -120 and top padding 8 give 112. The
		/// result is capped at content.sizeDelta.y.
		/// </summary>
		public static void ScrollToDown(this ScrollRect scrollRect, RectTransform target)
		{
			if (!(target == null) && !(scrollRect.viewport == null) && !(scrollRect.content == null))
			{
				Vector2 anchoredPosition = scrollRect.content.anchoredPosition;
				Bounds boundsIn = target.GetBoundsIn(scrollRect.content);
				LayoutGroup component = scrollRect.content.GetComponent<LayoutGroup>();
				if (scrollRect.vertical)
				{
					anchoredPosition.y = 0f - boundsIn.max.y - (float)((component != null) ? component.padding.top : 0);
					if (anchoredPosition.y > scrollRect.content.sizeDelta.y)
					{
						anchoredPosition.y = scrollRect.content.sizeDelta.y;
					}
				}
				scrollRect.content.anchoredPosition = anchoredPosition;
			}
		}

		/// <summary>
		/// Returns true if the target overlaps the view on every scrolled axis, with no padding
		/// applied. The comparisons are strict, so a target that only touches a view edge counts as
		/// not visible. Returns false if target, viewport or content is null.
		/// </summary>
		public static bool IsVisible(this ScrollRect scrollRect, RectTransform target)
		{
			if (!(target == null) && !(scrollRect.viewport == null) && !(scrollRect.content == null))
			{
				Bounds boundsIn = target.GetBoundsIn(scrollRect.content);
				LayoutGroup component = scrollRect.content.GetComponent<LayoutGroup>();
				if ((!scrollRect.horizontal || (boundsIn.min.x < scrollRect.viewport.rect.width - scrollRect.content.anchoredPosition.x && boundsIn.max.x > 0f - scrollRect.content.anchoredPosition.x)) && (!scrollRect.vertical || (0f - boundsIn.max.y < scrollRect.content.anchoredPosition.y + scrollRect.viewport.rect.height && 0f - boundsIn.min.y > scrollRect.content.anchoredPosition.y)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true only if both edges of the target lie inside the view, shrunk by the
		/// LayoutGroup padding, on every scrolled axis. The Vector4 padding of ScrollTo plays no
		/// part here.
		/// </summary>
		public static bool IsFullyVisible(this ScrollRect scrollRect, RectTransform target)
		{
			if (!(target == null) && !(scrollRect.viewport == null) && !(scrollRect.content == null))
			{
				Bounds boundsIn = target.GetBoundsIn(scrollRect.content);
				LayoutGroup component = scrollRect.content.GetComponent<LayoutGroup>();
				// Each limit is widened by 0.1 as a tolerance. Example: width 300,
				// anchoredPosition.x 0 and padding 10 on both sides give limits 9.9 and 290.1, so
				// a target spanning 10 to 290 passes.
				float rightLimit = scrollRect.viewport.rect.width - scrollRect.content.anchoredPosition.x - (float)((component != null) ? component.padding.right : 0) + 0.1f;
				float leftLimit = 0f - scrollRect.content.anchoredPosition.x + (float)((component != null) ? component.padding.left : 0) - 0.1f;
				float bottomLimit = scrollRect.content.anchoredPosition.y + scrollRect.viewport.rect.height - (float)((component != null) ? component.padding.bottom : 0) + 0.1f;
				float topLimit = scrollRect.content.anchoredPosition.y + (float)((component != null) ? component.padding.top : 0) - 0.1f;
				if ((!scrollRect.horizontal || (boundsIn.min.x <= rightLimit && boundsIn.max.x <= rightLimit && boundsIn.min.x >= leftLimit && boundsIn.max.x >= leftLimit)) && (!scrollRect.vertical || (0f - boundsIn.min.y <= bottomLimit && 0f - boundsIn.max.y <= bottomLimit && 0f - boundsIn.min.y >= topLimit && 0f - boundsIn.max.y >= topLimit)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true when the target's centre lies strictly inside the unpadded view on every
		/// scrolled axis.
		/// </summary>
		public static bool IsCenterVisible(this ScrollRect scrollRect, RectTransform target)
		{
			if (!(target == null) && !(scrollRect.viewport == null) && !(scrollRect.content == null))
			{
				Bounds boundsIn = target.GetBoundsIn(scrollRect.content);
				LayoutGroup component = scrollRect.content.GetComponent<LayoutGroup>();
				if ((!scrollRect.horizontal || (boundsIn.center.x < scrollRect.viewport.rect.width - scrollRect.content.anchoredPosition.x && boundsIn.center.x > 0f - scrollRect.content.anchoredPosition.x)) && (!scrollRect.vertical || (0f - boundsIn.center.y < scrollRect.content.anchoredPosition.y + scrollRect.viewport.rect.height && 0f - boundsIn.center.y > scrollRect.content.anchoredPosition.y)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps the button to the numbering Input.GetMouseButton uses: 0 left, 1 right, 2 middle.
		/// Any other value gives -1.
		/// </summary>
		public static int GetMouseButton(this PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				return 0;
			}
			if (PointerEventData.InputButton.Middle == eventData.button)
			{
				return 2;
			}
			if (PointerEventData.InputButton.Right == eventData.button)
			{
				return 1;
			}
			return -1;
		}

		/// <summary>
		/// When checkMaxHoldTime is set, the unscaled time since data.clickTime must first pass
		/// controls.CheckClickAcceptMaxHoldTime. After that, returns true only if the pressed
		/// button is enabled for accept.
		/// </summary>
		public static bool CheckClickAccept(this MenuControls controls, PointerEventData data, bool checkMaxHoldTime)
		{
			if (!checkMaxHoldTime || controls.CheckClickAcceptMaxHoldTime(Time.unscaledTime - data.clickTime))
			{
				if (!(controls.acceptLeftClick && data.button == PointerEventData.InputButton.Left) && (!controls.acceptRightClick || PointerEventData.InputButton.Right != data.button))
				{
					return controls.acceptMiddleClick && PointerEventData.InputButton.Middle == data.button;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true when the pressed button is enabled for accept or for select, so any accept
		/// button also selects.
		/// </summary>
		public static bool CheckClickSelect(this MenuControls controls, PointerEventData data)
		{
			if ((!controls.acceptLeftClick && !controls.selectLeftClick) || data.button != PointerEventData.InputButton.Left)
			{
				if (!controls.acceptRightClick && !controls.selectRightClick || PointerEventData.InputButton.Right != data.button)
				{
					return (controls.acceptMiddleClick || controls.selectMiddleClick) && PointerEventData.InputButton.Middle == data.button;
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Returns true only when dragging is enabled in controls for the pressed button.
		/// </summary>
		public static bool CheckDrag(this MenuControls controls, PointerEventData data)
		{
			if (!controls.dragLeftClick || data.button != PointerEventData.InputButton.Left)
			{
				if (!controls.dragRightClick || PointerEventData.InputButton.Right != data.button)
				{
					return controls.dragMiddleClick && PointerEventData.InputButton.Middle == data.button;
				}
				return true;
			}
			return true;
		}
	}
}
