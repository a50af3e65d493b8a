/*
 * Sets both noPhysic and noMagic, combining Impregnable and MirrorShell in a single skill.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 虚无
    /// 怪物的物防和魔防无限制
    /// </summary>
    public class Nihility : BaseSkill
    {
        public Nihility() : base() { }
        protected override void Do()
        {
            _target.noPhysic = true;
            _target.noMagic = true;
        }
    }
}
