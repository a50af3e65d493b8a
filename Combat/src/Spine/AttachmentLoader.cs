namespace Spine
{
  	using System;

	/// <summary>
	/// Every factory may return null to skip an attachment, so callers must handle null. Only
	/// region and mesh attachments take a path.
	/// </summary>
	public interface AttachmentLoader {
		/// <returns>May be null to not load an attachment.</returns>
		RegionAttachment NewRegionAttachment (Skin skin, String name, String path);

		/// <returns>May be null to not load an attachment.</returns>
		MeshAttachment NewMeshAttachment (Skin skin, String name, String path);

		/// <returns>May be null to not load an attachment.</returns>
		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, String name);

		/// <returns>May be null to not load an attachment.</returns>
		PathAttachment NewPathAttachment (Skin skin, String name);

		/// <returns>May be null to not load an attachment.</returns>
		PointAttachment NewPointAttachment (Skin skin, String name);

		/// <returns>May be null to not load an attachment.</returns>
		ClippingAttachment NewClippingAttachment (Skin skin, String name);
	}
}
