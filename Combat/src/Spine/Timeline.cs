/*
 * Lists the internal timeline kinds and defines the timeline contract. Apply receives a skeleton,
 * the previous and current times, a list for collected events, an alpha, a MixPose and a
 * MixDirection.
 */
namespace Spine
{
	internal enum TimelineType
	{
		Rotate, Translate, Scale, Shear, Attachment, Color, Deform, Event, DrawOrder,
		IkConstraint,
		TransformConstraint, PathConstraintPosition, PathConstraintSpacing, PathConstraintMix,
		TwoColor
	}

	public interface Timeline
	{
		int PropertyId { get; }
		void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha, MixPose pose, MixDirection direction);
	}
}
