// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The Transform of UI objects: a rectangle placed by anchors (fractions of the parent rectangle), a pivot,
	/// an anchored position and a size delta. The local position follows from these and the parent's rect.
	/// </summary>
	public sealed partial class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);

		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		private Vector2 m_AnchoredPosition = Vector2.zero;

		private Vector2 m_SizeDelta = new Vector2(100, 100);

		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform()
		{
		}

		#region Properties
		public Vector2 anchorMin
		{
			get { return this.m_AnchorMin; }
			set { this.m_AnchorMin = value; this.DimensionsChanged(); }
		}

		public Vector2 anchorMax
		{
			get { return this.m_AnchorMax; }
			set { this.m_AnchorMax = value; this.DimensionsChanged(); }
		}

		public Vector2 anchoredPosition
		{
			get { return this.m_AnchoredPosition; }
			set { this.m_AnchoredPosition = value; this.hasChanged = true; }
		}

		public Vector3 anchoredPosition3D
		{
			get { return new Vector3(this.m_AnchoredPosition.x, this.m_AnchoredPosition.y, this.m_LocalPosition.z); }
			set
			{
				this.m_AnchoredPosition = new Vector2(value.x, value.y);
				this.m_LocalPosition.z = value.z;
				this.hasChanged = true;
			}
		}

		public Vector2 sizeDelta
		{
			get { return this.m_SizeDelta; }
			set { this.m_SizeDelta = value; this.DimensionsChanged(); }
		}

		/// <summary>Changing the pivot keeps the anchored position, so the rectangle moves around the pivot.</summary>
		public Vector2 pivot
		{
			get { return this.m_Pivot; }
			set { this.m_Pivot = value; this.DimensionsChanged(); }
		}

		public Vector2 offsetMin
		{
			get { return this.m_AnchoredPosition - Vector2.Scale(this.m_SizeDelta, this.m_Pivot); }
			set
			{
				Vector2 offset = value - this.offsetMin;
				this.m_SizeDelta -= offset;
				this.m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - this.m_Pivot);
				this.DimensionsChanged();
			}
		}

		public Vector2 offsetMax
		{
			get { return this.m_AnchoredPosition + Vector2.Scale(this.m_SizeDelta, Vector2.one - this.m_Pivot); }
			set
			{
				Vector2 offset = value - this.offsetMax;
				this.m_SizeDelta += offset;
				this.m_AnchoredPosition += Vector2.Scale(offset, this.m_Pivot);
				this.DimensionsChanged();
			}
		}

		/// <summary>The rectangle in local space: the pivot is at the origin.</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = this.GetSize();
				return new Rect(-this.m_Pivot.x * size.x, -this.m_Pivot.y * size.y, size.x, size.y);
			}
		}
		#endregion

		#region Geometry
		private Rect GetParentRect()
		{
			RectTransform parentRect = this.m_Parent as RectTransform;
			return parentRect != null ? parentRect.rect : new Rect(0, 0, 0, 0);
		}

		private Vector2 GetSize()
		{
			Rect parent = this.GetParentRect();
			return Vector2.Scale(this.m_AnchorMax - this.m_AnchorMin, parent.size) + this.m_SizeDelta;
		}

		/// <summary>Where anchoredPosition (0, 0) puts the pivot, in the parent's local space.</summary>
		private Vector2 GetAnchorReference()
		{
			Rect parent = this.GetParentRect();
			Vector2 anchor = new Vector2(
				this.m_AnchorMin.x + (this.m_AnchorMax.x - this.m_AnchorMin.x) * this.m_Pivot.x,
				this.m_AnchorMin.y + (this.m_AnchorMax.y - this.m_AnchorMin.y) * this.m_Pivot.y);
			return parent.min + Vector2.Scale(anchor, parent.size);
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 reference = this.GetAnchorReference();
			return new Vector3(reference.x + this.m_AnchoredPosition.x, reference.y + this.m_AnchoredPosition.y, this.m_LocalPosition.z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			Vector2 reference = this.GetAnchorReference();
			this.m_AnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
			this.m_LocalPosition = value;
			this.hasChanged = true;
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 parentSize = this.GetParentRect().size;
			Vector2 delta = this.m_SizeDelta;
			delta[i] = size - parentSize[i] * (this.m_AnchorMax[i] - this.m_AnchorMin[i]);
			this.sizeDelta = delta;
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchorValue = end ? 1 : 0;
			Vector2 min = this.m_AnchorMin;
			Vector2 max = this.m_AnchorMax;
			min[axis] = anchorValue;
			max[axis] = anchorValue;
			this.m_AnchorMin = min;
			this.m_AnchorMax = max;
			Vector2 delta = this.m_SizeDelta;
			delta[axis] = size;
			this.m_SizeDelta = delta;
			Vector2 pos = this.m_AnchoredPosition;
			pos[axis] = end ? -inset - size * (1 - this.m_Pivot[axis]) : inset + size * this.m_Pivot[axis];
			this.m_AnchoredPosition = pos;
			this.DimensionsChanged();
		}

		/// <summary>The four corners in local space: bottom left, top left, top right, bottom right.</summary>
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if(fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Rect r = this.rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0);
		}

		/// <summary>The four corners in world space: bottom left, top left, top right, bottom right.</summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if(fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
				return;
			}
			this.GetLocalCorners(fourCornersArray);
			Matrix4x4 m = this.localToWorldMatrix;
			for(int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
			}
		}

		public void ForceUpdateRectTransforms()
		{
		}
		#endregion

		#region Changes
		internal override void OnParentChanged()
		{
			this.DimensionsChanged();
		}

		/// <summary>Sends OnRectTransformDimensionsChange to the scripts of this object and of the children whose size follows it.</summary>
		private void DimensionsChanged()
		{
			this.hasChanged = true;
			if(this.m_GameObject == null || !EngineLoop.IsLive(this.m_GameObject))
			{
				return;
			}
			EngineLoop.SendIfLive(this.m_GameObject, "OnRectTransformDimensionsChange");
			for(int i = 0; i < this.m_Children.Count; i++)
			{
				RectTransform child = this.m_Children[i] as RectTransform;
				if(child != null && child.m_AnchorMin != child.m_AnchorMax)
				{
					child.DimensionsChanged();
				}
			}
		}

		internal override void TakeOver(Transform old)
		{
			base.TakeOver(old);
			this.SetLocalPosition(old.m_LocalPosition);
		}

		internal override void CopyLocalValues(Transform source)
		{
			base.CopyLocalValues(source);
			RectTransform rect = source as RectTransform;
			if(rect != null)
			{
				this.m_AnchorMin = rect.m_AnchorMin;
				this.m_AnchorMax = rect.m_AnchorMax;
				this.m_AnchoredPosition = rect.m_AnchoredPosition;
				this.m_SizeDelta = rect.m_SizeDelta;
				this.m_Pivot = rect.m_Pivot;
			}
		}
		#endregion
	}

	/// <summary>Screen and rectangle geometry for UI: with no camera, screen points are world points (an overlay canvas).</summary>
	public static partial class RectTransformUtility
	{
		/// <summary>The ray through the screen point: from the camera, or straight into the screen without one.</summary>
		private static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
		{
			if(cam != null)
			{
				return cam.ScreenPointToRay(screenPos);
			}
			return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
		}

		/// <summary>Where the screen point meets the rectangle's plane, in world space.</summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			if(rect == null)
			{
				return false;
			}
			Ray ray = ScreenPointToRay(cam, screenPoint);
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			float distance;
			if(!plane.Raycast(ray, out distance))
			{
				return false;
			}
			worldPoint = ray.GetPoint(distance);
			return true;
		}

		/// <summary>Where the screen point meets the rectangle's plane, in the rectangle's local space.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 worldPoint;
			if(!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
			{
				return false;
			}
			localPoint = rect.InverseTransformPoint(worldPoint);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 localPoint;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out localPoint) && rect.rect.Contains(localPoint);
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			return RectangleContainsScreenPoint(rect, screenPoint, null);
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if(cam == null)
			{
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			return cam.WorldToScreenPoint(worldPoint);
		}
	}

	/// <summary>Records which RectTransform values a layout drives (an editor aid in Unity; nothing to do here).</summary>
	public partial struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
		{
		}

		public void Clear()
		{
		}
	}

	[Flags]
	public enum DrivenTransformProperties
	{
		None = 0, All = -1, AnchoredPositionX = 2, AnchoredPositionY = 4, AnchoredPositionZ = 8, Rotation = 16,
		ScaleX = 32, ScaleY = 64, ScaleZ = 128, AnchorMinX = 256, AnchorMinY = 512, AnchorMaxX = 1024, AnchorMaxY = 2048,
		SizeDeltaX = 4096, SizeDeltaY = 8192, PivotX = 16384, PivotY = 32768,
		AnchoredPosition = AnchoredPositionX | AnchoredPositionY, AnchoredPosition3D = AnchoredPosition | AnchoredPositionZ,
		Scale = ScaleX | ScaleY | ScaleZ, AnchorMin = AnchorMinX | AnchorMinY, AnchorMax = AnchorMaxX | AnchorMaxY,
		Anchors = AnchorMin | AnchorMax, SizeDelta = SizeDeltaX | SizeDeltaY, Pivot = PivotX | PivotY
	}

	/// <summary>Space for the four sides of a UI element.</summary>
	[Serializable]
	public partial class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return this.left + this.right; } }

		public int vertical { get { return this.top + this.bottom; } }

		public override string ToString()
		{
			return "RectOffset (l:" + this.left + " r:" + this.right + " t:" + this.top + " b:" + this.bottom + ")";
		}
	}
}
