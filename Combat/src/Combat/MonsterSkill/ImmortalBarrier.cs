/*
 * Whenever the owner's OnDeadly event fires, the owner gains one Immortal buff with no source
 * attached.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 永生
    /// 生命值归零时，附加不死之身效果
    /// </summary>
    public class ImmortalBarrier : BaseSkill
    {
        public ImmortalBarrier() : base() { }
        protected override void Do()
        {
            _target.OnDeadly += () =>
            {
               _target.AddBuff<Immortal>(1, null);
            };
        }
    }
}
