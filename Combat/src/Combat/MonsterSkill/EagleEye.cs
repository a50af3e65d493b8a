/*
 * On the owner's OnHurt, clears canUseSHD on that damage so the hit is flagged not to use shields.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 鹰眼
    /// 怪物必杀时无视敌方物防魔防上限
    /// </summary>
    public class EagleEye : BaseSkill
    {
        public EagleEye() : base() { }
        protected override void Do()
        {
            _target.OnHurt += (o, d) =>
            {

                d.canUseSHD = false;

            };
        }
    }
}
