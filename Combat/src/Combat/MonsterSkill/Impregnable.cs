/*
 * Sets the owner's noPhysic flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 坚不可摧
    /// 怪物的物防无限制
    /// </summary>
    public class Impregnable : BaseSkill
    {
        public Impregnable() : base() { }
        protected override void Do()
        {
            _target.noPhysic = true;
        }
    }
}
