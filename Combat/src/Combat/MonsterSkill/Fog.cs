/*
 * Sets the owner's fightkBlind flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 迷雾
    /// 怪物的必杀能额外造成致盲
    /// </summary>
    public class Fog : BaseSkill
    {
        public Fog() : base() { }
        protected override void Do()
        {
            _target.fightkBlind = true;
        }
    }
}
