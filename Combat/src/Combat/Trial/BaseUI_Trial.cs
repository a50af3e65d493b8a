/*
 * Event types for trial mode: TrialHeroOn carries a hero and whether to add it to a slot or remove
 * it, and HeroInfoEvent asks for that hero's details.
 */
using View;
namespace Combat.Trial
{
    public class TrialHeroOn : GameEvent
    {
        public bool IsShow;
        public TrialHeroOn(bool isShow, PreHero hero)
        {
            this.IsShow = isShow;
            this.Hero = hero;
        }
        public PreHero Hero { get; private set; }
    }
    public class HeroInfoEvent: GameEvent
    {
        public PreHero Hero;
        public HeroInfoEvent(PreHero hero)
        {
            Hero = hero;
        }
    }
}
