/*
 * Holds the settings UI boxes read to turn player input into navigation. These are input keys for
 * accept, cancel, hold accept, tabs, pages and scroll jumps, and two InputAxis values for moving
 * the selection plus an optional scroll axis. They also cover looping, inactive inputs and tabs,
 * auto-selection, unfocused boxes, key-based content scrolling, and which mouse buttons accept,
 * select or drag. Apart from plain fields, the only logic is CheckClickAcceptMaxHoldTime, which
 * filters clicks by how long they were held, and InputAxis.GetAxis, which reduces one axis key or
 * a positive/negative key pair to a single float.
 */
namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The controls of UI boxes: the input keys and axes, the mouse/touch clicks that accept,
	/// select and drag inputs, and how inputs and tabs are selected.
	/// </summary>
	public class MenuControls : BaseData
	{
		// keys
		[EditorHelp("Accept Key", "The input key used to accept (e.g. the selected input).", "")]
		[EditorFoldout("Input Keys", "The input keys used by UI boxes.", "")]
		public AssetSelection<InputKeyAsset> acceptKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Cancel Key", "The input key used to cancel (e.g. close the UI box).", "")]
		public AssetSelection<InputKeyAsset> cancelKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// This key is separate from acceptKey, so a box using hold accept can read a different
		/// key; the hold time below applies to it.
		/// </summary>
		[EditorHelp("Hold Accept Key", "The input key used to accept in UI boxes using hold accept.", "")]
		public AssetSelection<InputKeyAsset> holdAcceptKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// Limited in the editor to 0 or more with no upper bound; with useHoldClickAccept set, a
		/// click in a hold-accept box must also last this long.
		/// </summary>
		[EditorHelp("Hold Accept Time (s)", "The time in seconds the hold accept key (or click) has to be held to accept.", "")]
		[EditorIndent]
		[EditorLimit(0.0f, false)]
		public float holdAcceptTime = 1;

		[EditorHelp("Next Tab Key", "The input key used to change to the next tab.", "")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> nextTabKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Previous Tab Key", "The input key used to change to the previous tab.", "")]
		public AssetSelection<InputKeyAsset> previousTabKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Next Page Key", "The input key used to change to the next page of a text.", "")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> nextPageKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Previous Page Key", "The input key used to change to the previous page of a text.", "")]
		public AssetSelection<InputKeyAsset> previousPageKey = new AssetSelection<InputKeyAsset>();

		/// <summary>
		/// These jump keys scroll straight to the top or bottom, independent of the scroll keys in
		/// the Content Scrolling group.
		/// </summary>
		[EditorHelp("Scroll Top Key", "The input key used to scroll to the top of the content.", "")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> scrollTopKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Scroll Bottom Key", "The input key used to scroll to the bottom of the content.", "")]
		[EditorEndFoldout]
		public AssetSelection<InputKeyAsset> scrollBottomKey = new AssetSelection<InputKeyAsset>();

		// input selection
		[EditorFoldout("Horizontal Input Axis", "The input used to select inputs horizontally.", "")]
		[EditorEndFoldout]
		public InputAxis horizontalInputAxis = new InputAxis();

		/// <summary>
		/// Both selection axes use InputAxis, so each can be an axis key or a positive/negative key
		/// pair; GetAxis shows how a pair combines.
		/// </summary>
		[EditorFoldout("Vertical Input Axis", "The input used to select inputs vertically.", "")]
		[EditorEndFoldout]
		public InputAxis verticalInputAxis = new InputAxis();

		[EditorHelp("Use Input Scroll", "An input scrolls through the inputs of a UI box (e.g. the mouse wheel).", "")]
		[EditorFoldout("Input Settings", "How inputs are selected.", "")]
		public bool useInputScroll = false;

		/// <summary>
		/// Only meaningful while useInputScroll is set; unlike the other InputAxis fields it has no
		/// initializer in this class.
		/// </summary>
		[EditorIndent]
		[EditorCondition("useInputScroll", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InputAxis inputScroll;

		[EditorHelp("Loop Inputs", "The input selection loops, e.g. moving down at the last input selects the first input.", "")]
		[EditorSeparator]
		public bool inputLoop = false;

		/// <summary>
		/// Inputs and tabs both use MenuControlInactiveInputHandling with NORMAL as default, so
		/// inactive entries stay visible and selectable unless changed.
		/// </summary>
		[EditorHelp("Inactive Inputs", "Select how inactive inputs are handled:\n- Normal: Inactive inputs are shown and can be selected.\n- Hide: Inactive inputs are hidden and can't be selected.", "")]
		public MenuControlInactiveInputHandling inputInactiveHandling = MenuControlInactiveInputHandling.NORMAL;

		/// <summary>
		/// This is independent of inputSelectFirst. One picks the first input when nothing is
		/// selected, and the other requires an input to be selected before a click can accept it.
		/// </summary>
		[EditorHelp("Auto Select First", "The first input is selected when no input is selected.", "")]
		public bool inputAutoSelectFirst = true;

		[EditorHelp("Select First", "An input must be selected before a click accepts it.", "")]
		public bool inputSelectFirst = false;

		/// <summary>
		/// Unfocused selection and unfocused highlight are separate flags. A box without focus can
		/// show its selected input without taking selection input, or the other way round.
		/// </summary>
		[EditorHelp("Unfocused Selection", "Inputs of UI boxes without focus can be selected.", "")]
		public bool inputUnfocusedSelection = false;

		[EditorHelp("Unfocused Highlight", "The selected input of UI boxes without focus is highlighted.", "")]
		[EditorEndFoldout]
		public bool inputUnfocusedHighlight = false;

		// tabs
		[EditorHelp("Loop Tabs", "The tab selection loops, e.g. changing to the next tab at the last tab selects the first tab.", "")]
		[EditorFoldout("Tab Settings", "How tabs are selected.", "")]
		public bool tabLoop = false;

		[EditorHelp("Inactive Tabs", "Select how inactive tabs are handled:\n- Normal: Inactive tabs are shown and can be selected.\n- Hide: Inactive tabs are hidden and can't be selected.", "")]
		public MenuControlInactiveInputHandling tabInactiveHandling = MenuControlInactiveInputHandling.NORMAL;

		[EditorHelp("Unfocused Selection", "Tabs of UI boxes without focus can be selected.", "")]
		[EditorEndFoldout]
		public bool tabUnfocusedSelection = false;

		// scrolling
		[EditorHelp("Use Scroll Axis", "Input keys scroll the content of UI boxes.", "")]
		[EditorFoldout("Content Scrolling", "Scroll the content of UI boxes with input keys.", "")]
		public bool useScrollAxis = false;

		/// <summary>
		/// The scroll keys are single input keys, not InputAxis values, so content scrolling can't
		/// use separate positive and negative keys.
		/// </summary>
		[EditorHelp("Scroll Horizontal Axis", "The input key used to scroll horizontally.", "")]
		[EditorIndent]
		[EditorCondition("useScrollAxis", true)]
		public AssetSelection<InputKeyAsset> scrollHorizontalAxis = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Scroll Vertical Axis", "The input key used to scroll vertically.", "")]
		[EditorIndent]
		public AssetSelection<InputKeyAsset> scrollVerticalAxis = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Unfocused Scrolling", "UI boxes without focus are scrolled as well.", "")]
		[EditorIndent]
		[EditorEndCondition]
		[EditorEndFoldout]
		public bool scrollAxisUnfocused = false;

		// mouse/touch
		[EditorHelp("Accept Left Click", "A left click accepts an input.", "")]
		[EditorFoldout("Mouse/Touch Controls", "The mouse buttons that accept, select and drag inputs; touch counts as left click.", "")]
		public bool acceptLeftClick = true;

		/// <summary>
		/// Accept, select and drag each have their own three button flags, so one button can select
		/// and drag while another accepts; by default only the left button does all three, and
		/// touch counts as left.
		/// </summary>
		[EditorHelp("Accept Middle Click", "A middle click accepts an input.", "")]
		public bool acceptMiddleClick = false;

		[EditorHelp("Accept Right Click", "A right click accepts an input.", "")]
		public bool acceptRightClick = false;

		/// <summary>
		/// When this is off, CheckClickAcceptMaxHoldTime ignores clickAcceptMaxHoldTime and any
		/// hold length accepts.
		/// </summary>
		[EditorHelp("Use Click Max Hold Time", "A click only accepts when the button was held no longer than the max hold time.", "")]
		public bool useClickAcceptMaxHoldTime = false;

		/// <summary>
		/// Limited in the editor to 0 or more; a hold of exactly this length still accepts, since
		/// the check uses &lt;=.
		/// </summary>
		[EditorHelp("Click Max Hold Time (s)", "The time in seconds a button can be held at most for the click to accept.", "")]
		[EditorIndent]
		[EditorCondition("useClickAcceptMaxHoldTime", true)]
		[EditorEndCondition]
		[EditorLimit(0.0f, false)]
		public float clickAcceptMaxHoldTime = 0.5f;

		/// <summary>
		/// Makes clicks follow the hold accept time in hold-accept boxes. This is separate from the
		/// max hold time, which caps how long a normal click may last.
		/// </summary>
		[EditorHelp("Use Hold Click Accept", "In UI boxes using hold accept, a click must be held for the hold accept time to accept.", "")]
		public bool useHoldClickAccept = false;

		[EditorHelp("Select Left Click", "A left click selects an input.", "")]
		[EditorSeparator]
		public bool selectLeftClick = true;

		[EditorHelp("Select Middle Click", "A middle click selects an input.", "")]
		public bool selectMiddleClick = false;

		[EditorHelp("Select Right Click", "A right click selects an input.", "")]
		public bool selectRightClick = false;

		[EditorHelp("Drag Left Click", "Dragging with the left button drags an input.", "")]
		[EditorSeparator]
		public bool dragLeftClick = true;

		[EditorHelp("Drag Middle Click", "Dragging with the middle button drags an input.", "")]
		public bool dragMiddleClick = false;

		[EditorHelp("Drag Right Click", "Dragging with the right button drags an input.", "")]
		[EditorEndFoldout]
		public bool dragRightClick = false;

		// filters
		[EditorFoldout("Input Filter Controls", "The input keys used by input filters.", "")]
		[EditorEndFoldout]
		public UIInputFilterControlSettings inputFilterControls = new UIInputFilterControlSettings();

		public MenuControls()
		{

		}

		/// <summary>
		/// True if a click held for the time accepts: always without a max hold time, else if the
		/// time is at most the max hold time.
		/// </summary>
		/// <param name="holdTime">The time in seconds the button was held.</param>
		public virtual bool CheckClickAcceptMaxHoldTime(float holdTime)
		{
			// Worked example with clickAcceptMaxHoldTime 0.5: a 0.3 s or 0.5 s hold returns true
			// and a 0.7 s hold returns false; with useClickAcceptMaxHoldTime off every hold
			// returns true without checking the time.
			return !useClickAcceptMaxHoldTime || holdTime <= clickAcceptMaxHoldTime;
		}

		/// <summary>
		/// An input axis: an axis input key, or two input keys for the positive and negative
		/// direction.
		/// </summary>
		public class InputAxis : BaseData
		{
			/// <summary>
			/// Picks the branch in GetAxis; the keys of the other branch stay stored but are
			/// ignored.
			/// </summary>
			[EditorHelp("Use Axis", "Use an axis input key.\nIf disabled, two input keys are used for the positive and negative direction.", "")]
			public bool useAxis = true;

			[EditorHelp("Axis Key", "The input key whose axis is used.", "")]
			[EditorCondition("useAxis", true)]
			public AssetSelection<InputKeyAsset> axisKey = new AssetSelection<InputKeyAsset>();

			[EditorHelp("Positive Key", "The input key for the positive direction (axis 1).", "")]
			[EditorElseCondition]
			public AssetSelection<InputKeyAsset> positiveKey = new AssetSelection<InputKeyAsset>();

			[EditorHelp("Negative Key", "The input key for the negative direction (axis -1).", "")]
			[EditorEndCondition]
			public AssetSelection<InputKeyAsset> negativeKey = new AssetSelection<InputKeyAsset>();

			public InputAxis()
			{

			}

			/// <summary>
			/// True if the axis isn't 0 for the input ID.
			/// </summary>
			/// <param name="inputID">The input ID.</param>
			public virtual bool HasInput(int inputID)
			{
				// Compares exactly with 0, so any non-zero axis value counts as input; no dead
				// zone is applied here.
				return GetAxis(inputID) != 0;
			}

			/// <summary>
			/// The axis for the input ID: the axis key's axis, or 1 for the positive key and -1 for
			/// the negative key (0 if both or none are pressed).
			/// </summary>
			/// <param name="inputID">The input ID.</param>
			public virtual float GetAxis(int inputID)
			{
				if(useAxis)
				{
					// The axis key's value is returned unchanged; positiveKey and negativeKey
					// aren't checked in this branch.
					return InputKey.GetAxis(axisKey.StoredAsset, inputID);
				}
				// Each pressed key adds its direction: positive only gives 1, negative only gives
				// -1, and both give 1 - 1 = 0, which HasInput treats as no input.
				float axis = 0;
				if(InputKey.GetButton(positiveKey.StoredAsset, inputID))
				{
					axis += 1;
				}
				if(InputKey.GetButton(negativeKey.StoredAsset, inputID))
				{
					axis -= 1;
				}
				return axis;
			}
		}
	}
}
