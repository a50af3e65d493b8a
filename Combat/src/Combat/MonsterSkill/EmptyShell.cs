/*
 * Sets the owner's noChaos flag when bound; UnDo does not clear it.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 空壳
    /// 怪物不会受到骨牌扣盾勾取伤害
    /// </summary>
    public class EmptyShell : BaseSkill
    {
        public EmptyShell() : base() { }
        protected override void Do()
        {
            _target.noChaos = true;
        }
    }
}
