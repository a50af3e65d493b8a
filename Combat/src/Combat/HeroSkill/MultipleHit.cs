/*
 * Puts one turn of ArmorDown on the opponent in every fight, and gives the owner one turn of
 * Exciting for each crit seen through AfterHurt or OnDamaged. The active skill attacks the chosen
 * enemy, critically when fewer than two targets are in the owner's attack range. If the owner
 * survives, it hits the first other target in range once more with a clone of the same damage.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

namespace Combat.HeroSkill
{

    public class MultipleHit : EnergySkill
    {
        public override void DoPassive()
        {
            _target.OnFight += (organism, dag) =>
            {
                organism.AddBuff<ArmorDown>(1);
            };
            // AfterHurt and OnDamaged both pass their damage to the same crit check.
            _target.AfterHurt += (organism, damage) =>
            {
                _DoPassive(damage);
            };
            _target.OnDamaged += (damage) =>
            {
                _DoPassive(damage);
            };
        }

        private void _DoPassive(Damage damage)
        {
            if (damage.isCrit)
            {
                _target.AddBuff<Exciting>(1);
            }
        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            return Singleton<MapController>.Instance.GetRangeItems2(item.position, ItemStatus.Enemy, 2);
        }
        protected override IEnumerator _DoRelease2(Item item)
        {
            Organism org = item.Body;
            // Targets are gathered around the owner's own position using its atkR, not around the
            // chosen cell.
            List<Organism> neighbors = Singleton<MapController>.Instance.GetAttackTargets(_target.Position, _target.atkR, true);
            Damage damage = formulas[0].ToDamage(_target.Context);
            // For example, a single target in range makes the hit a crit, while two or more make
            // it a normal hit.
            damage.isCrit = neighbors.Count < 2;
            CombatData data = new CombatData(_target, org, damage);
            data.animationName = "skill";
            yield return Singleton<CombatController>.Instance.DoAttack(data);
            if (_target.isDestroyed)
                yield break;
            // The loop breaks after the first target that differs from org, so there is at most
            // one follow-up hit.
            foreach (var target in neighbors)
            {
                if (target != org)
                {

                    // The clone keeps the follow-up hit separate from the damage object used in
                    // the first attack.
                    var data2 = new CombatData(_target, target, damage.Clone());
                    data2.animationName = "skill";
                    yield return Singleton<CombatController>.Instance.DoAttack(data2);
                    break;
                }
            }
        }
    }
}
