namespace Spine
{
	/// <summary>
	/// Controls how properties are applied from an animation.
	/// </summary>
	public enum MixPose {
		/// <summary>
		/// Setup is 0 and is the default for an unset MixPose.
		/// </summary>
		Setup,
		Current,
		CurrentLayered
	}
}
