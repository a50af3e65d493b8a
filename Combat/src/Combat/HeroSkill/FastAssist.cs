/*
 * Switches the owner between a near skeleton and a far skeleton, both loaded from its hero bundle.
 * The owner starts on the near skeleton with atkR 1. Each start of turn adds a Sword collage when
 * IsMelee holds and a Scroll collage otherwise. Casting sets atkR and the skeleton from IsMelee
 * and plays the skill animation. If the owner survives, it returns to idle, gets another action
 * and gains one turn of MagicPowerUp.
 */
using System.Collections;
using UnityEngine;
using Spine;
using Spine.Unity;
using Combat.HeroSkill;

namespace Combat.HeroSkill
{

    public class FastAssist : EnergySkill
    {
        private SkeletonDataAsset nearSkeleton;
        private SkeletonDataAsset farSkeleton;
        public override void DoPassive()
        {
            Singleton<BundleManager>.Instance.Load(BundleConfig.ANIMATION_HERO + _target.Id, (bundle) =>
            {
                nearSkeleton = bundle.LoadAsset<SkeletonDataAsset>("near_SkeletonData");
                farSkeleton = bundle.LoadAsset<SkeletonDataAsset>("far_SkeletonData");
                _target.SetAnimationDataAsset(nearSkeleton);
                // atkR is set only once the bundle has loaded; until then it keeps its earlier
                // value.
                _target.atkR = 1;

            });
            _target.OnStartTurn += () =>
            {
                if (_target.IsMelee)
                {
                    Singleton<CollageController>.Instance.AddCollage(Collage.Sword);
                }
                else
                {
                    Singleton<CollageController>.Instance.AddCollage(Collage.Scroll);
                }
            };
        }
        protected override IEnumerator _DoRelease2(Item item)
        {

            // IsMelee is read here and again below, so the skeleton choice uses its value after
            // atkR has already been changed.
            _target.atkR = _target.IsMelee ? 4 : 1;
            if (_target.IsMelee)
            {
                _target.SetAnimationDataAsset(nearSkeleton);
            }
            else
            {
                _target.SetAnimationDataAsset(farSkeleton);
            }
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);
            // The owner can be destroyed during the animation; in that case no idle, extra action
            // or buff is applied.
            if (_target.isDestroyed)
                yield break;
            _target.skeletonAnimation.state.SetAnimation(0, "idle", true);
            _target.ReAction();
            _target.AddBuff<MagicPowerUp>(1);

        }
    }
}
