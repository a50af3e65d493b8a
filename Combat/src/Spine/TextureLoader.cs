/*
 * Loads a texture for an AtlasPage from a path and unloads it as an untyped object.
 */
namespace Spine
{
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
