/*
 * Shields allied targets whenever CombatController reports a treat, with the amount taken from
 * formulas[0]. The passive stays subscribed until UnPassive runs. The active skill heals every
 * ally in Armies for half its maxHp and then plays the skill animation.
 */
using System.Collections;
using Combat.HeroSkill;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Combat.HeroSkill
{

    public class ButterflyDance : EnergySkill
    {
        public override void DoPassive()
        {
            Singleton<CombatController>.Instance.OnTreat += _DoPassive;
        }


        /// <summary>
        /// Removes the same method that DoPassive added, so the shield stops once the passive is
        /// withdrawn.
        /// </summary>
        public override void UnPassive()
        {
            Singleton<CombatController>.Instance.OnTreat -= _DoPassive;
        }

        private void _DoPassive(Organism target)
        {

            // Only targets whose Status equals ItemStatus.Army get the shield.
            if (target.Status == (int)ItemStatus.Army)
            {
                target.AddSHD(formulas[0].Calculate(_target.Context));
            }
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            foreach (var ally in Singleton<CombatController>.Instance.Armies)
            {
                // A heal of half of maxHp, so an ally with maxHp 300 is treated for 150.
                _target.Treat(ally, ally.maxHp * 0.5f);
            }
            TrackEntry entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);
        }
    }
}
