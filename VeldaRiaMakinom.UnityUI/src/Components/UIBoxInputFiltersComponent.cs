/*
 * Groups input filter components for a UI box and shows or hides the box's inputs depending on
 * which filters are enabled. InitFilters builds the filter list from the assigned array plus
 * filter components found on this object and its children. It initializes each filter with its
 * list index and, when no multi filter component is set, subscribes to the box's open,
 * inputs-changed and input-added events. Filter input changes go through FilterChanged, which
 * decides which filters stay enabled, and then UpdateFilter, which rechecks every box input
 * through CheckFilters. Key-driven filter selection runs in Update only while this component has
 * control, and SelectInput moves the selection past hidden or unavailable filters.
 */
namespace VeldaRia.Makinom.Components
{
    using System.Collections.Generic;
    using VeldaRia.Makinom.UI;
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("Makinom/UI/UI Box/Input Filter/UI Box Input Filters")]
    public class UIBoxInputFiltersComponent : SerializedBehaviour<UIBoxInputFiltersComponent.Settings>, IUIInputSource
    {
	    /// <summary>
	    /// Assigned filters go into the list first, so they get the lowest indexes; child filters
	    /// not already in this array follow.
	    /// </summary>
	    public UIInputFilterComponent[] filter = new UIInputFilterComponent[] { };

	    /// <summary>
	    /// Set by UseMultiFilter; while it is non-null, UpdateFilter hands the work to it and the
	    /// box events are not subscribed here.
	    /// </summary>
	    protected UIBoxMultiInputFiltersComponent multiFilter;
	    /// <summary>
	    /// Combined filter list; a filter's position here is the index passed to InitFilter and
	    /// used by every index-based call below.
	    /// </summary>
	    protected List<UIInputFilterComponent> filterInputs = new List<UIInputFilterComponent>();
	    /// <summary>
	    /// InitFilters becomes true even when no box was found, so a box assigned later is not
	    /// picked up by another InitFilters call.
	    /// </summary>
	    protected bool isInitialized = false;
	    /// <summary>
	    /// -1 means no filter is selected.
	    /// </summary>
	    protected int selectedIndex = -1;
	    /// <summary>
	    /// Snapshot of the box inputs taken in BoxInputsChanged; UpdateFilter does nothing with its
	    /// own filters while this is null or empty.
	    /// </summary>
	    protected List<UIInputContent> boxInputs;
	    /// <summary>
	    /// Created lazily and reused for every filter check; OnDisable clears it, so a new one is
	    /// made after re-enabling.
	    /// </summary>
	    protected DataCall call;

	    // Settings

	    [System.Serializable]
	    public class Settings : BaseData
	    {
		    [EditorHelp("UI Box", "Select the UI box component the input filters are used for.")]
		    [EditorLabel("Allows filtering inputs added to a UI box.\nWhen initializing the UI box for display, this component will find all 'UI Input Filter' components attached to this game object and it's child objects.\nThe 'UI Input Filter' components define the individual input filters.")]
		    [EditorInfo(allowSceneObjects = true)]
		    public UIBoxComponent box;
		    [EditorHelp("Scroll Rect", "Optionally select the 'Scroll Rect' component in case the filters are viewed within a scrolling area.")]
		    [EditorInfo(allowSceneObjects = true)]
		    public ScrollRect scrollRect;
		    [EditorHelp("Hide Unavailable Filters", "Inputs of filters that are not available (i.e. can't be used) will not be displayed.")]
		    [EditorSeparator]
		    public bool hideUnavailableFilters = false;
		    [EditorHelp("Needed", "Either all or just one of the enabled filters needs to be valid.", "")]
		    public Needed needed = Needed.All;

		    [EditorHelp("Multi Filter Has Control", "If these input filters are part of a 'UI Box Multi Input Filters' component, the input filter controls will be handled by the multi input filters component.\nIf disabled, this component handles it's own control (e.g. in case you have separate control setups for different filters).")]
		    [EditorSeparator]
		    [EditorTitleLabel("Control Settings")]
		    public bool multiFilterHasControl = true;
		    [EditorHelp("Select First Filter", "The first filter will automatically be selected when the UI box is opened.")]
		    public bool selectFirstFilter = true;
		    [EditorHelp("Own Controls", "Override the input filter controls of the UI box/default controls.")]
		    public bool ownFilterControls = false;
		    [EditorCondition("ownFilterControls", true)]
		    [EditorEndCondition]
		    [EditorAutoInit()]
		    public UIInputFilterControlSettings controls;
	    }

	    // Functionality

	    protected virtual void Reset()
	    {
		    // Unity calls Reset when the component is added or reset in the editor, so the box
		    // defaults to the nearest UIBoxComponent in the parents.
		    settings.box = GetComponentInParent<UIBoxComponent>();
	    }

	    protected virtual void OnDisable()
	    {
		    call = null;
	    }

	    protected virtual void Awake()
	    {
		    InitFilters();
	    }

	    public virtual void InitFilters()
	    {
		    if (!isInitialized)
		    {
			    if (settings.box == null)
			    {
				    settings.box = GetComponentInParent<UIBoxComponent>();
			    }
			    if (settings.box != null)
			    {
				    filterInputs.Clear();
				    // GetComponentsInChildren also returns components on this game object; the
				    // Contains check stops a filter that is both assigned and found from being
				    // added twice.
				    filterInputs.AddRange(filter);
				    UIInputFilterComponent[] childFilter = GetComponentsInChildren<UIInputFilterComponent>();
				    for (int i = 0; i < childFilter.Length; i++)
				    {
					    if (!filterInputs.Contains(childFilter[i]))
					    {
						    filterInputs.Add(childFilter[i]);
					    }
				    }
				    if (filterInputs.Count > 0)
				    {
					    for (int i = 0; i < filterInputs.Count; i++)
					    {
						    // The index lets each filter report back through SelectInput,
						    // InputSelected and FilterChanged using its list position.
						    filterInputs[i].InitFilter(settings.box, this, i);
					    }
					    // If UseMultiFilter ran before initialization, the events are left to the
					    // multi filter component.
					    if (multiFilter == null)
					    {
						    settings.box.OpenBox += BoxOpened;
						    settings.box.InputsChanged += BoxInputsChanged;
                            settings.box.InputAdded += BoxInputAdded;
					    }
				    }
			    }
			    isInitialized = true;
		    }
	    }

	    public virtual void BoxOpened()
	    {
		    // The first filter is preselected only when this component controls selection itself;
		    // with a controlling multi filter it stays -1.
		    selectedIndex = (settings.selectFirstFilter && (multiFilter == null || !settings.multiFilterHasControl) ? 0 : -1);
		    for (int i = 0; i < filterInputs.Count; i++)
		    {
			    filterInputs[i].ResetInitialState();
		    }
	    }

	    /// <summary>
	    /// Registers this component with a multi filter. An already initialized instance drops its
	    /// box event handlers; an uninitialized one initializes with multiFilter already set, so it
	    /// never subscribes.
	    /// </summary>
	    public virtual void UseMultiFilter(UIBoxMultiInputFiltersComponent multiFilter, List<UIInputFilterComponent> multiControlInputs)
	    {
		    this.multiFilter = multiFilter;
		    if (isInitialized)
		    {
			    settings.box.OpenBox -= BoxOpened;
			    settings.box.InputsChanged -= BoxInputsChanged;
                settings.box.InputAdded -= BoxInputAdded;
            }
		    else
		    {
			    InitFilters();
		    }
		    if (settings.multiFilterHasControl)
		    {
			    // Only when the multi filter has control are these filters handed to its shared
			    // control list.
			    multiControlInputs.AddRange(filterInputs);
		    }
	    }

	    /// <summary>
	    /// The component's own controls take precedence, then the box's input filter controls, then
	    /// the global UI box defaults.
	    /// </summary>
	    public virtual UIInputFilterControlSettings Controls
	    {
		    get
		    {
			    if (settings.ownFilterControls)
			    {
				    return settings.controls;
			    }
			    if (settings.box != null)
			    {
				    return settings.box.BoxSettings.Controls.inputFilterControls;
			    }
			    return Maki.UIBoxes.controls.inputFilterControls;
		    }
	    }

	    protected virtual void Update()
	    {
		    // Check filter selection
		    if (filterInputs.Count > 0 && (multiFilter == null || !settings.multiFilterHasControl) && settings.box != null && settings.box.Control != null && settings.box.IsControlable && settings.box.IsFocused)
		    {
			    UIInputFilterControlSettings controls = Controls;
			    // Next and previous are checked before use, so one frame handles at most one of
			    // the three keys.
			    if (InputKey.GetButton(controls.nextFilterKey.StoredAsset, settings.box.Control.InputID))
			    {
				    controls.nextFilterKey.StoredAsset.Settings.Reset();
				    // SelectInput wraps or clamps the index, so stepping from -1 lands on 0 and
				    // selectedIndex is valid for the sound call that follows.
				    SelectInput(selectedIndex + 1);
				    filterInputs[selectedIndex].settings.input.Play(UIBoxAudioType.Cursor);
			    }
			    else if (InputKey.GetButton(controls.previousFilterKey.StoredAsset, settings.box.Control.InputID))
			    {
				    controls.previousFilterKey.StoredAsset.Settings.Reset();
				    SelectInput(selectedIndex - 1);
				    filterInputs[selectedIndex].settings.input.Play(UIBoxAudioType.Cursor);
			    }
			    else if (selectedIndex >= 0 && selectedIndex < filterInputs.Count && InputKey.GetButton(controls.useFilterKey.StoredAsset, settings.box.Control.InputID))
			    {
				    controls.useFilterKey.StoredAsset.Settings.Reset();
				    // Only an active, visible filter can be used; otherwise the fail sound plays
				    // instead.
				    if (filterInputs[selectedIndex].FilterContent.IsActive && !filterInputs[selectedIndex].FilterContent.IsHidden)
				    {
					    filterInputs[selectedIndex].UseFilter();
				    }
				    else
				    {
					    filterInputs[selectedIndex].settings.input.Play(UIBoxAudioType.Fail);
				    }
			    }
		    }
	    }

	    // IUIInputSource implementation

	    public virtual bool IsHideInactiveInputs()
	    {
		    return settings.hideUnavailableFilters;
	    }

	    public virtual bool IsSelectedInput(int index)
	    {
		    return selectedIndex == index;
	    }

	    public virtual int GetFilterIndex(UIInputFilterComponent filter)
	    {
		    // Returns -1 for a filter that is not in the list.
		    return filterInputs.IndexOf(filter);
	    }

	    public virtual void UnselectInput()
	    {
		    selectedIndex = -1;
	    }

	    /// <summary>
	    /// Moves the selection to index. The direction of the move picks where to search when the
	    /// target is hidden. Example with four filters and loop on: from 1 to 2 gives step 1. If 2
	    /// and 3 are both hidden, the forward scan finds nothing, so the looped scan checks 0 and
	    /// stops at the first active, visible filter.
	    /// </summary>
	    public virtual void SelectInput(int index)
	    {
		    if (filterInputs != null && filterInputs.Count > 0)
		    {
			    int prevIndex = selectedIndex;
			    // The sign of step decides the search direction; a step of 0 (reselecting the
			    // current index) skips the search and keeps the target even if it is hidden.
			    int step = index - selectedIndex;
			    selectedIndex = index;
			    UIInputFilterControlSettings controls = Controls;
			    // Wrapping adds or subtracts the count once, so -1 becomes Count-1 and Count
			    // becomes 0; larger overshoots are clamped below.
			    if (controls.loop)
			    {
				    if (selectedIndex < 0)
				    {
					    selectedIndex += filterInputs.Count;
				    }
				    else if (selectedIndex >= filterInputs.Count)
				    {
					    selectedIndex -= filterInputs.Count;
				    }
			    }
			    if (selectedIndex < 0)
			    {
				    selectedIndex = 0;
			    }
			    else if (selectedIndex >= filterInputs.Count)
			    {
				    selectedIndex = filterInputs.Count - 1;
			    }
			    // The target counts as unusable when hidden, or when inactive while unavailable
			    // filters are hidden; the scans below accept only active and visible filters.
			    if ((filterInputs[selectedIndex].FilterContent.IsHidden || (settings.hideUnavailableFilters && !filterInputs[selectedIndex].FilterContent.IsActive)))
			    {
				    if (step < 0)
				    {
					    for (int i = selectedIndex - 1; i >= 0; i--)
					    {
						    if (filterInputs[i].FilterContent.IsActive && !filterInputs[i].FilterContent.IsHidden)
						    {
							    selectedIndex = i;
							    break;
						    }
					    }
					    if (!filterInputs[selectedIndex].FilterContent.IsActive || filterInputs[selectedIndex].FilterContent.IsHidden)
					    {
						    if (controls.loop)
						    {
							    for (int i = filterInputs.Count - 1; i > selectedIndex; i--)
							    {
								    if (filterInputs[i].FilterContent.IsActive && !filterInputs[i].FilterContent.IsHidden)
								    {
									    selectedIndex = i;
									    break;
								    }
							    }
						    }
						    else
						    {
							    // Without loop, a failed scan returns to the previous index; a
							    // previous -1 is clamped to 0 just below.
							    selectedIndex = prevIndex;
						    }
					    }
				    }
				    else if (step > 0)
				    {
					    for (int i = selectedIndex + 1; i < filterInputs.Count; i++)
					    {
						    if (filterInputs[i].FilterContent.IsActive && !filterInputs[i].FilterContent.IsHidden)
						    {
							    selectedIndex = i;
							    break;
						    }
					    }
					    if (!filterInputs[selectedIndex].FilterContent.IsActive || filterInputs[selectedIndex].FilterContent.IsHidden)
					    {
						    if (controls.loop)
						    {
							    for (int i = 0; i < selectedIndex; i++)
							    {
								    if (filterInputs[i].FilterContent.IsActive && !filterInputs[i].FilterContent.IsHidden)
								    {
									    selectedIndex = i;
									    break;
								    }
							    }
						    }
						    else
						    {
							    selectedIndex = prevIndex;
						    }
					    }
				    }
				    if (selectedIndex < 0)
				    {
					    selectedIndex = 0;
				    }
				    else if (selectedIndex >= filterInputs.Count)
				    {
					    selectedIndex = filterInputs.Count - 1;
				    }
			    }
			    // The filter's input is notified even when no usable filter was found, so a hidden
			    // filter can end up selected.
			    filterInputs[selectedIndex].settings.input.Selected();
		    }
		    else
		    {
			    // With no filters there is nothing to select.
			    selectedIndex = -1;
		    }
	    }

	    public virtual void InputSelected(int index)
	    {
		    // Selection from the input itself, for example a pointer, is accepted only while the
		    // box is open, controllable and not in text entry.
		    if (settings.box != null && settings.box.IsOpen && settings.box.IsControlable && settings.box.IsTyping == false && index >= 0 && index < filterInputs.Count)
		    {
			    SelectInput(index);
			    filterInputs[index].settings.input.Play(UIBoxAudioType.Cursor);
		    }
	    }

	    public virtual void InputAccepted(int index)
	    {
		    FilterChanged(index);
		    UpdateFilter();
	    }

	    public virtual void InputValueChanged(int index)
	    {
		    FilterChanged(index);
		    UpdateFilter();
	    }

	    public virtual ScrollRect GetInputScrollRect()
	    {
		    return settings.scrollRect;
	    }

	    /// <summary>
	    /// An enabled single filter switches off all the others, while an enabled combinable filter
	    /// switches off only the single ones. A disabled filter falls back to resetting a "none"
	    /// type filter when no other filter is still enabled.
	    /// </summary>
	    public virtual void FilterChanged(int index)
	    {
		    // Disable other filters
		    if (index >= 0 && index < filterInputs.Count)
		    {
			    if (filterInputs[index].IsFilterEnabled())
			    {
				    filterInputs[index].DisableSelectedOtherFilters();
				    if (filterInputs[index].IsSingleFilter)
				    {
					    for (int i = 0; i < filterInputs.Count; i++)
					    {
						    if (i != index)
						    {
							    filterInputs[i].DisableFilter();
						    }
					    }
				    }
				    else
				    {
					    for (int i = 0; i < filterInputs.Count; i++)
					    {
						    if (i != index && filterInputs[i].IsSingleFilter)
						    {
							    filterInputs[i].DisableFilter();
						    }
					    }
				    }
			    }
			    else
			    {
				    // Check if any other filter is enabled
				    bool anyEnabled = false;
				    int noneIndex = -1;
				    for (int i = 0; i < filterInputs.Count; i++)
				    {
					    if (index != i && filterInputs[i].IsFilterEnabled())
					    {
						    anyEnabled = true;
						    break;
					    }
					    else if (filterInputs[i].settings.filterSettings.settings is NoneUIInputFilterType)
					    {
						    noneIndex = i;
					    }
				    }
				    // If not, select "none" filter
				    if (!anyEnabled && noneIndex >= 0 && noneIndex < filterInputs.Count)
				    {
					    filterInputs[noneIndex].ResetInitialState();
				    }
			    }
		    }
	    }

	    public virtual void UpdateFilter()
	    {
		    // With a multi filter, all filtering of the box inputs happens there.
		    if (multiFilter != null)
		    {
			    multiFilter.UpdateFilter();
		    }
		    else if (filterInputs.Count > 0 && boxInputs != null && boxInputs.Count > 0)
		    {
			    if (call == null)
			    {
				    call = new DataCall();
			    }
			    bool updateSelection = false;
			    for (int i = 0; i < boxInputs.Count; i++)
			    {
				    if (boxInputs[i] != null)
				    {
					    bool any = false;
					    bool val = CheckFilters(call, boxInputs[i], ref any);
					    if (any)
					    {
						    // IsHidden equal to val means the visibility flips. A hidden input
						    // that now passes is shown, a shown one that fails is hidden, and
						    // either case needs a selection check.
						    if (boxInputs[i].IsHidden == val)
						    {
							    updateSelection = true;
						    }
						    boxInputs[i].IsHidden = !val;
					    }
					    else
					    {
						    if (boxInputs[i].IsHidden)
						    {
							    updateSelection = true;
						    }
						    // When no filter is enabled, every input is shown.
						    boxInputs[i].IsHidden = false;
					    }
				    }
			    }
			    // If the box's selected input has just been hidden, the box is asked to select the
			    // input after it.
			    if (updateSelection && settings.box.SelectedIndex >= 0 && settings.box.SelectedIndex < boxInputs.Count && boxInputs[settings.box.SelectedIndex].IsHidden)
			    {
				    settings.box.SelectInput(settings.box.SelectedIndex + 1);
			    }
		    }
	    }

	    /// <summary>
	    /// With All, the first enabled filter that rejects the input returns false; with One, the
	    /// first that accepts it returns true. Disabled filters are skipped. any is only ever set
	    /// to true, so callers start it at false; when it stays false the result is ignored.
	    /// </summary>
	    public virtual bool CheckFilters(DataCall call, UIInputContent input, ref bool any)
	    {
		    for (int i = 0; i < filterInputs.Count; i++)
		    {
			    if (filterInputs[i].IsFilterEnabled())
			    {
				    any = true;
				    if (filterInputs[i].IsInputDisplayed(call, input))
				    {
					    if (Needed.One == settings.needed)
					    {
						    return true;
					    }
				    }
				    else if (settings.needed == Needed.All)
				    {
					    return false;
				    }
			    }
		    }
		    if (settings.needed == Needed.All)
		    {
			    return true;
		    }
		    return false;
	    }

	    public virtual void BoxInputsChanged()
	    {
		    if (settings.box != null && filterInputs.Count > 0)
		    {
			    if (call == null)
			    {
				    call = new DataCall();
			    }
			    // Each filter first updates itself against the fresh input list, then all inputs
			    // are refiltered.
			    boxInputs = settings.box.GetInputs();
			    for (int i = 0; i < filterInputs.Count; i++)
			    {
				    filterInputs[i].CheckDisplayed(call, boxInputs);
			    }
			    UpdateFilter();
		    }
	    }

	    /// <summary>
	    /// Lets a multi filter component run the same per-filter display check on its input list.
	    /// </summary>
	    public virtual void MultiCheckDisplayed(DataCall call, List<UIInputContent> inputs)
	    {
		    for (int i = 0; i < filterInputs.Count; i++)
		    {
			    filterInputs[i].CheckDisplayed(call, inputs);
		    }
	    }

	    /// <summary>
	    /// Only the new input is filtered; it keeps its current visibility when no filter is
	    /// enabled, and the box selection is not adjusted.
	    /// </summary>
	    public virtual void BoxInputAdded(UIInputContent input)
	    {
		    if (filterInputs.Count > 0)
		    {
			    if (call == null)
			    {
				    call = new DataCall();
			    }
			    bool any = false;
			    bool val = CheckFilters(call, input, ref any);
			    if (any)
			    {
				    input.IsHidden = !val;
			    }
		    }
	    }
    }
}
