/*
 * AfterHurt kills whichever victim the owner just hurt, through SuddenDie, with no condition
 * checked.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 暴毙
    /// 攻击后对方直接死亡
    /// </summary>
    public class SuddenDie : BaseSkill
    {
        public SuddenDie() : base() { }
        protected override void Do()
        {
            _target.AfterHurt += (victim, d) =>
            {
                victim.SuddenDie();
            };
        }
    }
}
