/// <summary>
/// Marks the target so each attack on it makes the source call Treat on the attacker with 10 + 10%
/// of the source's POW, and gives the attacker MagicWeapon from the source. It expects the source
/// to be a Hero.
/// </summary>
public class SpiritMark : Combat.ImmediateBuff
{
    public SpiritMark()
    {
    }

    protected override void Do()
    {
        _target.isSpiritMark = true;
        _target.OnAttacked += _SpiritMark;
    }

    private void _SpiritMark(Combat.Organism attker, Damage damage)
    {
        float value = 10 + .1f * source.POW;
        (source as Combat.Hero).Treat(attker, value);
        attker.AddBuff<Combat.MagicWeapon>(1, source);
    }

    public override void UnDo()
    {
        _target.isSpiritMark = false;
        _target.OnAttacked -= _SpiritMark;
    }
}
