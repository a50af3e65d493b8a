/*
 * Texture wrap modes, with MirroredRepeat as the default value 0.
 */
namespace Spine
{
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
