/*
 * Rotation modes, with Tangent as the default value 0.
 */
namespace Spine
{
	public enum RotateMode { Tangent, Chain, ChainScale }
}
