/*
 * Sets the owner's startClear flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 新生
    /// 回合开始时无视我方护盾，附加冰冻施加在敌方全体
    /// </summary>
    public class NewBorn : BaseSkill
    {
        public NewBorn() : base() { }
        protected override void Do()
        {
            _target.startClear = true;
        }
    }
}
