/*
 * Exposes an input binding's UI content through the tooltip interface, reading the wrapped content
 * in every getter, so name and short name both return the main content's text.
 */
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// Custom tooltip content of an input binding.
  /// </summary>
  public class InputTooltipContent : IContent
  {
    protected UIInputContent content;

    public InputTooltipContent(UIInputContent content)
    {
      this.content = content;
    }

    //
    // Interface
    //
    public virtual int ID { get => -1; }

    public virtual string GetName()
    {
      return this.content.mainContent.text;
    }

    public virtual string GetShortName()
    {
      return this.content.mainContent.text;
    }

    public virtual string GetDescription()
    {
      // A missing description gives an empty string rather than null, like the fixed empty icon
      // text code and custom content.
      return this.content.Description != null ? this.content.Description.text : "";
    }

    public virtual UnityEngine.Sprite GetIconSprite()
    {
      return this.content.mainContent.sprite;
    }

    public virtual UnityEngine.Texture GetIconTexture()
    {
      return this.content.mainContent.texture;
    }

    public virtual string GetIconTextCode() { return ""; }

    public virtual string GetCustomContent(string contentKey) { return ""; }
  }
}
