using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// Select a UI box with its assigned screen.
  /// </summary>
  [EditorCombinedField(new string[] { "box" }, noInspectorHorizontal = true)]
  public class UIBoxLayoutSelection : BaseData, ICustomVisualization
  {
    /// <summary>
    /// The UI box asset selection.
    /// </summary>
    [EditorHelp("UI Box", "Select the UI box that will be used.")][EditorHide][EditorWidth(150, true, noHorizontal = true)]
    public AssetSelection<UIBoxAsset> box = new AssetSelection<UIBoxAsset>();

    /// <summary>
    /// Override the schematics of the UI box.
    /// </summary>
    [EditorHelp("Own UI Box Schematics", "Override the schematics of the UI box with custom schematics.")][EditorIndent]
    public bool ownSchematics = false;

    /// <summary>
    /// Override the schematics of the UI box.
    /// </summary>
    [EditorFoldout("UI Box Schematics", "UI boxes can start schematics upon certain UI actions (e.g. getting focus, selecting an input).", "")]
    [EditorEndFoldout][EditorCondition("ownSchematics", true)][EditorEndCondition][EditorAutoInit]
    public UIBoxSchematics schematics;

    /// <summary>
    /// The UI layout selection.
    /// </summary>
    [EditorIndent]
    public UILayoutSelection layout = new UILayoutSelection();

    /// <summary>
    /// Upgrades the UI box selection from old data.
    /// </summary>
    /// <param name="data">The data object holding the old setting.</param>
    /// <param name="settingName">The name of the old setting.</param>
    public virtual void Upgrade(DataObject data, string settingName)
    {
      if (data != null)
      {
        DataObject dataBox = data.GetFile(settingName);
        if (dataBox != null)
        {
          box.SetData(dataBox);
        }
      }
    }

    /// <summary>
    /// Creates the UI box.
    /// </summary>
    /// <returns>The created UI box.</returns>
    public virtual IUIBox Create()
    {
      if (box.StoredAsset != null)
      {
        IUIBox used = UIBoxSetting.Create(box.StoredAsset);
        if (used != null)
        {
          used.Layout = layout.GetScreen();
          if (ownSchematics)
          {
            used.Schematics = schematics;
          }
        }
        else
        {
          // Returns null after the warning, so callers must handle a null box.
          Debug.LogWarning("UI box creation failed.");
        }
        return used;
      }
      else
      {
        Debug.LogWarning("Trying to create a UI box without a selected UI box.");
        return null;
      }
    }

    /// <summary>
    /// Creates the UI box with a parent object.
    /// </summary>
    /// <param name="parent">Linked object that can be used as a container for UI component (e.g. inventory UI box).</param>
    /// <returns>The created UI box.</returns>
    public virtual IUIBox Create(object parent)
    {
      if (box.StoredAsset != null)
      {
        // The box is created directly from the asset's settings with a parent, not through
        // UIBoxSetting.Create.
        IUIBox used = box.StoredAsset.Settings.settings.Create(box.StoredAsset.Settings, parent);
        if (used != null)
        {
          used.Layout = layout.GetScreen();
          if (ownSchematics)
          {
            used.Schematics = schematics;
          }
        }
        else
        {
          Debug.LogWarning("UI box creation failed.");
        }
        return used;
      }
      else
      {
        Debug.LogWarning("Trying to create a UI box without a selected UI box.");
        return null;
      }
    }
  }

  /// <summary>
  /// Select a UI box.
  /// </summary>
  [EditorCombinedField(new string[] { "box" }, noInspectorHorizontal = true)]
  public class UIBoxSelection : BaseData, ICustomVisualization
  {
    /// <summary>
    /// The UI box asset selection.
    /// </summary>
    [EditorHelp("UI Box", "Select the UI box that will be used.")][EditorHide][EditorWidth(150, true, noHorizontal = true)]
    public AssetSelection<UIBoxAsset> box = new AssetSelection<UIBoxAsset>();

    /// <summary>
    /// Override the schematics of the UI box.
    /// </summary>
    [EditorHelp("Own UI Box Schematics", "Override the schematics of the UI box with custom schematics.")][EditorIndent]
    public bool ownSchematics = false;

    /// <summary>
    /// Override the schematics of the UI box.
    /// </summary>
    [EditorFoldout("UI Box Schematics", "UI boxes can start schematics upon certain UI actions (e.g. getting focus, selecting an input).", "")]
    [EditorEndFoldout][EditorCondition("ownSchematics", true)][EditorEndCondition][EditorAutoInit]
    public UIBoxSchematics schematics;

    /// <summary>
    /// Upgrades the UI box selection from old data.
    /// </summary>
    /// <param name="data">The data object holding the old setting.</param>
    /// <param name="settingName">The name of the old setting.</param>
    public virtual void Upgrade(DataObject data, string settingName)
    {
      if (data != null)
      {
        DataObject dataBox = data.GetFile(settingName);
        if (dataBox != null)
        {
          box.SetData(dataBox);
        }
      }
    }

    /// <summary>
    /// Creates the UI box.
    /// </summary>
    /// <returns>The created UI box.</returns>
    public virtual IUIBox Create()
    {
      if (box.StoredAsset != null)
      {
        IUIBox used = UIBoxSetting.Create(box.StoredAsset);
        if (used != null)
        {
          // Unlike UIBoxLayoutSelection, no layout is set here. The box keeps the layout it was
          // created with.
          if (ownSchematics)
          {
            used.Schematics = schematics;
          }
        }
        else
        {
          Debug.LogWarning("UI box creation failed.");
        }
        return used;
      }
      else
      {
        Debug.LogWarning("Trying to create a UI box without a selected UI box.");
        return null;
      }
    }

    /// <summary>
    /// Creates the UI box.
    /// </summary>
    /// <param name="parent">Linked object that can be used as a container for UI component (e.g. inventory UI box).</param>
    /// <returns>The created UI box.</returns>
    public virtual IUIBox Create(object parent)
    {
      if (box.StoredAsset != null)
      {
        IUIBox used = box.StoredAsset.Settings.settings.Create(box.StoredAsset.Settings, parent);
        if (used != null)
        {
          if (ownSchematics)
          {
            used.Schematics = schematics;
          }
        }
        else
        {
          Debug.LogWarning("UI box creation failed.");
        }
        return used;
      }
      else
      {
        Debug.LogWarning("Trying to create a UI box without a selected UI box.");
        return null;
      }
    }
  }
}
