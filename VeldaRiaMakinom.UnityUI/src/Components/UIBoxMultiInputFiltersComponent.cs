/*
 * Combines every input filters component (group) under a UI box into one filter: InitFilters
 * collects the groups, hands each this component and a shared selection list, and subscribes to
 * the box's open, inputs-changed and input-added events in their place. When box inputs change,
 * each group only refreshes its filters' availability, and the hiding of inputs is decided here by
 * combining the groups' results through Needed. Key navigation walks the combined list of filters
 * from groups that pass control, and each move is mirrored into the groups. The DataCall cached
 * here is shared by all filter checks and is dropped on disable.
 */
namespace VeldaRia.Makinom.Components
{
    using System.Collections.Generic;
    using VeldaRia.Makinom.UI;
    using UnityEngine;

    [AddComponentMenu("Makinom/UI/UI Box/Input Filter/UI Box Multi Input Filters")]
    public class UIBoxMultiInputFiltersComponent : SerializedBehaviour<UIBoxMultiInputFiltersComponent.Settings>
    {
	    /// <summary>
	    /// Replaced in InitFilters by every input filters component under the box.
	    /// </summary>
	    public UIBoxInputFiltersComponent[] filter = new UIBoxInputFiltersComponent[] { };

	    /// <summary>
	    /// Combined selection list, filled by groups with multiFilterHasControl set, in the order
	    /// of filter; a group without control adds nothing here.
	    /// </summary>
	    protected List<UIInputFilterComponent> filterInputs = new List<UIInputFilterComponent>();
	    /// <summary>
	    /// Index into filterInputs, or -1 for no selection.
	    /// </summary>
	    protected int selectedIndex = -1;
	    /// <summary>
	    /// Inputs fetched in BoxInputsChanged; null until the first change, so UpdateFilter does
	    /// nothing before it.
	    /// </summary>
	    protected List<UIInputContent> boxInputs;
	    /// <summary>
	    /// Created lazily by the event handlers and passed to every group check.
	    /// </summary>
	    protected DataCall call;

	    // Settings

	    [System.Serializable]
	    public class Settings : BaseData
	    {
		    [EditorHelp("UI Box", "Select the UI box component the input filters are used for.")]
		    [EditorLabel("Combines the filters of multiple 'UI Box Input Filter' components to allow more complex filter setups.")]
		    [EditorInfo(allowSceneObjects = true)]
		    public UIBoxComponent box;
		    [EditorHelp("Needed", "Either all or just one of the added 'UI Box Input Filter' component's filters needs to be valid.", "")]
		    [EditorSeparator]
		    public Needed needed = Needed.All;
		    [EditorHelp("Select First Filter", "The first filter will automatically be selected when the UI box is opened.")]
		    [EditorSeparator]
		    [EditorTitleLabel("Control Settings")]
		    [EditorLabel("Handles control over all added 'UI Box Input Filters' components, unless a component has 'Multi Filter Has Control' disabled.")]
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
		    // Editor reset fills the box from the parent chain.
		    settings.box = GetComponentInParent<UIBoxComponent>();
	    }

	    protected virtual void OnDisable()
	    {
		    // The next event creates a fresh call.
		    call = null;
	    }

	    protected virtual void Awake()
	    {
		    InitFilters();
	    }

	    /// <summary>
	    /// Has no initialized guard: each call clears and refills filterInputs and adds the box
	    /// handlers again.
	    /// </summary>
	    public virtual void InitFilters()
	    {
		    if (settings.box == null)
		    {
			    settings.box = GetComponentInParent<UIBoxComponent>();
		    }
		    if (settings.box != null)
		    {
			    filterInputs.Clear();
			    // Searched from the box, not this object, so groups anywhere under the box are
			    // found; Unity's default leaves out inactive objects.
			    filter = settings.box.GetComponentsInChildren<UIBoxInputFiltersComponent>();
			    if (filter != null)
			    {
				    for (int i = 0; i < filter.Length; i++)
				    {
					    // Each group appends its filters to filterInputs when it passes control,
					    // so selection here indexes the combined list.
					    filter[i].UseMultiFilter(this, filterInputs);
				    }
				    // Subscribed even when no group was found; events are then handled with an
				    // empty list.
				    settings.box.OpenBox += BoxOpened;
				    settings.box.InputsChanged += BoxInputsChanged;
                    settings.box.InputAdded += BoxInputAdded;
                }
		    }
	    }

	    /// <summary>
	    /// Runs on the box's OpenBox event in place of the groups' own handlers.
	    /// </summary>
	    public virtual void BoxOpened()
	    {
		    // Only an index; the first filter isn't checked for being selectable until the next
		    // step.
		    selectedIndex = (settings.selectFirstFilter ? 0 : -1);
		    if (filter != null)
		    {
			    for (int i = 0; i < filter.Length; i++)
			    {
				    // Groups reset their filters' initial state; their own selection stays unset
				    // while this component has control.
				    filter[i].BoxOpened();
			    }
		    }
	    }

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

