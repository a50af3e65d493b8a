/*
 * On death, every Character in CombatController.Instance.Armies gets one Freeze buff, wherever it
 * stands and regardless of the owner's position.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 绝对零度
    /// 怪物死亡时，整个战场上的我方全体单位受到一次严寒效果属性异常
    /// </summary>
    public class ExtremelyColdT : BaseSkill
    {
        public ExtremelyColdT() : base() { }
        protected override void Do()
        {
            _target.OnDie += () =>
            {
                var list = CombatController.Instance.Armies;
                foreach (Character e in list)
                {
                    e.AddBuff<Freeze>(1, null);
                }
            };
        }
    }
}
