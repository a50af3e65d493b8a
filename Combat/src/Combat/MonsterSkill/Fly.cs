/*
 * Sets moveAttr to MoveAttr.All, replacing the value PropertyCopy copied just before skills were
 * built.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 飞行
    /// 怪物变更移动属性为飞行
    /// </summary>
    public class Fly : BaseSkill
    {
        public Fly() : base() { }
        protected override void Do()
        {
            _target.moveAttr = MoveAttr.All;
        }
    }
}
