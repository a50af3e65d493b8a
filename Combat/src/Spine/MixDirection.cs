/*
 * Mixing direction, with In as the default value 0.
 */
namespace Spine
{
	public enum MixDirection { In, Out };
}
