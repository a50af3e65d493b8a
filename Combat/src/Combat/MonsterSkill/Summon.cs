/*
 * At a turn end on odd rounds only, creates a monster with id val in the first cell within range 1
 * that IsOccupiable(val) accepts.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 召唤
    /// 回合结束时，召唤对应数值id的怪物
    /// </summary>
    public class Summon : BaseSkill
    {
        public Summon() : base() { }

        protected override void Do()
        {
            _target.OnEndTurn += () => {
                // Round 3 summons and round 4 does not; if no nearby cell is free, nothing is
                // created.
                if (CombatController.Instance.Round % 2 == 1)
                {
                    var items = MapController.Instance.GetRangeItems(_target.Position, 1);
                    foreach (var it in items)
                    {
                        if (it.IsOccupiable(val))
                        {
                            CombatController.Instance.CreateMonster(val, it, true);
                            // Stops after one summon per turn end.
                            break;
                        }
                    }
                }
            };
        }
    }
}
