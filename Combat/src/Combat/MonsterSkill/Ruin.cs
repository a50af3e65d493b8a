/*
 * On each OnDamaged, scales the incoming damage to zero while CombatController's Round is 10 or
 * less; from round 11 on, damage passes unscaled.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 自定义—虚空
    /// 若回合不大于10，可以触发必杀必定无效
    /// </summary>
    public class Ruin : BaseSkill
    {
        public Ruin() : base() { }
        protected override void Do()
        {
            _target.OnDamaged += (d) =>
            {
                var round = CombatController.Instance.Round;
                if (round <= 10)
                {
                    d.SetScale(0);
                }
            };
        }
    }
}
