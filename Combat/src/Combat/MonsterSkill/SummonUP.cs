/*
 * Creates monster id val at every turn end, with no round check, in the first range-1 cell that
 * IsOccupiable(val) accepts.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 召唤强化
    /// 回合结束时，召唤对应数值id的怪物
    /// </summary>
    public class SummonUP : BaseSkill
    {
        public SummonUP() : base() { }

        protected override void Do()
        {
            _target.OnEndTurn += () => {

                var items = MapController.Instance.GetRangeItems(_target.Position, 1);
                foreach (var it in items)
                {
                    if (it.IsOccupiable(val))
                    {
                        CombatController.Instance.CreateMonster(val, it, true);
                        // At most one monster is summoned per turn end.
                        break;
                    }
                }
            };
        }
    }
}
