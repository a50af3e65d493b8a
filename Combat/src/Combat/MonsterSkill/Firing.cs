/*
 * Increments fightBurning on the owner by one when bound; UnDo leaves it.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 点燃
    /// 怪物的火系必杀附加火焰效果
    /// </summary>
    public class Firing : BaseSkill
    {
        public Firing() : base() { }
        protected override void Do()
        {
            _target.fightBurning++;
        }
    }
}
