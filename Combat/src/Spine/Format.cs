/*
 * Pixel formats for textures, with Alpha as the default value 0.
 */
namespace Spine
{
	public enum Format {
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}
