/*
 * Each time OnAttacked fires on the owner, it gains one ResistanceUp buff; the attacker and the
 * damage are ignored.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 抗性
    /// 怪物受到伤害后获得抗性
    /// </summary>
    public class ResistanceBody : BaseSkill
    {

        public ResistanceBody() : base() { }
        protected override void Do()
        {
            _target.OnAttacked += (Organism o, Damage v) =>
             {

                 _target.AddBuff<ResistanceUp>(1, null);
             };
        }
    }
}
