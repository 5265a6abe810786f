using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// Helper class to get an IPortrait out of an IPortraitContent.
  /// </summary>
  public static class PortraitContentHelper
  {
    /// <summary>
    /// Gets the IPortrait of a content object, if it is an IPortraitContent.
    /// </summary>
    /// <returns>The IPortrait of the IPortraitContent, or null.</returns>
    /// <param name="content">The content object.</param>
    /// <param name="portraitType">The desired portrait type.</param>
    public static IPortrait Get(object content, PortraitTypeAsset portraitType)
    {
      // Returns null for any object, including null, that does not implement IPortraitContent.
      if (content is IPortraitContent)
      {
        return ((IPortraitContent)content).GetPortrait(portraitType);
      }
      return null;
    }
  }
}
