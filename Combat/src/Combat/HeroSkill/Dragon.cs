/*
 * Switches the owner between a human skeleton and a dragon skeleton, both loaded from its hero
 * animation bundle. The passive gives one turn of ResistanceUp and ArmorUp whenever the owner is
 * attacked. It also reverts the owner to human form at any turn end where IsRisk holds. Casting
 * enters dragon form, which raises backNoRange and adds a start-of-turn Recovery buff followed by
 * RemoveBuffs(true). ChangeToDragons keeps isDragon in step, so the counter and the handler change
 * only on a real switch.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;

namespace Combat.HeroSkill
{
    public class Dragon : EnergySkill
    {
        /// <summary>
        /// Holds the current form; ChangeToDragons compares against it to skip repeated switches.
        /// </summary>
        bool isDragon = false;
        SkeletonDataAsset manSkeleton;
        SkeletonDataAsset dragonSkeleton;
        public override void DoPassive()
        {
            // The skeletons arrive through a callback, so both fields stay null until the bundle
            // load completes.
            Singleton<BundleManager>.Instance.Load(BundleConfig.ANIMATION_HERO + _target.Id, (bundle) =>
            {
                manSkeleton = bundle.LoadAsset<SkeletonDataAsset>("people_SkeletonData");
                dragonSkeleton = bundle.LoadAsset<SkeletonDataAsset>("dragon_SkeletonData");
                _target.ChangeAnimation(manSkeleton);
            });
            _target.OnAttacked += (attacker, damage) =>
            {
                _target.AddBuff<ResistanceUp>(1);
                _target.AddBuff<ArmorUp>(1);
            };
            _target.OnEndTurn += () =>
            {
                if (_target.IsRisk)
                {
                    ChangeToDragons(false);
                }
            };
        }
        protected override IEnumerator _DoRelease2(Item item)
        {
            ChangeToDragons(true);
            yield return null;
        }

        private void ChangeToDragons(bool isChange)
        {

            // Without this guard, repeated casts would raise backNoRange again and subscribe
            // GetTreate more than once.
            if (isChange == isDragon)
                return;
            if (isChange)
            {
                _target.SetAnimationDataAsset(dragonSkeleton);
                _target.backNoRange++;
                _target.OnStartTurn += GetTreate;
            }
            else
            {
                _target.SetAnimationDataAsset(manSkeleton);
                // Undoes the increment made on entering dragon form, so the counter returns to its
                // earlier value.
                _target.backNoRange--;
                _target.OnStartTurn -= GetTreate;
            }
            isDragon = isChange;
        }

        private void GetTreate()
        {
            _target.AddBuff<Recovery>(1);
            _target.RemoveBuffs(true);
        }
    }
}
