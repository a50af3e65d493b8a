/*
 * Sets the owner's noMagic flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 镜盾
    /// 怪物的魔防无限制
    /// </summary>
    public class MirrorShell : BaseSkill
    {
        public MirrorShell() : base() { }
        protected override void Do()
        {
            _target.noMagic = true;
        }
    }
}
