/*
 * Exposes an untyped renderer object for the implementer to supply.
 */
namespace Spine
{
	public interface IHasRendererObject
	{
		object RendererObject { get; }
	}
}
