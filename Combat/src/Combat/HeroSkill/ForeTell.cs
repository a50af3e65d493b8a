/*
 * Lowers the skill's energy cost as the owner fights: each OnFight event cuts the cost by 10, or
 * by 20 on a crit, down to zero. The active skill attacks any enemy monster with formulas[0]
 * damage and then resets the reduction. SkillEffect hooks the victim's OnEndTurn so that it loses
 * a share of its maxHp at every turn end.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.HeroSkill
{
    public class ForeTell : EnergySkill
    {
        int reduceEnergy;
        float damageValue;
        protected override int Energy
        {
            get
            {
                // For example, energy 50 after two normal hits and one crit gives 50 - 40 = 10;
                // reductions beyond 50 are clamped to 0.
                return Math.Max(0, energy - reduceEnergy);
            }
        }

        public override void DoPassive()
        {
            _target.OnFight += (victim, damage) =>
            {
                reduceEnergy += damage.isCrit ? 20 : 10;
            };
        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            // Every monster in EMonsters is offered, with no range limit.
            foreach (var m in Singleton<CombatController>.Instance.EMonsters)
            {
                yield return m.Item;
            }
        }
        protected override IEnumerator _DoRelease2(Item item)
        {
            Organism organism = item.Body;
            var data = new CombatData();
            data.attacker = _target;
            Damage damage = formulas[0].ToDamage(_target.Context);
            damage.position = item.position;
            data.victim = new VictimData(organism, damage);
            data.animationName = "skill";
            yield return Singleton<CombatController>.Instance.DoAttack(data);
            // The reduction is reset after the attack, so the next cast starts from the full cost
            // until more fights happen.
            reduceEnergy = 0;
        }

        protected override void SkillEffect(Organism org, Damage dag)
        {
            if (org.isDestroyed || _target.isDestroyed)
                return;
            // The handler stays attached to the victim, with no unsubscribe, so it runs at each of
            // its later turn ends.
            org.OnEndTurn += () =>
            {
                float value = damageValue;
                if (org is Boss || org is Organ)
                {
                    // Only Boss and Organ victims lose 10%; others lose damageValue.
                    value = 0.1f;
                }
                // For example, a Boss with maxHp 1000 loses 100 HP; the product is cast to int, so
                // fractions are dropped.
                org.AddHP(-(int)(org.maxHp * value));
            };

        }
    }
}
