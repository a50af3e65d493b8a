/*
 * Event that asks for the details of one hero to be shown.
 */
namespace Combat.Normal {
    public class HeroInfoEvent : GameEvent {
        public PreHero Hero;
        public HeroInfoEvent(PreHero hero) {
            Hero = hero;
        }
    }
}
