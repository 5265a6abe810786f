/*
 * Names three fader choices for a UI image: Color, Texture or Sprite.
 */
namespace VeldaRia.Makinom.Schematics
{
  public enum UnityUIImageFaderType
  {
    Color,
    Texture,
    Sprite
  }
}
