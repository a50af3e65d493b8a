/*
 * Monster passive that hooks the owner's end of turn and deals magic damage equal to its POW to
 * each army-side neighbour.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 过载
    /// 回合结束时对毗邻的敌方造成魔攻的魔法伤害
    /// </summary>
    public class Overflow : BaseSkill
    {
        public Overflow() : base() { }
        protected override void Do()
        {
            _target.OnEndTurn += () =>
            {
                // Same neighbour query as DieChaos, so both skills hit the same units.
                var list = _target.GetNeibors(ItemStatus.Army, false);
                foreach (var e in list)
                {
                    // POW as magic damage, on army-side neighbours.
                    e.Damaged(Damage.newInstance(_target.POW, DamageType.Magic));
                }
            };
        }
    }
}
