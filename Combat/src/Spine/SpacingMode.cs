/*
 * Spacing modes, with Length as the default value 0.
 */
namespace Spine
{
	public enum SpacingMode { Length, Fixed, Percent }
}
