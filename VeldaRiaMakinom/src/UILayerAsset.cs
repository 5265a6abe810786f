/*
 * Asset type holding UILayerSetting data, named "UI Layer".
 */
namespace VeldaRia.Makinom
{
  public class UILayerAsset : MakinomGenericAsset<UILayerSetting>
  {
    public override string DataName
    { get { return "UI Layer"; } }
  }
}
