/*
 * Holds two components for UI box inputs. UIInputFilterComponent pairs a child UIInputComponent
 * with UIInputFilter settings: InitFilter creates the filter content, hands it to the input and
 * shows the input, and the other methods pass that content to the filter settings to enable,
 * disable or reset the filter, or to test which inputs are displayed. IsSelectedUIInputComponent
 * subscribes to an input's SelectionChanged event and turns its own game object on or off to match
 * whether that input is selected, optionally also requiring its box to be focused.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Adds an input filter to a UI box.
	/// <br>- Requires a child <see cref="UIInputComponent"/> as the input.</br>
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input Filter/UI Input Filter")]
	public class UIInputFilterComponent : MonoBehaviour, ISerializationCallbackReceiver
	{
		/// <summary>
		/// Saved through serialize_setting by the serialization callbacks, like the other input
		/// components.
		/// </summary>
		[NonSerialized]
		public Settings settings = new Settings();

		[SerializeField, HideInInspector]
		protected ComponentDataFile serialize_setting;

		protected UIInputContent filterContent;

		public virtual UIInputContent FilterContent { get { return filterContent; } }

		public virtual bool IsSingleFilter { get { return settings.filterSettings.settings.IsSingleFilter; } }

		/// <summary>
		/// The filters that DisableSelectedOtherFilters disables; null entries and this component
		/// itself are skipped.
		/// </summary>
		public UIInputFilterComponent[] disableOtherFilters = new UIInputFilterComponent[] {};

		#region Unity

		protected virtual void Reset()
		{
			settings.input = GetComponentInChildren<UIInputComponent>();
		}
		#endregion

		#region UI Box Filter

		/// <summary>
		/// Initializes the filter with the parent <see cref="UIBoxComponent"/> and <see cref="UIBoxInputFiltersComponent"/>.
		/// </summary>
		public virtual void InitFilter(UIBoxComponent box, UIBoxInputFiltersComponent parent, int index)
		{
			// Without an input, filterContent stays null, and the other methods pass null to the
			// filter settings. The input is initialized before its content is set.
			if(settings.input != null)
			{
				filterContent = settings.filterSettings.settings.GetContent();
				settings.input.Init(box, parent, index);
				settings.input.SetContent(filterContent, null);

				// The input is shown only if it is not hidden, and only if the parent does not
				// hide inactive inputs or the input is active.
				if(!settings.input.IsHidden && (!parent.IsHideInactiveInputs() || settings.input.IsActive))
				{
					settings.input.GameObject.SetActive(true);
				}
			}
		}

		public virtual void ResetInitialState()
		{
			// Does nothing before InitFilter has created the filter content.
			if(filterContent != null) settings.filterSettings.settings.InitialState(filterContent);
		}

		public virtual bool IsFilterEnabled()
		{
			// An inactive game object counts as disabled, whatever the filter settings report.
			return gameObject.activeInHierarchy && settings.filterSettings.settings.IsEnabled(filterContent);
		}

		public virtual void DisableFilter()
		{
			settings.filterSettings.settings.DisableFilter(filterContent);
		}

		public virtual void EnableFilter()
		{
			settings.filterSettings.settings.EnableFilter(filterContent);
		}

		/// <summary>
		/// Uses the input's own Accept handling, as if the player had pressed accept on it.
		/// </summary>
		public virtual void UseFilter()
		{
			if(settings.input != null)
			{
				settings.input.Accept();
			}
		}

		public virtual void DisableSelectedOtherFilters()
		{
			if(disableOtherFilters != null)
			{
				for(int i = 0; i < disableOtherFilters.Length; i++)
				{
					if(disableOtherFilters[i] != null && disableOtherFilters[i] != this)
					{
						disableOtherFilters[i].DisableFilter();
					}
				}
			}
		}

		/// <summary>
		/// Filtering of the list is left entirely to the filter settings, using this filter's
		/// content.
		/// </summary>
		public virtual void CheckDisplayed(IDataCall call, List<UIInputContent> list)
		{
			settings.filterSettings.settings.CheckAvailable(call, list, filterContent);
		}

		public virtual bool IsInputDisplayed(IDataCall call, UIInputContent inputContent)
		{
			return settings.filterSettings.settings.IsInputDisplayed(call, inputContent, filterContent);
		}
		#endregion

		#region ISerializationCallbackReceiver

		public virtual void OnBeforeSerialize()
		{
			serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
		}

		public virtual void OnAfterDeserialize()
		{
			if(serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				serialize_setting = null;
			}
		}
		#endregion

		#region Classes
		/// <summary>
		/// Settings data for <see cref="UIInputFilterComponent"/>.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("Input", "Select an input component (e.g. 'UI Toggle Input'), it'll be used as the input for this input filter.\nThe type of the placed input must match the required type of the input filter - most filters use a bool input (e.g. 'UI Toggle Input' component).")]
			[EditorLabel("Defines a filter for inputs added to a UI box.\nThis filter's input must match the type used by the filter (usually a bool input, e.g. 'UI Toggle Input' component).")]
			[EditorInfo(allowSceneObjects = true)]
			public UIInputComponent input;

			[EditorSeparator]
			public UIInputFilter filterSettings = new UIInputFilter();
		}
		#endregion
	}

	/// <summary>
	/// Sets the game object enabled or disabled depending on if a specific <see cref="UIInputComponent"/> is currently selected in a <see cref="UIBoxComponent"/>.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/Is Selected UI Input")]
	public class IsSelectedUIInputComponent : SerializedBehaviour<IsSelectedUIInputComponent.Settings>
	{
		#region Fields
		/// <summary>
		/// Guards against subscribing to SelectionChanged twice, and against unsubscribing without
		/// a subscription.
		/// </summary>
		protected bool isRegistered = false;
		#endregion

		#region Unity

		protected virtual void Reset()
		{
			settings.input = GetComponentInParent<UIInputComponent>();
		}

		/// <summary>
		/// Without an input only this component is disabled, and the game object keeps its state.
		/// Check runs right after Register so the object matches the current selection before the
		/// first event.
		/// </summary>
		protected virtual void Start()
		{
			if(settings.input != null)
			{
				Register();
				Check();
			}
			else enabled = false;
		}

		protected virtual void OnDestroy()
		{
			Unregister();
		}
		#endregion

		#region Methods

		public virtual void Check()
		{
			if(settings.input != null)
			{
				// With isFocused set, the input must be selected and its box focused; otherwise
				// being selected is enough.
				gameObject.SetActive(settings.isFocused ? settings.input.IsFocusedAndSelected : settings.input.IsSelected);
			}
		}

		public virtual void Register()
		{
			if(!isRegistered)
			{
				if(settings.input != null)
				{
					settings.input.SelectionChanged += Check;
					isRegistered = true;
				}
			}
		}

		public virtual void Unregister()
		{
			if(isRegistered)
			{
				if(settings.input != null)
				{
					// isRegistered is cleared even if the input has become null, so a later
					// Register can subscribe again.
					settings.input.SelectionChanged -= Check;
				}
				isRegistered = false;
			}
		}
		#endregion

		#region Classes
		public class Settings : BaseData
		{
			[EditorHelp("Input", "Select the UI input component that will be checked.\nThis game object will be enabled or disabled depending on if the input is currently selected in it's UI box.")]
			[EditorInfo(allowSceneObjects = true)]
			public UIInputComponent input;

			[EditorHelp("UI Box Is Focused", "The UI box the input belongs to has to be focused.")]
			[EditorSeparator]
			public bool isFocused = true;
		}
		#endregion
	}
}
