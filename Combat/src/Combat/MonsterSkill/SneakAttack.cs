/*
 * Clears canHitBack on the damage of every OnFight, marking that hit as not allowing a hit-back.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 偷袭
    /// 必杀后不触发反伤
    /// </summary>
    public class SneakAttack : BaseSkill
    {
        public SneakAttack() : base() { }
        protected override void Do()
        {
            _target.OnFight += (o, d) =>
            {
                d.canHitBack = false;
            };
        }
    }
}
