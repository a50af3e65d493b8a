/*
 * When the owner dies, every neighbour returned by GetNeibors for ItemStatus.Army takes a Chaos
 * Damage instance built from the owner's ATK.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 炸弹
    /// 怪物死亡后附近单位受到高额契合伤害
    /// </summary>
    public class DieChaos : BaseSkill
    {
        public DieChaos() : base() { }
        protected override void Do()
        {
            _target.OnDie += () =>
            {
                var list = _target.GetNeibors(ItemStatus.Army, false);
                foreach (var e in list)
                {
                    e.Damaged(Damage.newInstance(_target.ATK, DamageType.Chaos));
                }
            };
        }
    }
}
