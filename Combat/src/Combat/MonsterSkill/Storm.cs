/*
 * On death, every target that GetRangeTargets finds around the owner for its HostileStatus gets
 * one Vertigo buff with no source.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 风暴
    /// 怪物死亡时，对毗邻单位附加2级震荡
    /// </summary>
    public class Storm : BaseSkill
    {
        public Storm() : base() { }

        protected override void Do()
        {
            _target.OnDie += () =>
            {
                var rangeTargets = MapController.Instance.GetRangeTargets(_target.Position, _target.HostileStatus);
                foreach (var unit in rangeTargets)
                {
                    unit.AddBuff<Vertigo>(1, null);
                }
            };
        }
    }
}
