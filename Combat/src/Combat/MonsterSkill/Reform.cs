/*
 * Sets the owner's endAtkUp flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 复苏
    /// 回合结束时，生命值恢复2%，攻击力+2
    /// </summary>
    public class Reform : BaseSkill
    {
        public Reform() : base() { }
        protected override void Do()
        {
            _target.endAtkUp = true;
        }
    }
}
