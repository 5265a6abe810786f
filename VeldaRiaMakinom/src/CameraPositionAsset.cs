/*
 * Declares the asset type that stores one CameraPosition and names its data "Camera Position".
 */
namespace VeldaRia.Makinom {
	public class CameraPositionAsset : MakinomGenericAsset<CameraPosition> {
		public override string DataName { get { return "Camera Position"; } }
	}
}
