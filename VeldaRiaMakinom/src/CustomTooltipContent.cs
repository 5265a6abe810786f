/*
 * Extends the code-built tooltip content with a read-only key string; all other values go to the
 * base constructor, which normalizes empty text.
 */
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom
{
  public class CustomTooltipContent : TooltipContent
  {
    protected string key  = "";

    public CustomTooltipContent(string key, string name, string shortName, string description, UnityEngine.Sprite iconSprite, UnityEngine.Texture iconTexture) : base(name, shortName, description, iconSprite, iconTexture)
    {
      this.key = key;
    }

    public virtual string Key { get => this.key; }
  }
}
