/*
 * Small interfaces let a component expose one capability each: a skeleton, its data asset, an
 * animation state, a renderer or a skeleton component. ISkeletonAnimation adds three bone-update
 * events, and every event uses the shared delegate, which receives the animated instance.
 */
namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
	}

	public interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}

	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}

	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}

	public interface IHasSkeletonRenderer {
		SkeletonRenderer SkeletonRenderer { get; }
	}

	public interface IHasSkeletonComponent {
		ISkeletonComponent SkeletonComponent { get; }
	}
}
