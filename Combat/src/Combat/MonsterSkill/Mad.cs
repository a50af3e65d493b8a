/*
 * Sets the owner's damagedAtkUp flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 狂怒
    /// 怪物受到伤害时攻击力上升
    /// </summary>
    public class Mad : BaseSkill
    {
        public Mad() : base() { }

        protected override void Do()
        {
            _target.damagedAtkUp = true;
        }
    }
}
