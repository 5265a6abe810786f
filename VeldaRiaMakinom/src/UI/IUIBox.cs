/*
 * Full UI box contract. It extends IUIBase with open, hide and close variants, title and content,
 * inputs and tab buttons, focus, schematics and an extension. The IUIBoxControl set through
 * Control gets the box as the origin argument of each of its methods. State, IsOpen and
 * IsClosingOrClosed expose where the box is in the Opening, Open, Closing and Closed cycle.
 */
using System.Collections.Generic;

using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public interface IUIBox : IUIBase, IColorFadeable, IUIAnimation
	{
		UIBoxSetting BoxSettings { get; }
		UILayerSetting UILayer { get; }
		IUIBoxControl Control { get; set; }
		bool IsHidden { get; set; }
		bool IsControlable { get; set; }
		bool FocusOnOpen { get; set; }
		bool InPause { get; set; }
		UIBoxState State { get; }
		bool IsOpen { get; }
		bool IsClosingOrClosed { get; }

		NotificationHandler NotificationHandler { get; set; }

		int SelectedIndex { get; set; }
		/// <summary>
		/// SelectInput and SelectTab each take a bool notify flag alongside the index.
		/// </summary>
		void SelectInput( int index, bool notify );
		void ClearSelectedIndex( bool cancelAutoSelect );

		int SelectedTab { get; set; }
		void SelectTab( int index, bool notify );

		bool BlockTypewriter { get; set; }

		void Open();
		void Open( float delay );
		bool CancelDelayedOpen();
		void OpenFromHide();
		void CloseAfter( float time );
		void Close();
		/// <summary>
		/// One Close overload takes a string, and the ClosingInfo property carries the same kind of
		/// value.
		/// </summary>
		void Close( string closingInfo );
		void CloseToHide();
		void CloseImmediately();
		string ClosingInfo { get; set; }

		void SetContent( UIContent title, UIContent content );
		void SetPortrait( UIPortrait portrait );
		void ScrollToTop();
		bool IsScrolledTop();
		void ScrollToBottom();
		bool IsScrolledBottom();

		void SetHeaderContent( UIContent content );

		//inputs
		void SetInputs<T>( List<T> content ) where T : UIInputContent;
		/// <summary>
		/// Inputs can be set from a list or a params array of UIInputContent or a subtype.
		/// </summary>
		void SetInputs<T>( params T[] content ) where T : UIInputContent;
		void ClearInputs();
		void ClearInputsFrom( int index );
		void AddInput( int index, UIInputContent content );
		UIInputContent GetInput( int index );
		List<UIInputContent> GetInputs();
		Rect GetInputBounds( int index );
		int InputCount { get; }
		IContent GetSelectedTooltip();
		bool ExternalAccept();
		void HighlightInput( int index, bool highlight, Color color );
		int GetCursorOverInputIndex();

		//tabs
		void SetTabButtons<T>( List<T> content ) where T : UIButtonInputContent;
		void SetTabButtons<T>( params T[] content ) where T : UIButtonInputContent;
		void AddTabButton( int index, UIButtonInputContent content );
		void ClearTabs();
		void ClearTabsFrom( int index );

		//tick
		void Tick( float t );

		//focus
		bool IsFocused { get; }
		bool IsFocusable { get; set; }
		void RequestFocus();
		void FocusGained();
		void FocusLost();
		void Refocus();
		void OutOfBoxClicked();

		//schematic
		UIBoxSchematics Schematics { get; set; }
		/// <summary>
		/// SchematicContext is an untyped object; GetSelectedInputSchematicContext returns one for
		/// the selected input.
		/// </summary>
		object SchematicContext { get; set; }
		object GetSelectedInputSchematicContext();

		//extension
		IUIBoxExtension Extension { get; }
		/// <summary>
		/// SetExtension takes an untyped object; Extension is read back as an IUIBoxExtension.
		/// </summary>
		void SetExtension( object extension );
	}
}
