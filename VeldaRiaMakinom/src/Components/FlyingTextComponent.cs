using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Added to the game object created for a flying text; its position is the flying text's world
	/// position. When the game object is destroyed (e.g. with its parent), the flying text closes.
	/// </summary>
	[AddComponentMenu("")]
	public class FlyingTextComponent : MonoBehaviour
	{
		protected VeldaRia.Makinom.FlyingText flyingText;

		/// <summary>
		/// The flying text of the game object; null once the flying text let go of it.
		/// </summary>
		public virtual VeldaRia.Makinom.FlyingText FlyingText
		{
			get { return flyingText; }
			set { flyingText = value; }
		}

		protected virtual void OnDestroy()
		{
			if(flyingText != null)
			{
				VeldaRia.Makinom.FlyingText text = flyingText;
				flyingText = null;
				text.Close();
			}
		}
	}
}