	    /// <summary>
	    /// Groups with multiFilterHasControl off are absent from filterInputs and run their own
	    /// Update with their own keys.
	    /// </summary>
	    protected virtual void Update()
	    {
		    // Check filter selection
		    if (filterInputs.Count > 0 && settings.box != null && settings.box.Control != null && settings.box.IsControlable && settings.box.IsFocused)
		    {
			    UIInputFilterControlSettings controls = Controls;
			    if (InputKey.GetButton(controls.nextFilterKey.StoredAsset, settings.box.Control.InputID))
			    {
				    controls.nextFilterKey.StoredAsset.Settings.Reset();
				    // SelectInput keeps selectedIndex inside the list while filters exist, so the
				    // index below is valid even when starting from -1.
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
				    // The key state is reset so one press moves or uses only once.
				    controls.useFilterKey.StoredAsset.Settings.Reset();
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

	    /// <summary>
	    /// Example with 5 filters, loop on, filter 0 inactive and the selection on 4: next gives 5,
	    /// wrapped to 0; 0 is not selectable and step is +1, so the forward search finds 1.
	    /// </summary>
	    public virtual void SelectInput(int index)
	    {
		    if (filterInputs != null && filterInputs.Count > 0)
		    {
			    // Kept for the no-loop case, where a failed search returns to it.
			    int prevIndex = selectedIndex;
			    // Positive searches forward, negative backward; a step of 0 does no search.
			    int step = index - selectedIndex;
			    selectedIndex = index;
			    UIInputFilterControlSettings controls = Controls;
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
			    // Unlike a single group, inactive filters are always skipped here, not only when
			    // hidden.
			    if (filterInputs[selectedIndex].FilterContent.IsHidden || !filterInputs[selectedIndex].FilterContent.IsActive)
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
							    // prevIndex may be -1; the clamp below turns it into 0.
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
			    // If no filter is selectable at all, the clamped index is still selected.
			    filterInputs[selectedIndex].settings.input.Selected();
			    // Mirrors the selection into every group: the group owning the filter selects it
			    // by its local index, all others drop their selection.
			    for (int i = 0; i < filter.Length; i++)
			    {
				    if (filter[i] != null)
				    {
					    // -1 when this group does not hold the selected filter.
					    int filterIndex = filter[i].GetFilterIndex(filterInputs[selectedIndex]);
					    if (filterIndex >= 0)
					    {
						    filter[i].SelectInput(filterIndex);
					    }
					    else
					    {
						    filter[i].UnselectInput();
					    }
				    }
			    }
		    }
		    else
		    {
			    // No filters to select, so every group's selection is cleared too.
			    selectedIndex = -1;
			    for (int i = 0; i < filter.Length; i++)
			    {
				    if (filter[i] != null)
				    {
					    filter[i].UnselectInput();
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Unlike CheckFilters, needs at least one group and fetched inputs. Example: an input with
	    /// IsHidden true that now passes has IsHidden equal to val, so it is shown and the box
	    /// selection is rechecked.
	    /// </summary>
	    public virtual void UpdateFilter()
	    {
		    if (filter != null && filter.Length > 0 && boxInputs != null && boxInputs.Count > 0)
		    {
			    if (call == null)
			    {
				    call = new DataCall();
			    }
			    // Set when any input's hidden state flips.
			    bool updateSelection = false;
			    for (int i = 0; i < boxInputs.Count; i++)
			    {
				    if (boxInputs[i] != null)
				    {
					    bool any = false;
					    bool val = CheckFilters(boxInputs[i], ref any);
					    if (any)
					    {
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
						    // No group has an enabled filter, so every input is shown.
						    boxInputs[i].IsHidden = false;
					    }
				    }
			    }
			    // Moves the box selection one step on from a selected input that is now hidden;
			    // where it lands is left to the box.
			    if (updateSelection && settings.box.SelectedIndex >= 0 && settings.box.SelectedIndex < boxInputs.Count && boxInputs[settings.box.SelectedIndex].IsHidden)
			    {
				    settings.box.SelectInput(settings.box.SelectedIndex + 1);
			    }
		    }
	    }

	    /// <summary>
	    /// Combines the groups' results the same way each group combines its filters; groups with
	    /// no filter enabled are ignored. Example: Needed All with group A passing and group B
	    /// having no enabled filter gives true. Uses the cached call, so it is created before this
	    /// runs.
	    /// </summary>
	    protected virtual bool CheckFilters(UIInputContent input, ref bool any)
	    {
		    // Example with Needed One: group A has enabled filters and fails, group B passes, so
		    // the result is true at B. With no enabled filter in any group, All returns true and
		    // One false, but any stays false, so callers ignore the result.
		    for (int i = 0; i < filter.Length; i++)
		    {
			    bool a = false;
			    // A fresh flag per group, so a group without enabled filters is skipped instead of
			    // counting as a pass or fail.
			    bool val = filter[i].CheckFilters(call, input, ref a);
			    if (a)
			    {
				    any = true;
				    if (val)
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
		    // All reaches here only when no enabled group failed.
		    if (settings.needed == Needed.All)
		    {
			    return true;
		    }
		    return false;
	    }

	    /// <summary>
	    /// Unlike a group, runs even with an empty filterInputs, so groups without control still
	    /// refresh and filter.
	    /// </summary>
	    public virtual void BoxInputsChanged()
	    {
		    if (settings.box != null && filter != null)
		    {
			    if (call == null)
			    {
				    call = new DataCall();
			    }
			    // Stored for later UpdateFilter calls triggered from the groups.
			    boxInputs = settings.box.GetInputs();
			    for (int i = 0; i < filter.Length; i++)
			    {
				    // Only availability is checked in the groups; filtering happens once here
				    // across all groups.
				    filter[i].MultiCheckDisplayed(call, boxInputs);
			    }
			    // Runs after every group has refreshed availability, so filtering sees current
			    // state.
			    UpdateFilter();
		    }
	    }

	    /// <summary>
	    /// Checks only the new input and leaves the box selection alone.
	    /// </summary>
	    public virtual void BoxInputAdded(UIInputContent input)
	    {
		    if (filter != null)
		    {
			    if (call == null)
			    {
				    call = new DataCall();
			    }
			    bool any = false;
			    bool val = CheckFilters(input, ref any);
			    if (any)
			    {
				    // Left unchanged when no group has an enabled filter.
				    input.IsHidden = !val;
			    }
		    }
	    }
    }
}
