/*
 * Texture filtering modes, with Nearest as the default value 0.
 */
namespace Spine
{
	public enum TextureFilter {
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}
