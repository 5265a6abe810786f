/*
 * Holds the UI box defaults as plain public fields with initial values, each described and grouped
 * for the editor by its attributes; there is no logic here, so the code that reads these fields
 * decides how they are applied. Foldout attributes open a group on one field and close it on a
 * later one, and condition attributes bracket the fields tied to a bool setting the same way, so
 * moving or removing a field can change that grouping.
 */
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The general settings of all UI boxes: focus and cursor handling, timeouts, scrolling, and
	/// the default controls, audio, buttons, colors, typewriter and schematics a UI box uses when
	/// it doesn't override them.
	/// </summary>
	public class UIBoxesSettings : BaseData
	{
		// focus
		[EditorHelp("Focus Cursor Over", "A UI box will be focused when the cursor is over it.", "")]
		[EditorFoldout("Focus Settings", "Define how UI boxes get focus.", "")]
		public bool focusCursorOver = false;

		/// <summary>
		/// Each mouse button has its own flag; with these defaults only a left click focuses a box,
		/// while focusing by cursor over is off.
		/// </summary>
		[EditorHelp("Focus Left Click", "A UI box will be focused when clicking on it with the left mouse button.", "")]
		public bool focusLeftClick = true;

		[EditorHelp("Focus Middle Click", "A UI box will be focused when clicking on it with the middle mouse button.", "")]
		public bool focusMiddleClick = false;

		/// <summary>
		/// Closes the focus foldout opened on focusCursorOver, so a field added to this group
		/// belongs above this one.
		/// </summary>
		[EditorHelp("Focus Right Click", "A UI box will be focused when clicking on it with the right mouse button.", "")]
		[EditorEndFoldout]
		public bool focusRightClick = false;

		// cursor over
		[EditorHelp("Cursor Over Selection", "Inputs of a UI box are selected when the cursor is over them.", "")]
		[EditorFoldout("Cursor Over Settings", "Define how inputs react to the cursor being over them.", "")]
		public bool inputCursorOverSelection = true;

		/// <summary>
		/// Opens the condition on inputCursorOverSelection; it is closed on the next field, so both
		/// indented settings depend on it.
		/// </summary>
		[EditorHelp("Unfocused Selection", "Inputs of an unfocused UI box are selected (and the UI box focused) when the cursor is over them.", "")]
		[EditorIndent]
		[EditorCondition("inputCursorOverSelection", true)]
		public bool inputCursorOverUnfocused = false;

		/// <summary>
		/// Closes both the condition and the cursor over foldout at once.
		/// </summary>
		[EditorHelp("Only Unlocked Cursor", "Cursor over selection is only used while the cursor isn't locked.", "")]
		[EditorIndent]
		[EditorEndCondition]
		[EditorEndFoldout]
		public bool inputCursorOverUnlocked = true;

		// timeouts
		[EditorHelp("Use Accept Timeout", "Accepting is blocked for a defined time after the last accept.", "")]
		[EditorFoldout("Timeout Settings", "Define the timeouts of accepting and cursor moves.", "")]
		public bool useAcceptTimeout = false;

		/// <summary>
		/// The condition on useAcceptTimeout opens and closes on this field, so only this value
		/// depends on it; with the default, at most one accept per 0.1 seconds gets through while
		/// the timeout is used.
		/// </summary>
		[EditorHelp("Accept Timeout (s)", "The time in seconds that has to pass between two accepts.", "")]
		[EditorIndent]
		[EditorLimit(0.0f, false)]
		[EditorCondition("useAcceptTimeout", true)]
		[EditorEndCondition]
		public float acceptTimeout = 0.1f;

		[EditorHelp("Cursor Timeout (s)", "The time in seconds that has to pass between 2 cursor moves (e.g. input selection).", "")]
		[EditorSeparator]
		[EditorLimit(0.0f, false)]
		public float cursorTimeout = 0.25f;

		/// <summary>
		/// Both cursor timeouts start at 0.25 seconds, so holding a key moves the cursor at the
		/// same rate as single presses; lowering this one to 0.1 makes held moves 2.5 times as fast
		/// (0.25 / 0.1).
		/// </summary>
		[EditorHelp("Cursor Hold Timeout (s)", "The time in seconds that has to pass between consecutive cursor moves when the input is received without a break (e.g. holding a key).", "")]
		[EditorLimit(0.0f, false)]
		[EditorEndFoldout]
		public float cursorHoldTimeout = 0.25f;

		// scrolling
		[EditorHelp("Key Scroll Speed", "The amount of pixels the scrollbar is moved when using keys.", "")]
		[EditorFoldout("Scroll Settings", "Define the default scroll settings.", "")]
		public float scrollSpeed = 3;

		/// <summary>
		/// With the default Enable, a content update that sets the same input again also scrolls
		/// back to it.
		/// </summary>
		[EditorHelp("Auto Scroll Type", "Select how scrolling is handled when the selected input changed:\n- Enable: Automatically scroll each time the selected input is set (including setting to the same input, e.g. when the content is updated).\n- Disable: Changing the selected input never changes the scrolling.\n- On Index Change: Only scroll to the selected input when the selected index is changed. E.g. setting to the same input during content updates will not update scrolling.", "")]
		[EditorEndFoldout]
		public UIBoxAutoScrollType autoScrollType = UIBoxAutoScrollType.Enable;

		// defaults
		[EditorFoldout("Default Controls", "The default controls of UI boxes.", "")]
		[EditorEndFoldout]
		public MenuControls controls = new MenuControls();

		[EditorFoldout("Default Audio Settings", "The default audio clips of UI boxes.", "")]
		[EditorEndFoldout]
		public MenuAudioClips audio = new MenuAudioClips();

		/// <summary>
		/// Each button content starts from the text passed to ContentInput and has its own language
		/// export key.
		/// </summary>
		[EditorFoldout("Ok Button Content", "The default 'Ok' button content.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("OkButton")]
		public ContentInput okButtonContent = new ContentInput("Ok");

		[EditorFoldout("Cancel Button Content", "The default 'Cancel' button content.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("CancelButton")]
		public ContentInput cancelButtonContent = new ContentInput("Cancel");

		[EditorFoldout("Previous Tab Button Content", "The default previous tab button content.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("PreviousTabButton")]
		public ContentInput previousTabButtonContent = new ContentInput("<");

		[EditorFoldout("Next Tab Button Content", "The default next tab button content.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("NextTabButton")]
		public ContentInput nextTabButtonContent = new ContentInput(">");

		[EditorFoldout("Inactive Colors", "The default tinting of inactive inputs.", "")]
		[EditorEndFoldout]
		public InactiveColor inactive = new InactiveColor();

		[EditorFoldout("Typewriter", "The default typewriter settings.", "")]
		[EditorEndFoldout]
		public TypewriterSettings typewriter = new TypewriterSettings();

		/// <summary>
		/// Like the other defaults, these objects are created by field initializers, so each
		/// settings instance has its own and none are shared.
		/// </summary>
		[EditorFoldout("Schematics", "UI boxes can start schematics upon certain UI actions (e.g. opening, getting focus, selecting an input).", "")]
		[EditorEndFoldout]
		public UIBoxSchematics schematics = new UIBoxSchematics();

		/// <summary>
		/// All defaults come from the field initializers, which run before this empty body.
		/// </summary>
		public UIBoxesSettings()
		{
		}
	}
}
