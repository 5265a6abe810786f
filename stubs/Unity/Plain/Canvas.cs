// Part of the stand-in for the Unity engine: Canvas, CanvasGroup and CanvasRenderer; nothing is drawn, the root canvas rect follows the screen.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
	/// <summary>
	/// A canvas. A root canvas (no canvas above it) in screen space drives its RectTransform like
	/// Unity: screen sized (divided by the scale factor), centred on the screen (overlay) or placed
	/// planeDistance in front of the world camera.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		private Camera m_WorldCamera;
		private float m_PlaneDistance = 100;
		private float m_ScaleFactor = 1;

		public bool pixelPerfect;
		public int sortingOrder;

		public RenderMode renderMode
		{
			get { return m_RenderMode; }
			set { m_RenderMode = value; UpdateRootRect(); }
		}

		public Camera worldCamera
		{
			get { return m_WorldCamera; }
			set { m_WorldCamera = value; UpdateRootRect(); }
		}

		public float planeDistance
		{
			get { return m_PlaneDistance; }
			set { m_PlaneDistance = value; UpdateRootRect(); }
		}

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value > 0 ? value : 1; UpdateRootRect(); }
		}

		public bool isRootCanvas
		{
			get
			{
				Transform parent = transform.parent;
				return parent == null || parent.GetComponentInParent<Canvas>() == null;
			}
		}

		/// <summary>Places the root canvas rects and runs the pending layout rebuilds.</summary>
		public static void ForceUpdateCanvases()
		{
			foreach(Canvas canvas in Object.FindObjectsOfType<Canvas>())
			{
				if(canvas != null && canvas.isActiveAndEnabled)
				{
					canvas.UpdateRootRect();
				}
			}
			LayoutRebuilder.RebuildPending();
		}

		/// <summary>Drives the RectTransform of a root screen-space canvas from the screen size.</summary>
		internal void UpdateRootRect()
		{
			RectTransform rect = transform as RectTransform;
			if(rect == null || !isRootCanvas)
			{
				return;
			}
			Camera camera = m_RenderMode == RenderMode.ScreenSpaceCamera ? m_WorldCamera : null;
			if(m_RenderMode == RenderMode.WorldSpace)
			{
				return;
			}
			float width = camera != null ? camera.pixelWidth : Screen.width;
			float height = camera != null ? camera.pixelHeight : Screen.height;
			Vector2 size = new Vector2(width / m_ScaleFactor, height / m_ScaleFactor);

			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.zero;
			rect.pivot = new Vector2(0.5f, 0.5f);
			if(rect.sizeDelta != size)
			{
				rect.sizeDelta = size;
			}
			if(camera == null)
			{
				rect.rotation = Quaternion.identity;
				rect.position = new Vector3(width * 0.5f, height * 0.5f, 0);
				rect.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
			}
			else
			{
				// the plane at planeDistance fills the camera's view
				Transform cam = camera.transform;
				float viewHeight = camera.orthographic ? camera.orthographicSize * 2 :
					2 * m_PlaneDistance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
				float scale = height > 0 ? viewHeight / height * m_ScaleFactor : 1;
				rect.rotation = cam.rotation;
				rect.position = cam.position + cam.rotation * new Vector3(0, 0, m_PlaneDistance);
				rect.localScale = new Vector3(scale, scale, scale);
			}
		}
	}

	/// <summary>Alpha and interaction for a group of UI objects (children included).</summary>
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	/// <summary>The part that would draw a UI element: holds its colour, alpha and cull flag.</summary>
	public sealed class CanvasRenderer : Component
	{
		private Color m_Color = new Color(1, 1, 1, 1);

		public bool cull;

		public void SetColor(Color color)
		{
			m_Color = color;
		}

		public Color GetColor()
		{
			return m_Color;
		}

		public void SetAlpha(float alpha)
		{
			m_Color.a = alpha;
		}
	}
}
