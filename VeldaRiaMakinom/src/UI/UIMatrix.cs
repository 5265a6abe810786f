using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Maps positions on the default screen (the screen size the UI is made for, in the UI system
	/// settings) to the real screen and back, as the scale mode, the padding and the anchor define.
	/// Positions are in screen pixels with the origin at the bottom left.
	/// </summary>
	public class UIMatrix
	{
		/// <summary>
		/// The padding at the screen's borders: left (x), top (y), right (z) and bottom (w).
		/// </summary>
		protected Vector4 padding = Vector4.zero;

		protected UIScaleMode scaleMode = UIScaleMode.StretchToFill;

		protected TextAnchor anchor = TextAnchor.MiddleCenter;

		protected Matrix4x4 matrix = Matrix4x4.identity;

		protected Matrix4x4 revertMatrix = Matrix4x4.identity;

		/// <summary>
		/// A matrix that maps the default screen 1:1 until Init and CreateMatrix set it up.
		/// </summary>
		public UIMatrix()
		{

		}

		/// <summary>
		/// Creates the matrix for the current screen.
		/// </summary>
		/// <param name="padding">The padding: left (x), top (y), right (z) and bottom (w).</param>
		/// <param name="scaleMode">The scale mode.</param>
		/// <param name="anchor">The anchor of the UI in the screen when it doesn't fill it.</param>
		public UIMatrix(Vector4 padding, UIScaleMode scaleMode, TextAnchor anchor)
		{
			Init(padding, scaleMode, anchor);
			CreateMatrix();
		}

		/// <summary>
		/// Sets the padding, scale mode and anchor; CreateMatrix uses them.
		/// </summary>
		public virtual void Init(Vector4 padding, UIScaleMode scaleMode, TextAnchor anchor)
		{
			this.padding = padding;
			this.scaleMode = scaleMode;
			this.anchor = anchor;
		}

		/// <summary>
		/// Maps default screen positions to real screen positions.
		/// </summary>
		public virtual Matrix4x4 Matrix
		{
			get { return matrix; }
		}

		/// <summary>
		/// Maps real screen positions to default screen positions.
		/// </summary>
		public virtual Matrix4x4 RevertMatrix
		{
			get { return revertMatrix; }
		}

		/// <summary>
		/// Creates the matrices for the current screen size. E.g. a 1920x1080 default screen on a
		/// 1280x720 screen scales by 2/3 in every scale mode but 'No Scale'.
		/// </summary>
		public virtual void CreateMatrix()
		{
			Vector2 defaultScreen = Maki.UISystem.defaultScreen;
			float width = Screen.width - padding.x - padding.z;
			float height = Screen.height - padding.y - padding.w;
			float scaleX = defaultScreen.x > 0 ? width / defaultScreen.x : 1;
			float scaleY = defaultScreen.y > 0 ? height / defaultScreen.y : 1;

			if(UIScaleMode.ScaleAndCrop == scaleMode)
			{
				scaleX = scaleY = Mathf.Max(scaleX, scaleY);
			}
			else if(UIScaleMode.ScaleToFit == scaleMode)
			{
				scaleX = scaleY = Mathf.Min(scaleX, scaleY);
			}
			else if(UIScaleMode.NoScale == scaleMode)
			{
				scaleX = scaleY = 1;
			}

			// The space the scaled UI leaves is shared as the anchor says (y counts up from the
			// bottom, so an upper anchor leaves the space below).
			float restX = width - defaultScreen.x * scaleX;
			float restY = height - defaultScreen.y * scaleY;
			Vector3 offset = new Vector3(
				padding.x + restX * GetHorizontalFactor(),
				padding.w + restY * GetVerticalFactor(),
				0);

			matrix = Matrix4x4.TRS(offset, Quaternion.identity, new Vector3(scaleX, scaleY, 1));
			revertMatrix = matrix.inverse;
		}

		/// <summary>
		/// The share of the horizontal space left of the UI: 0 left, 0.5 center, 1 right.
		/// </summary>
		protected virtual float GetHorizontalFactor()
		{
			if(TextAnchor.UpperLeft == anchor || TextAnchor.MiddleLeft == anchor || TextAnchor.LowerLeft == anchor)
			{
				return 0;
			}
			else if(TextAnchor.UpperRight == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.LowerRight == anchor)
			{
				return 1;
			}
			return 0.5f;
		}

		/// <summary>
		/// The share of the vertical space below the UI: 0 lower, 0.5 middle, 1 upper.
		/// </summary>
		protected virtual float GetVerticalFactor()
		{
			if(TextAnchor.LowerLeft == anchor || TextAnchor.LowerCenter == anchor || TextAnchor.LowerRight == anchor)
			{
				return 0;
			}
			else if(TextAnchor.UpperLeft == anchor || TextAnchor.UpperCenter == anchor || TextAnchor.UpperRight == anchor)
			{
				return 1;
			}
			return 0.5f;
		}
	}
}
