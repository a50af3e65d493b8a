/*
 * Event asking for a hero to be put on (true) or taken off (false).
 */
namespace Combat.Normal {
    public class NormalHeroOn : GameEvent {
        public bool IsShow;
        public NormalHeroOn(bool isShow, PreHero hero) {
            IsShow = isShow;
            Hero = hero;
        }
        public PreHero Hero { get; private set; }
    }
}
