// Part of the stand-in for the Unity engine: the frame-loop steps of the plain parts (canvas update, reset of their static state).
using System;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class EngineLoop
	{
		/// <summary>
		/// The canvas update Unity runs after LateUpdate: root canvas rects follow the screen and the
		/// marked layouts are rebuilt. Called by the frame loop after LateUpdate.
		/// </summary>
		internal static void UpdateCanvases()
		{
			Canvas.ForceUpdateCanvases();
		}

		/// <summary>Clears the static state of the plain parts (physics settings and tables, pending layouts, audio pause). Called by Reset.</summary>
		internal static void ResetPlain()
		{
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Physics.queriesHitTriggers = true;
			Physics.ignoredLayers.Clear();
			Physics.ignoredColliders.Clear();
			Physics2D.gravity = new Vector2(0, -9.81f);
			Physics2D.queriesHitTriggers = true;
			Physics2D.queriesStartInColliders = true;
			Physics2D.ignoredLayers.Clear();
			Physics2D.ignoredColliders.Clear();
			LayoutRebuilder.ClearPending();
			AudioListener.pause = false;
		}
	}
}
