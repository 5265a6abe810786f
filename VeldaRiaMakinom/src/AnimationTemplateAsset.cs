namespace VeldaRia.Makinom
{
	/// <summary>
	/// Asset storing one animation template.
	/// </summary>
	public class AnimationTemplateAsset : MakinomGenericAsset<AnimationTemplate>
	{
		public override string DataName { get { return "Animation Template"; } }
	}
}
