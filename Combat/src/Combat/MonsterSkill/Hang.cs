/*
 * Sets the owner's atkedImprison flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 吊打
    /// 怪物的必杀能额外造成禁锢
    /// </summary>
    public class Hang : BaseSkill
    {
        public Hang() : base() { }
        protected override void Do()
        {
            _target.atkedImprison = true;
        }
    }
}
