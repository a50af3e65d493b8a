/*
 * Increments noDeBuffCount when bound and decrements it in UnDo, so removal through
 * Monster.RemoveSkill reverses the effect.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 免疫法阵
    /// 怪物的法阵无限制
    /// </summary>
    public class NoDebuff : BaseSkill
    {
        public NoDebuff() : base()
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
