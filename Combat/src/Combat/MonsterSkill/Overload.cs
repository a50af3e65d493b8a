/*
 * Adds val/100 to endAddShd, so val 100 raises it by a full 1.0.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 饱和
    /// 回合结束时，额外获得相同数值的护盾
    /// </summary>
    public class Overload : BaseSkill
    {
        public Overload() : base() { }
        protected override void Do()
        {
            _target.endAddShd += val / 100f;
        }
    }
}
