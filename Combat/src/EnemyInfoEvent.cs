/// <summary>
/// Event that shows or hides information about a monster.
/// </summary>
public class EnemyInfoEvent : GameEvent {

    public bool IsShow;
    public Combat.Monster Monster;
    public EnemyInfoEvent(bool isShow, Combat.Monster monster) {
        IsShow = isShow;
        Monster = monster;
    }

}
