/*
 * Position modes, with Fixed as the default value 0.
 */
namespace Spine
{
	public enum PositionMode { Fixed, Percent }
}
