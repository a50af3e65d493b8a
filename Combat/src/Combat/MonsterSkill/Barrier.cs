/*
 * Sets the owner's endDefUp flag when bound; UnDo does not clear it.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 重防护
    /// 回合结束时，双防+1
    /// </summary>
    public class Barrier : BaseSkill
    {
        public Barrier() : base() { }

        protected override void Do()
        {
            _target.endDefUp = true;
        }
    }
}
