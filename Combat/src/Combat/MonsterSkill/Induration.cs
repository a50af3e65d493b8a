/*
 * Each OnFight gives one ArmorUp buff with no source to the owner itself, not to the victim.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 骨钉
    /// 必杀增加自身X%防御值
    /// </summary>
    public class Induration : BaseSkill
    {
        public Induration() : base() { }
        protected override void Do()
        {
            _target.OnFight += (o, d) =>
            {
                _target.AddBuff<ArmorUp>(1, null);
            };
        }

    }
}
