/*
 * On death, gives one Freeze buff to every organism that GetRangeTargets returns around the owner
 * for ItemStatus.Any, so units on either side can be hit.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 低温携带
    /// 怪物死亡时，毗邻的敌方所有（玩家+其他怪物）单位受到一次严寒效果
    /// </summary>
    public class ExtremelyCold : BaseSkill
    {
        public ExtremelyCold() : base() { }
        protected override void Do()
        {
            _target.OnDie += () =>
            {
                var list = MapController.Instance.GetRangeTargets(_target.Position, ItemStatus.Any);
                foreach (Organism e in list)
                {
                    e.AddBuff<Freeze>(1, null);
                }
            };
        }
    }
}
