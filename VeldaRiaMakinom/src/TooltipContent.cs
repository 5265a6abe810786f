/*
 * Holds tooltip text and icons given in code and returns them through the tooltip interface. The
 * constructor and Update apply the same normalization, so name and description are never null and
 * the short name falls back to the name; Replace then rewrites all three strings.
 */
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// Custom tooltip content easy to use in code.
  /// </summary>
  public class TooltipContent : IContent
  {
    protected string name;
    protected string shortName;
    protected string description;
    protected UnityEngine.Sprite iconSprite;
    protected UnityEngine.Texture iconTexture;

    public TooltipContent(string name, string shortName, string description, UnityEngine.Sprite iconSprite, UnityEngine.Texture iconTexture)
    {
      this.name = string.IsNullOrEmpty(name) ? "" : name;
      // Reads the already normalized name, so it must follow the line above; e.g. name "Sword"
      // with shortName "" gives "Sword", and both null gives "" for each.
      this.shortName = string.IsNullOrEmpty(shortName) ? this.name : shortName;
      this.description = string.IsNullOrEmpty(description) ? "" : description;
      this.iconSprite = iconSprite;
      this.iconTexture = iconTexture;
    }

    public void Update(string name, string shortName, string description, UnityEngine.Sprite iconSprite, UnityEngine.Texture iconTexture)
    {
      this.name = string.IsNullOrEmpty(name) ? "" : name;
      // As in the constructor, the fallback uses the new name, not the previous one.
      this.shortName = string.IsNullOrEmpty(shortName) ? this.name : shortName;
      this.description = string.IsNullOrEmpty(description) ? "" : description;
      this.iconSprite = iconSprite;
      this.iconTexture = iconTexture;
    }

    /// <summary>
    /// Icons are untouched; oldText must be non-empty or string.Replace throws.
    /// </summary>
    public void Replace(string oldText, string newText)
    {
      this.name = this.name.Replace(oldText, newText);
      this.shortName = this.shortName.Replace(oldText, newText);
      this.description = this.description.Replace(oldText, newText);
    }

    //
    // Interface
    //
    public virtual int ID { get => -1; }

    public virtual string GetName()
    {
      return this.name;
    }

    public virtual string GetShortName()
    {
      return this.shortName;
    }

    public virtual string GetDescription()
    {
      return this.description;
    }

    public virtual UnityEngine.Sprite GetIconSprite()
    {
      return this.iconSprite;
    }

    public virtual UnityEngine.Texture GetIconTexture()
    {
      return this.iconTexture;
    }

    public virtual string GetIconTextCode() { return ""; }

    public virtual string GetCustomContent(string contentKey) { return ""; }
  }
}
