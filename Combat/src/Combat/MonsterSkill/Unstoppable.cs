/*
 * Increments the owner's noControlCount by one when bound; UnDo does not reverse it.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 无懈可击
    /// 怪物永久屏蔽负面效果
    /// </summary>
    public class Unstoppable : BaseSkill
    {
        public Unstoppable() : base() { }

        protected override void Do()
        {
            _target.noControlCount++;
        }
    }
}
