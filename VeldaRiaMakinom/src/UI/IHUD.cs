/*
 * HUD contract built on IUIBase. Init binds a user object and an input ID. Open, Close and
 * Tick(float) then move it through its UIBoxState. IsHidden is a separate settable flag.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public interface IHUD : IUIBase, IColorFadeable, IUIAnimation
	{
		HUDInstance Control { get; set; }
		UILayerSetting UILayer { get; }
		object User { get; set; }
		int InputID { get; set; }
		bool IsHidden { get; set; }
		UIBoxState State { get; }
		bool IsOpen { get; }

		void Init( object user, int inputID );
		void Open();
		void Open( float delay );
		bool CancelDelayedOpen();
		void CloseAfter( float time );
		void Close();
		void SetRemoveAfterClose();

		void Tick( float t );
	}
}
