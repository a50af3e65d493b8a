/// <summary>
/// Event that shows or hides a hero's attribute panel.
/// </summary>
public class HeroAttrEvent : GameEvent {
    public bool IsShow;
    public View.VHero Hero;

    public HeroAttrEvent(bool isShow, View.VHero hero) {
        IsShow = isShow;
        Hero = hero;
    }
}
