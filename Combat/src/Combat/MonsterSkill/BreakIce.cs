/*
 * Subscribes to the owner's OnFight and kills any victim whose isFreeze is set, by calling
 * SuddenDie on that victim.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 碎冰
    /// 怪物可以击破受到冰冻的单位直接死亡
    /// </summary>
    public class BreakIce : BaseSkill
    {
        public BreakIce() : base() { }
        protected override void Do()
        {
            _target.OnFight += (victim, damage) =>
            {
                if (victim.isFreeze)
                {
                    victim.SuddenDie();
                }

            };
        }
    }
}
