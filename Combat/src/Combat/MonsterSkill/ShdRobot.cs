/*
 * At each turn start, every cell within range 1 of the owner that has a body, tested with
 * HasBody(false), gives that body a shield of 60 + 0.8 POW + 0.2 ATK.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 治疗机器
    /// 回合开始时，回复附近单位的自定数值的护盾
    /// </summary>
    public class ShdRobot : BaseSkill
    {
        public ShdRobot() : base() { }
        protected override void Do()
        {
            _target.OnStartTurn += () =>
            {
                // POW 100 and ATK 50 give 60 + 80 + 10 = 150.
                var shd = 60 + _target.POW * 0.8f + _target.ATK * 0.2f;
                var neighbors = MapController.Instance.GetRangeItems(_target.Position, 1);
                foreach(var neighbor in neighbors)
                {
                    if (neighbor.HasBody(false))
                    {
                        neighbor.Body.AddSHD(shd);
                    }
                }
            };
        }
    }
}
