/*
 * Sets fightCrit on the owner at bind time, the same as Liberation.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 释放专业版
    /// 怪物必杀时触发第二段必杀
    /// </summary>
    public class LiberationT : BaseSkill
    {
        public LiberationT() : base() { }
        protected override void Do()
        {
            _target.fightCrit = true;
        }
    }
}
