// Stand-in for spine-unity's skin tools: skins hold no attachments here, so a clone is a skin of the same name and Append has nothing to copy.
namespace Spine.Unity.Modules.AttachmentTools
{
    public static class SkinUtilities
    {
        public static Skin GetClone(Skin original)
        {
            return new Skin(original.name);
        }

        public static void Append(Skin destination, Skin source)
        {
        }
    }
}
