/*
 * Kinds of attachment, with implicit values starting at Region = 0.
 */
namespace Spine {
	public enum AttachmentType {
		Region, Boundingbox, Mesh, Linkedmesh, Path, Point, Clipping
	}
}
