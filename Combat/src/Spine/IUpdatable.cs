/*
 * Contract for anything that advances through a parameterless Update.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
