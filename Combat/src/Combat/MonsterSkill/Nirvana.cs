/*
 * On the owner's fake death, strips all buffs, refills hp and shd to their maxima, then
 * RemoveSkill drops this skill from its slot.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 涅槃
    /// 怪物无法死亡或撤退，直到战斗胜败分出，会满血满护盾（不刷新抗性）
    /// </summary>
    public class Nirvana : BaseSkill
    {
        public Nirvana() : base() { }
        protected override void Do()
        {
            _target.OnFakeDie += () =>
            {
                _target.RemoveAllBuffs();
                _target.hp = _target.maxHp;
                _target.shd = _target.maxShd;
                _target.RemoveSkill(this);
            };
        }
    }
}
