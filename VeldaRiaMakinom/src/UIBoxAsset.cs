/*
 * Asset type holding UIBoxSetting data, typed with UILayerAsset, named "UI Box".
 */
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  [EditorCategory("UI")]
  [EditorIcon("uibox")]
  [HelpURL("/latest/makinom2/ui/uiboxes")]
  public class UIBoxAsset : MakinomGenericAssetWithType<UIBoxSetting, UILayerAsset>
  {
    public override string DataName
    { get { return "UI Box"; } }
  }
}
