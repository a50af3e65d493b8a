/*
 * Increments the owner's keepShdCount by one when bound; UnDo does not reverse it.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 持久护盾
    /// 怪物的双防提升，永久持续
    /// </summary>
    public class DurableSHD : BaseSkill
    {
        public DurableSHD() : base() { }
        protected override void Do()
        {

            _target.keepShdCount++;
        }
    }
}
