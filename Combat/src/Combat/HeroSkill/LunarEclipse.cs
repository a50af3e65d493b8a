/*
 * At each turn end where the owner is not controlled, adds the owner to EndPassiveAnima.
 * AnimationPassive plays the passive animation and then treats every ally by formulas[2], though
 * allies without a shield are treated for 0. The active skill targets any ally and hurts every
 * enemy around that ally with formulas[1] damage. It then heals the ally by formulas[0] and
 * finally sets the owner's shield to zero.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using Combat.HeroSkill;

namespace Combat.HeroSkill
{
    /// <summary>
    /// 月蚀
    /// </summary>
    public class LunarEclipse : EnergySkill
    {
        public override void DoPassive()
        {
            _target.OnEndTurn += () =>
            {
                if (_target.IsControlled)
                    return;
                Singleton<CombatController>.Instance.EndPassiveAnima.Add(_target);
            };
        }
        public override IEnumerator AnimationPassive()
        {
            TrackEntry entry = _target.skeletonAnimation.state.SetAnimation(0, "passive", false);
            yield return new WaitForSpineAnimationComplete(entry);
            // The heal amount is computed once before the loop, so every shielded ally gets the
            // same value.
            float treatV = formulas[2].Calculate(_target.Context);
            foreach (var ally in Singleton<CombatController>.Instance.Armies)
            {
                // Allies whose shd is 0 or less still get a Treat call, but with a value of 0.
                var value = ally.shd > 0 ? treatV : 0;
                _target.Treat(ally, value);
            }
        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            foreach (var ally in Singleton<CombatController>.Instance.Armies)
            {
                // Every ally in Armies is offered, with no range limit.
                yield return ally.Item;
            }
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            TrackEntry entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);

            List<Organism> enemies = Singleton<MapController>.Instance.GetRangeTargets(item.position, ItemStatus.Enemy);
            foreach (var enemy in enemies)
            {
                // formulas[1] is turned into a fresh damage for each enemy rather than one shared
                // instance.
                _target.Hurt(enemy, formulas[1].ToDamage(_target.Context));
                enemy.skeletonAnimation.state.ClearTracks();
                enemy.skeletonAnimation.state.AddAnimation(0, "hurt", false, 0f);
                enemy.skeletonAnimation.state.AddAnimation(0, "idle", true, 0f);
            }
            float treatV = formulas[0].Calculate(_target.Context);
            _target.Treat(item.Body, treatV);
            // The shield is cleared last, after both the damage and the heal have been computed.
            _target.shd = 0;
        }
    }
}
