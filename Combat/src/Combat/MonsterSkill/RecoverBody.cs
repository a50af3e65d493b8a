/*
 * After each AfterDamaged event, the owner gives itself one Recovery buff, regardless of the
 * damage amount.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 自愈
    /// 怪物受到伤害后获得活力，自己的生命值恢复
    /// </summary>
    public class RecoverBody : BaseSkill
    {
        public RecoverBody() : base()
        {
        }
        protected override void Do()
        {
            _target.AfterDamaged += (d) =>
            {
                _target.AddBuff<Recovery>(1, null);
            };
        }
    }
}
