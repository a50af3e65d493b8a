/*
 * Ways of blending, with implicit values starting at Normal = 0.
 */
namespace Spine
{
	public enum BlendMode { Normal, Additive, Multiply, Screen };
}
