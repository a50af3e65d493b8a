// Stand-in declarations for Spine runtime types that the project's Spine interfaces name but nothing uses (nothing is drawn).
namespace Spine
{
    public class ExposedList<T>
    {
    }

    public class AtlasPage
    {
    }

    public class RegionAttachment
    {
    }

    public class MeshAttachment
    {
    }

    public class BoundingBoxAttachment
    {
    }

    public class PathAttachment
    {
    }

    public class PointAttachment
    {
    }

    public class ClippingAttachment
    {
    }
}

namespace Spine.Unity
{
    public class MeshGenerator
    {
    }
}
