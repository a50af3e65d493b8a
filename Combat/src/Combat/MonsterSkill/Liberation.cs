/*
 * Sets the owner's fightCrit flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 释放
    /// 怪物必杀时触发第二段必杀
    /// </summary>
    public class Liberation : BaseSkill
    {
        public Liberation() : base() { }
        protected override void Do()
        {
            _target.fightCrit = true;
        }
    }
}
