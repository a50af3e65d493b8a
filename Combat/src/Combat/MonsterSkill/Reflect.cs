/*
 * Adds val/100 to the owner's reflectMagic, so val 30 raises it by 0.3.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 神秘反射
    /// 怪物受到魔法攻击后，反射提高
    /// </summary>
    public class Reflect : BaseSkill
    {
        public Reflect() : base() { }  
        protected override void Do()
        {
            _target.reflectMagic += val / 100f;
        }
    }
}
