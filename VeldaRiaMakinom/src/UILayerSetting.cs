/*
 * Stores one UI layer's settings and the runtime collections of boxes, tooltips, HUDs and images
 * on it. The settings object is kept matching the current UI system's type. The collections are
 * null until Init runs.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  [Serializable]
  public class UILayerSetting : BaseIndexData, IUISystemChanged
  {
    [EditorHelp("Name","The name of the UI layer.\nUI layers are used to create a separate canvas for each layer, displaying UI boxes on them.","")]
    [EditorFoldout("UI Layer Settings","UI layers are used to organize the order of UI box displays and each create their own, individual canvas.","")]
    [EditorWidth]
    public string name = "";
  
    [EditorHelp("Screen Fader","The screen fader will be displayed on this UI layer.\nIf no UI layer is set to display the screen fader it will be displayed on the default UI layer (i.e. before all others).","")]
    [EditorCallback("check:uilayersettings", EditorCallbackType.After)]
    public bool isScreenFader = false;

    [EditorHelp("Flying Text","Flying text notifications will be displayed on this UI layer.\nIf no UI layer is set to display the flying texts they will be displayed on the default UI layer (i.e. before all others).","")]
    [EditorEndFoldout]
    public bool isFlyingText = false;
    
    /// <summary>
    /// Created as the current UI system's layer settings type when the instance is constructed.
    /// </summary>
    public BaseUILayerSettings settings = Maki.UISystem.settings.Create<BaseUILayerSettings>();
  
    public UILayerSetting(){}
    /// <summary>
    /// The name goes both to the base constructor and to the local field that EditorName reads.
    /// </summary>
    public UILayerSetting(string name):base(name)
    {
      this.name = name;
    }

    public override void SetData(DataObject data)
    {
      base.SetData(data);
      // Runs after loading so data saved under another UI system is converted to the current type.
      CheckUIData();
    }

    // IMakinomSettingsEditorNameHelper

    public override string EditorName
    {
      get { return name; }
      set { name = value; }
    }

    // IUISystemCanged

    public virtual void CheckUIData()
    {
      if(!Maki.UISystem.settings.CheckType<BaseUILayerSettings>(settings))
        UISystemChanged();
    }

    /// <summary>
    /// Reads the old settings' data into a DataObject and loads it into a new instance of the
    /// current system's type.
    /// </summary>
    public virtual void UISystemChanged()
    {
      DataObject data = settings.GetData();
      settings = Maki.UISystem.settings.Create<BaseUILayerSettings>();
      settings.SetData(data);
    }

    #region UI Created

    private List<IUIBox> boxList;
    private List<IUIBox> tooltipList;
    private List<IHUD> hudList;
    /// <summary>
    /// Keyed by an int.
    /// </summary>
    private Dictionary<int,BaseImageFader> imageList;
    
    /// <summary>
    /// Replaces all four collections with empty ones, so calling it again discards their contents.
    /// </summary>
    public void Init()
    {
      boxList = new List<IUIBox>();
      tooltipList = new List<IUIBox>();
      hudList = new List<IHUD>();
      imageList = new Dictionary<int, BaseImageFader>();
    }

    public List<IUIBox> UIBoxList
    {
      get { return boxList; }
    }
      
    public List<IUIBox> TooltipList
    {
      get { return tooltipList; }
    }
    
    public List<IHUD> HUDList
    {
      get { return hudList; }
    }
    
    public Dictionary<int,BaseImageFader> ImageList
    {
      get { return imageList; }
    }
    #endregion
  }
}    
