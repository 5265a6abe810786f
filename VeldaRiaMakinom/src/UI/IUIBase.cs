/*
 * Shared base for boxes and HUDs. It covers layout and screen placement, offsets, an optional
 * GameObject anchor, cursor-over and click state, tooltips, and drag sorting with drops.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public interface IUIBase : IColorFadeable, IUIAnimation
	{
		bool BlockColorChangers { get; set; }
		void RequestContentRefresh();

		UIBaseLayout Layout { get; set; }
		Rect ScreenBounds { get; }
		Vector2 Size { get; }
		TextAnchor LayoutAnchor { get; }

		void SetLayoutPosition( float x, float y );

		Vector2 BaseOffset { get; set; }
		Vector2 ScreenOffset { get; set; }
		GameObject AtGameObject { get; set; }

		/// <summary>
		/// Places this element relative to another IUIBase at an anchor; SetScreenPosition takes a
		/// screen point instead.
		/// </summary>
		void SetRelativeTo( IUIBase other, TextAnchor anchor );
		void SetScreenPosition( Vector2 screenPosition );

		bool IsCursorOver { get; }
		bool IsClickable { get; set; }

		IContent Tooltip { get; set; }
		IContent CursorOverTooltip { get; }

		bool CanDragSort { get; set; }
		bool DropReceived( DragInfo drag );
	}
}
