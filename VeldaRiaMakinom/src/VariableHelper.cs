/*
 * Copies Unity animator state and physics collision data into a variable handler so that other
 * code can read them by key. Each method creates a new handler when null is passed, writes its
 * values and returns the handler. A caller can therefore reuse one handler for several events.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom {
	public static class VariableHelper {
		/// <summary>
		/// Stores the layer index and the state's hashes, length, normalized time and loop flag
		/// under keys named after the AnimatorStateInfo properties.
		/// </summary>
		public static VariableHandler AddStateInfo(AnimatorStateInfo stateInfo, int layerIndex, VariableHandler handler) {
			if (handler == null)
				handler = new VariableHandler();
			handler.Set("layerIndex", layerIndex);
			handler.Set("fullPathHash", stateInfo.fullPathHash);
			handler.Set("shortNameHash", stateInfo.shortNameHash);
			handler.Set("tagHash", stateInfo.tagHash);
			handler.Set("length", stateInfo.length);
			handler.Set("normalizedTime", stateInfo.normalizedTime);
			handler.Set("loop", stateInfo.loop);
			return handler;
		}

		public static VariableHandler AddCollisionInfo(Collision collision, VariableHandler handler) {
			if (handler == null) {
				handler = new VariableHandler();
			}
			handler.Set("relativeVelocity", collision.relativeVelocity);
			List<Vector3> normalList = new List<Vector3>();
			List<Vector3> pointList = new List<Vector3>(); ;
			// Normals and points are gathered in the same order, so index i in the normal list
			// belongs with index i in the point list. With no contacts both lists are empty.
			for (int i = 0; i < collision.contacts.Length; i++) {
				ContactPoint contact = collision.contacts[i];
				normalList.Add(contact.normal);
				pointList.Add(contact.point);
			}
			handler.Lists.SetList("normal", normalList);
			handler.Lists.SetList("point", pointList);
			return handler;
		}

		/// <summary>
		/// Works like the 3D version, but 2D vectors are widened to Vector3 with z = 0, so both
		/// versions fill the same keys with the same types.
		/// </summary>
		public static VariableHandler AddCollision2DInfo(Collision2D collision, VariableHandler handler) {
			if (handler == null) {
				handler = new VariableHandler();
			}
			handler.Set("relativeVelocity", (Vector3)collision.relativeVelocity);
			List<Vector3> normalList = new List<Vector3>();
			List<Vector3> pointList = new List<Vector3>(); ;
			for (int i = 0; i < collision.contacts.Length; i++) {
				ContactPoint2D contact = collision.contacts[i];
				normalList.Add(contact.normal);
				pointList.Add(contact.point);
			}
			handler.Lists.SetList("normal", normalList);
			handler.Lists.SetList("point", pointList);
			return handler;
		}
	}
}
