using System.Collections.Generic;

namespace Combat
{
    /// <summary>
    /// One attack for CombatController.DoAttack: the attacker, the main victim (may be null) and the
    /// extra victims hit by the same action.
    /// </summary>
    public class CombatData
    {
        public Organism attacker;
        public VictimData victim;
        public List<VictimData> affects = new List<VictimData>();
        public string animationName = "attack";

        public CombatData()
        {
        }

        public CombatData(Organism attacker, Organism target, Damage damage)
        {
            this.attacker = attacker;
            victim = new VictimData(target, damage);
        }
    }

    public class VictimData
    {
        public Organism target;
        public Damage damage;

        public VictimData(Organism target, Damage damage)
        {
            this.target = target;
            this.damage = damage;
        }
    }
}
