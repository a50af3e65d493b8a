/*
 * Raises reflectMagic by val/100 at bind time; val 10 adds 0.1.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 神秘反射弱化
    /// 怪物受到魔法攻击后，反射提高
    /// </summary>
    public class ReflectOne : BaseSkill
    {
        public ReflectOne() : base() { }  
        protected override void Do()
        {
            _target.reflectMagic += val / 100f;
        }
    }
}
