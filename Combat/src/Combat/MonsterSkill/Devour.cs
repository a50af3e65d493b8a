namespace Combat.MonsterSkill
{
    /// <summary>
    /// 掠食
    /// 击杀毗邻的敌方单位时，回复20%生命值
    /// </summary>
    public class Devour : BaseSkill
    {
        public Devour() : base() { }
        protected override void Do()
        {
            _target.AfterHurt += (Organism victim, Damage damage) =>
            {
                // This hook is never removed, so a destroyed monster must ignore later hits.
                if (_target.isDestroyed)
                {
                    return;
                }

                if (victim is Character && victim.isDestroyed)
                {
                    _Vector pos = (victim as Character).Position;
                    // Only kills in a directly adjacent cell heal; val percent of max HP, e.g. 20
                    // on 1000 heals 200.
                    if (pos.Distance(_target.Position) == 1)
                    {
                        _target.AddHP(val / 100f * _target.maxHp);
                    }
                }

            };
        }
    }
}
