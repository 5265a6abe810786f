/*
 * Defines one UI box: its name, layer, cursor and input flags, and the UI-module-specific settings
 * used to build it. It also holds a set of "own" flags, each paired with an override object, and
 * getters that pick either the override or the shared value in Maki.UIBoxes. Loading data through
 * SetData checks whether both module-specific settings objects still match the current UI system's
 * types; if they don't, UISystemChanged rebuilds them and copies their data across. Create turns
 * the definition into a runtime IUIBox. The static helpers check whether a box is active, create a
 * box from an asset, and set how a box behaves during pause.
 */
using System;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  [Serializable]
  public class UIBoxSetting : BaseIndexDataWithType<UILayerAsset,UILayerSetting>, IUISystemChanged
  {
    // base settings
      
    [EditorHelp("Name","The name of this UI box.")]
    [EditorFoldout("Base Settings","Set the name and base settings of this UI box.","")]
    [EditorWidth]
    public string name = "";

    /// <summary>
    /// Read by TypeAsset through StoredAsset, so this selection decides which layer asset the box
    /// is grouped under.
    /// </summary>
    [EditorHelp("UI Layer","Select the UI layer of this UI box.\nYou can use layers to organize displaying your menus, HUDs and other on-screen messages.\nHigher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\nE.g. UI layer 0 will be displayed behind UI layer 1.")]
    public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

    /// <summary>
    /// Defaults to true, so new boxes take part in cursor over checks until this is switched off.
    /// </summary>
    [EditorHelp("Cursor Over","This UI box will be recognized by cursor over checks.\nThis is e.g. used by UI blocks in input keys or by mouse/touch controls to check if a click/touch happened over a UI box.\nIf disabled, cursor over will ignore this UI box.\nDepending on the UI module this might require additional setup, e.g. the 'Unity UI' module uses the 'UI Receive Cursor Events' component.")]
    [EditorSeparator]
    public bool cursorOver = true;

    [EditorHelp("Use Hold Accept","This UI box uses hold accept instead of regular accept.")]
    public bool useHoldAccept = false;

    [EditorHelp("Block Focus Cursor Over","This UI box blocks 'Focus Cursor Over' (defined in the general settings of UI boxes).\nThis UI box will not be focused automatically when the cursor is over it.")]
    public bool blockFocusCursorOver = false;

    [EditorHelp("Block Cursor Over Selection","This UI box blocks 'Cursor Over Selection' (defined in the general settings of UI boxes).\nCursor over selection for inputs is not used by this UI box.")]
    public bool blockCursorOverSelection = false;

    /// <summary>
    /// Defaults to true, so accept and cancel reset Unity inputs unless a box turns this off.
    /// </summary>
    [EditorHelp("Reset Unity Input","Accepting or canceling in this UI box will reset Unity inputs.\nDisable this setting in case you want to skip through dialogues with a 'Hold' input key.")]
    [EditorEndFoldout]
    public bool resetUnityInput = true;

    /// <summary>
    /// Created through the current UI system, so the concrete type depends on the active UI module;
    /// CheckUIData recreates it when the module changes.
    /// </summary>
    public BaseUIBoxSettings settings = Maki.UISystem.settings.Create<BaseUIBoxSettings>();

    // override settings

    [EditorHelp("Own Cursor Timeouts","This UI box overries the default cursor timeout settings.")]
    [EditorFoldout("Override Default Settings", "A UI box can override default settings defined for all UI boxes defined in the 'General Settings' of the UI boxes.", "")]
    public bool ownCursorTimeouts = false;

    /// <summary>
    /// Only read by CursorTimeout while ownCursorTimeouts is set; otherwise this 0.25 is kept but
    /// ignored in favour of the shared value.
    /// </summary>
    [EditorHelp("Cursor Timeout (s)","The time in seconds that has to pass between 2 cursor moves (e.g. input selection).")]
    [EditorIndent]
    [EditorCondition("ownCursorTimeouts",true)]
    public float cursorTimeout = 0.25f;

    [EditorHelp("Cursor Hold Timeout (s)","The time in seconds that has to pass between consecutive cursor moves when the input is received without a break (e.g. holding a key).")]
    [EditorIndent]
    [EditorEndCondition]
    public float cursorHoldTimeout = 0.25f;

    [EditorHelp("Own Key Scroll Speed","This UI box overrides the default key scroll speed.")]
    [EditorFoldout("Scroll Settings","A UI box can override the default scroll settings.","")]
    public bool ownScrollSpeed = false;

    /// <summary>
    /// Only read by ScrollSpeed while ownScrollSpeed is set; the default of 3 is otherwise unused.
    /// </summary>
    [EditorHelp("Key Scroll Speed","The amount of pixels the scrollbar is moved when using keys.")]
    [EditorIndent]
    [EditorCondition("ownScrollSpeed",true)]
    [EditorEndCondition]
    public float scrollSpeed = 3;

    [EditorHelp("Own Auto Scroll","This UI box overrides the default auto scroll settings.")]
    public bool ownAutoScrollType = false;

    /// <summary>
    /// Only read by AutoScrollType while ownAutoScrollType is set; otherwise the shared auto scroll
    /// type applies.
    /// </summary>
    [EditorHelp("Auto Scroll Type", "Select how scrolling is handled when the selected input changed:\n- Enable: Automatically scroll each time the selected input is set (including setting to the same input, e.g. when the content is updated).\n- Disable: Changing the selected input never changes the scrolling.\n- On Index Change: Only scroll to the selected input when the selected index is changed. E.g. setting to the same input during content updates will not update scrolling.")]
    [EditorEndFoldout]
    [EditorIndent]
    [EditorCondition("ownAutoScrollType",true)]
    [EditorEndCondition]
    public UIBoxAutoScrollType autoScrollType = UIBoxAutoScrollType.Enable;

    [EditorHelp("Own Controls","This UI box overrides the default controls.\nIf disabled, the default controls will be used.")]
    [EditorFoldout("Controls","A UI box can override the default controls.","")]
    public bool ownControls = false;

    [EditorHelp("Own Audio","This UI box overrides the default audio clips.\nIf disabled, the default clips will be used.")]
    [EditorFoldout("Audio Settings","A UI box can override the default audio settings.","")]
    public bool ownAudio = false;
      
    [EditorHelp("Own Ok Button","Override the default 'Ok' button content.")]
    [EditorFoldout("Ok Button Content","Optionally override the default 'Ok' button content.","")]
    public bool ownOkContent = false;

    [EditorHelp("Own Cancel Button","Override the default 'Cancel' button content.")]
    [EditorFoldout("Cancel Button Content","Optionally override the default 'Cancel' button content.","")]
    public bool ownCancelContent = false;

    [EditorHelp("Own Previous Tab Button","Override the default previous tab button content.")]
    [EditorFoldout("Previous Tab Button Content","Optionally override the default previous tab button content.","")]
    public bool ownPreviousTabContent = false;

    [EditorHelp("Own Next Tab Button","Override the default next tab button content.")]
    [EditorFoldout("Next Tab Button Content","Optionally override the default next tab button content.","")]
    public bool ownNextTabContent = false;

    [EditorHelp("Own Inactive Colors","Overrides the default inactive color settings with the settings defined here.\nIf disabled, the default inactive color settings will be used.")]
    [EditorFoldout("Inactive Colors","A UI box can override the default inactive color settings.","")]
    public bool ownInactive = false;

    [EditorHelp("Own Typewriter","Overrides the default typewriter settings with the settings defined here.\nIf disabled, the default typewriter settings will be used.")]
    [EditorFoldout("Typewriter","A UI box can override the default typewriter settings.","")]
    public bool ownTypewriter = false;

    [EditorHelp("Own Schematics","Overrides the default schematics settings with the settings defined here.\nIf disabled, the default schematics settings will be used.")]
    [EditorFoldout("Schematics","UI boxes can start schematics upon certain UI actions (e.g. opening, getting focus, selecting an input).","")]
    public bool ownSchematics = false;
		
    [EditorHelp("Own Drag Notification","Overrides the default drag notification settings defined in 'UI > UI Settings'.\nIf disabled, the default drag notification will be used.")]
    [EditorFoldout("Dragging Notification", "Optionally override the default drag notification, display a UI box while dragging, showing the dragged content information.", "")]
    public bool ownDragNotification = false;

    /// <summary>
    /// Built by the current UI module like settings, and rebuilt together with it in
    /// UISystemChanged. This keeps both objects on the same module's types.
    /// </summary>
    [EditorEndFoldout]
    public BaseOverrideUIBoxSettings overrideSettings = Maki.UISystem.settings.Create<BaseOverrideUIBoxSettings>();

    /// <summary>
    /// Parameterless constructor for serialization; leaves the name empty.
    /// </summary>
    public UIBoxSetting(){}
    /// <summary>
    /// The name is passed to the base and also stored in the local field, which EditorName reads
    /// and writes.
    /// </summary>
    public UIBoxSetting(string name):base(name)
    {
      this.name = name;
    }

    /// <summary>
    /// Type check runs after loading, so data saved under another UI module is migrated into the
    /// current module's settings types.
    /// </summary>
    public override void SetData(DataObject data)
    {
      // The base must load first, so that settings and overrideSettings hold the loaded objects
      // before their types are checked. In the reverse order, the check would look at the objects
      // from before loading.
      base.SetData(data);
      CheckUIData();
    }

    /// <summary>
    /// The module settings build the runtime box and receive this definition, so the box can read
    /// the resolved getters below. The static Create(UIBoxAsset) reaches this method through the
    /// asset's Settings.
    /// </summary>
    public IUIBox Create()
    { return settings.Create(this); }
      
    // IMakinomSettingsEditorNameHelper

    public override string EditorName
    {
      // The editor shows and renames the box through the name field, so both use the same value.
      get { return name; }
      set { name = value; }
    }

    // IUIData

    public override UILayerAsset TypeAsset
    {
      // The base type groups this data by the returned layer asset, not by any index.
      get { return layer.StoredAsset; }
    }

    // IUISystemCanged

    public virtual void CheckUIData()
    {
      // Either settings object being of a stale type triggers a rebuild of both.
      if(!Maki.UISystem.settings.CheckType<BaseUIBoxSettings>(settings) || !Maki.UISystem.settings.CheckType<BaseOverrideUIBoxSettings>(overrideSettings))
        UISystemChanged();
    }

    /// <summary>
    /// Carries the stored data over into newly created objects of the current module's types; data
    /// the new type doesn't read is dropped by its SetData.
    /// </summary>
    public virtual void UISystemChanged()
    {
      // The data is read before the object is replaced, because once the next line runs, the old
      // object and its values are gone.
      DataObject data = settings.GetData();
      settings = Maki.UISystem.settings.Create<BaseUIBoxSettings>();
      settings.SetData(data);
      // The same read, replace and restore order is used for the override settings, so both
      // objects end up on the current module's types.
      data = overrideSettings.GetData();
      overrideSettings = Maki.UISystem.settings.Create<BaseOverrideUIBoxSettings>();
      overrideSettings.SetData(data);
    }

    #region Get Settings From Overrides
    
    /// <summary>
    /// Resolves to this box's controls only when overriding, otherwise the shared UI box defaults.
    /// </summary>
    public MenuControls Controls
    {
      get
      {
        // Unlike Audio, there is no null check: when ownControls is set, the controls field is
        // returned as it is.
        if(ownControls)
          return controls;
        return Maki.UIBoxes.controls;
      }
    }

    /// <summary>
    /// Also falls back to the defaults when overriding but no clip set exists, so callers never get
    /// null from an unset override.
    /// </summary>
    public MenuAudioClips Audio
    {
      get
      {
        // Both conditions must hold. For example, ownAudio true with audio null falls through to
        // Maki.UIBoxes.audio.
        if(ownAudio && audio != null)
          return audio;
        return Maki.UIBoxes.audio;
      }
    }

    /// <summary>
    /// The four button properties return fresh content from GetContent, switching between own and
    /// default content by their flags.
    /// </summary>
    public UIButtonInputContent OkButtonContent
    {
      // GetContent is called on the chosen ContentInput each time the property is read, so callers
      // get content built at that moment.
      get
      { return ownOkContent ? okButtonContent.GetContent() : Maki.UIBoxes.okButtonContent.GetContent(); }
    }
      
    public UIButtonInputContent CancelButtonContent
    {
      get
      { return ownCancelContent ? cancelButtonContent.GetContent() : Maki.UIBoxes.cancelButtonContent.GetContent();}
    }
      
    public UIButtonInputContent PreviousTabButtonContent
    {
      get
      { return ownPreviousTabContent ? previousTabButtonContent.GetContent() : Maki.UIBoxes.previousTabButtonContent.GetContent();}
    }
      
    public UIButtonInputContent NextTabButtonContent
    {
      get
      { return ownNextTabContent ? nextTabButtonContent.GetContent() : Maki.UIBoxes.nextTabButtonContent.GetContent();}
    }

    /// <summary>
    /// Both timeouts share the single ownCursorTimeouts flag, so they are overridden together or
    /// not at all.
    /// </summary>
    public float CursorTimeout
    {
      get 
      {
        // Example: with ownCursorTimeouts false and cursorTimeout set to 0.1, this still returns
        // Maki.UIBoxes.cursorTimeout.
        if(ownCursorTimeouts)
          return cursorTimeout;
        return Maki.UIBoxes.cursorTimeout;
      }
    }

    public float CursorHoldTimeout
    {
      get 
      {
        // This uses the same flag as CursorTimeout, so a box can't override only the hold timeout.
        if(ownCursorTimeouts)
          return cursorHoldTimeout;
        return Maki.UIBoxes.cursorHoldTimeout;
      }
    }

    public float ScrollSpeed
    {
      get 
      {
        // Example: with ownScrollSpeed true, the local default of 3 is returned even if the shared
        // speed differs.
        if(ownScrollSpeed)
          return scrollSpeed;
        return Maki.UIBoxes.scrollSpeed;
      }
    }

    public UIBoxAutoScrollType AutoScrollType
    {
      get
      {
        // With ownAutoScrollType false, the shared type is used, even though the local field
        // defaults to Enable.
        if(ownAutoScrollType)
          return autoScrollType;
        return Maki.UIBoxes.autoScrollType;
      }
    }

    public InactiveColor InactiveColor
    {
      get
      {
        // When ownInactive is set, the inactive field is returned as it is.
        if(ownInactive)
          return inactive;
        return Maki.UIBoxes.inactive;
      }
    }

	  public TypewriterSettings Typewriter
	  {
		  get
		  {
			  // The same own-or-default choice applies here; when ownTypewriter is set, the
			  // typewriter field is returned as it is.
			  if(ownTypewriter)
				  return typewriter;
			  return Maki.UIBoxes.typewriter;
		  }
	  }
	
	  public UIBoxSchematics Schematics
	  {
		  get
		  {
			  // When ownSchematics is set, this box's schematics replace the shared ones entirely,
			  // with no merging between them.
			  if(ownSchematics)
				  return schematics;
			  return Maki.UIBoxes.schematics;
		  }
	  }

	  /// <summary>
	  /// Unlike the other getters this has no default fallback: null means use the general drag
	  /// notification.
	  /// </summary>
	  public DragNotificationSettings OverrideDragNotification
	  {
		  get
		  {
			  if(ownDragNotification)
				  return dragNotification;
			  // Callers must treat null as "use the general drag notification" instead of reading
			  // Maki.UIBoxes.
			  return null;
		  }
	  }

    #endregion
    
    #region Overrides
   
    /// <summary>
    /// Override objects below are auto-initialized by the editor; each is read only while its
    /// matching own-flag is set.
    /// </summary>
    [EditorSeparator]
    [EditorEndFoldout]
    [EditorCondition("ownControls",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public MenuControls controls;
   
    /// <summary>
    /// The Audio getter checks this field for null, so an unset clip set still resolves to the
    /// defaults.
    /// </summary>
    [EditorSeparator]
    [EditorEndFoldout]
    [EditorCondition("ownAudio",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public MenuAudioClips audio;
   
    /// <summary>
    /// The language export keys tag each button content separately, so exported texts for Ok,
    /// Cancel and the tab buttons stay apart.
    /// </summary>
    [EditorEndFoldout]
    [EditorCondition("ownOkContent",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    [EditorLanguageExport("OkButton")]
    public ContentInput okButtonContent;
   
    [EditorEndFoldout]
    [EditorCondition("ownCancelContent",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    [EditorLanguageExport("CancelButton")]
    public ContentInput cancelButtonContent;
   
    [EditorEndFoldout]
    [EditorCondition("ownPreviousTabContent",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    [EditorLanguageExport("PreviousTabButton")]
    public ContentInput previousTabButtonContent;
   
    [EditorEndFoldout]
    [EditorCondition("ownNextTabContent",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    [EditorLanguageExport("NextTabButton")]
    public ContentInput nextTabButtonContent;
   
    /// <summary>
    /// This is returned by InactiveColor only while ownInactive is set.
    /// </summary>
    [EditorEndFoldout]
    [EditorCondition("ownInactive",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public InactiveColor inactive;
   
    [EditorEndFoldout]
    [EditorCondition("ownTypewriter",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public TypewriterSettings typewriter;
   
    [EditorEndFoldout]
    [EditorCondition("ownSchematics",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public UIBoxSchematics schematics;
    		
    /// <summary>
    /// This is returned by OverrideDragNotification only while ownDragNotification is set;
    /// otherwise that getter returns null.
    /// </summary>
    [EditorEndFoldout]
    [EditorCondition("ownDragNotification",true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public DragNotificationSettings dragNotification;
    #endregion
    
    #region Static
    
    /// <summary>
    /// A box counts as active while opening or open; null, closing or closed boxes do not.
    /// </summary>
    public static bool IsActive(IUIBox box)
    {
      // Example: a box whose State is Closing returns false, while any other non-null state, such
      // as Opening, returns true.
      return box != null && UIBoxState.Closing != box.State && UIBoxState.Closed != box.State;
    }

    /// <summary>
    /// Returns null for a null asset instead of throwing.
    /// </summary>
    public static IUIBox Create(UIBoxAsset asset)
    {
      // asset.Settings is the UIBoxSetting held by the asset, so this reaches the instance Create
      // above.
      return asset != null ? asset.Settings.Create() : null;
    }

    /// <summary>
    /// Auto mirrors the game's current pause state at call time; it does not follow later pause
    /// changes. A null box is ignored.
    /// </summary>
    public static void UseInPauseMode(IUIBox box, InPauseMode mode)
    {
      if(box != null)
      {
        // Paused is read once here. Any mode value other than Auto, No and Yes leaves InPause
        // unchanged.
        if(InPauseMode.Auto == mode)
          box.InPause = Maki.Game.Paused;
        else if(InPauseMode.No == mode)
          box.InPause = false;
        else if(InPauseMode.Yes == mode)
          box.InPause = true;
      }
    }
    #endregion
  }
}    
