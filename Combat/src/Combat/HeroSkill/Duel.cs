/*
 * At each start of turn, if Heroes holds exactly one hero, gives the owner AttackUp and heals it
 * by 40% of its maxHp. The active skill attacks an adjacent enemy with formulas[0] damage.
 * SkillEffect then puts a DuelMark on the owner, with that enemy as its source. A CombatController
 * OnDie handler, hooked only once, removes the owner's DuelMark when an organism that a mark
 * points to dies.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Combat.HeroSkill;

namespace Combat.HeroSkill
{
    public class Duel : EnergySkill
    {
        /// <summary>
        /// Set when the OnDie handler is added, so later turn starts do not add it again.
        /// </summary>
        bool dieHooked;
        public override void DoPassive()
        {
            _target.OnStartTurn += this._DoPassive;
        }
        public void _DoPassive()
        {
            if (Singleton<CombatController>.Instance.Heroes.Count == 1)
            {
                _target.AddBuff<AttackUp>(1);
                // For example, an owner with maxHp 500 fighting as the last hero heals 200.
                float heal = _target.maxHp * 0.4f;
                _target.Treat(_target, heal);
            }
            // The OnDie handler is subscribed once, at the first turn start.
            if (dieHooked)
                return;
            dieHooked = true;
            Singleton<CombatController>.Instance.OnDie += (dead) =>
            {
                // Returns early if the owner is gone by the time another organism's death raises
                // the event.
                if (_target == null)
                    return;
                bool state = false;
                // Only a DuelMark whose source is the dead organism triggers the removal; marks
                // from other sources do not.
                foreach (var i in _target.Buffs)
                {
                    if (i is DuelMark && i.source == dead)
                    {
                        state = true;
                        break;
                    }
                }

                if (state)
                {
                    _target.RemoveBuff<DuelMark>();
                }
            };

        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            var items = Singleton<MapController>.Instance.GetRangeItems(item.position, 1);
            foreach (var i in items)
            {
                // Only cells within range 1 whose body is an enemy are offered; empty cells are
                // skipped.
                if (i.Body == null)
                    continue;

                if (i.Body.IsEnemy)
                {
                    yield return i;
                }
            }
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            var data = new CombatData();
            data.attacker = _target;
            data.animationName = "skill";
            Damage damage = formulas[0].ToDamage(_target.Context);
            damage.position = item.position;
            data.victim = new VictimData(item.Body, damage);
            yield return Singleton<CombatController>.Instance.DoAttack(data);

        }

        protected override void SkillEffect(Organism org, Damage dag)
        {
            // The mark is added only when both the owner and the organism that was hit are still
            // alive.
            if (!(_target.isDestroyed || org.isDestroyed))
            {
                _target.AddBuff<DuelMark>(1, org);
            }
        }
    }
}
