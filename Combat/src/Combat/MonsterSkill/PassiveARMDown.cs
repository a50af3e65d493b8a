/*
 * Every OnFight adds one ArmorDown buff to the victim; no chance roll happens in this class.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 肌肉萎缩
    /// 怪物的必杀有几率降低对方的攻防属性
    /// </summary>
    public class PassiveARMDown : BaseSkill
    {
        public PassiveARMDown() : base() { }
        protected override void Do()
        {
            _target.OnFight += (o, d) =>
            {
                o.AddBuff<ArmorDown>(1, null);
            };
        }
    }
}
