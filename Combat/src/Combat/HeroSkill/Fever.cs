/*
 * Raises CombatController.scrollEnergy by 5 while the passive is active; UnPassive takes the 5
 * back. The active skill plays its animation, then goes over the square of items around the cast
 * cell. There it destroys any Chartlet trigger and hits every body other than the owner with its
 * own clone of one formulas[0] damage. Each body that is hit plays hurt and then idle.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace Combat.HeroSkill
{
    public class Fever : EnergySkill
    {
        public override void DoPassive()
        {
            Singleton<CombatController>.Instance.scrollEnergy += 5;
        }

        public override void UnPassive()
        {
            Singleton<CombatController>.Instance.scrollEnergy -= 5;
        }
        protected override IEnumerator _DoRelease2(Item item)
        {
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);
            // The damage is computed once before the loop, and a clone is passed to each victim.
            Damage damage = formulas[0].ToDamage(_target.Context);
            List<Item> items = Singleton<MapController>.Instance.GetSquareItems(item.position, true);
            foreach (Item i in items)
            {
                Chartlet chartlet = i.Trigger as Chartlet;
                if (chartlet != null)
                {
                    chartlet._Destroy();
                }
                if (i.Body != null && i.Body != _target)
                {
                    // Clearing the tracks first makes the hurt animation start at once, with idle
                    // queued after it.
                    i.Body.skeletonAnimation.state.ClearTracks();
                    i.Body.skeletonAnimation.state.AddAnimation(0, "hurt", false, 0f);
                    i.Body.skeletonAnimation.state.AddAnimation(0, "idle", true, 0f);
                    i.Body.Damaged(damage.Clone());
                }
            }

        }
    }
}
