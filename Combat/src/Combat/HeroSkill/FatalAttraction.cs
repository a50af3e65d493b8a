/*
 * Raises the owner's fightPoison count as its passive. The active skill blinks the owner to an
 * empty cell within range 4 and plays the skill animation. It then tries to put Sleep on each
 * nearby enemy and makes a normal attack on each one for which CanAddBuff<Sleep> returns false.
 * The attacks stop as soon as the owner is destroyed.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Combat.HeroSkill;

namespace Combat.HeroSkill
{

    public class FatalAttraction : EnergySkill
    {
        public override void DoPassive()
        {
            _target.fightPoison++;
        }
        protected override IEnumerator<Item> GetItems(Item item)
        {
            // Only empty cells are offered, because the owner blinks onto the chosen one.
            var items = Singleton<MapController>.Instance.GetRangeItems(item.position, 4);
            foreach (Item i in items)
            {
                if (i.Body == null)
                {
                    yield return i;
                }
            }
        }
        protected override IEnumerator _DoRelease2(Item item)
        {
            _target.Blink(item);
            // Leaves a short pause after the blink before the skill animation starts.
            yield return new WaitForSeconds(0.2f);
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);
            // The neighbors are collected once, and both loops below work on this same list.
            var neighbors = Singleton<MapController>.Instance.GetRangeTargets(item.position, ItemStatus.Enemy);
            foreach (var neighbor in neighbors)
            {

                if (neighbor.AddBuff<Sleep>(1))
                {

                    continue;
                }
            }
            foreach (var neighbor in neighbors)
            {
                if (_target.isDestroyed)
                    break;
                // CanAddBuff<Sleep> is checked after the Sleep pass, so the attack choice depends
                // on each enemy's state after that pass.
                if (!neighbor.CanAddBuff<Sleep>())
                {
                    var damage = _target.NormalDamage;
                    // The attack position is set to the cast cell, not to the neighbor's own cell.
                    damage.position = item.position;
                    var data = new CombatData();
                    data.attacker = _target;
                    data.victim = new VictimData(neighbor, damage);
                    yield return Singleton<CombatController>.Instance.DoAttack(data);
                }
            }
        }
    }
}
