/*
 * Adds one to noDeBuffCount in Do and removes one in UnDo, so Monster.RemoveSkill takes the effect
 * back.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 免疫法阵专业版
    /// 怪物的法阵无限制
    /// </summary>
    public class NoDebuffT : BaseSkill
    {
        public NoDebuffT() : base()
        {
        }

        protected override void Do()
        {
            _target.noDeBuffCount++;
        }

        public override void UnDo()
        {
            _target.noDeBuffCount--;

        }
    }
}
