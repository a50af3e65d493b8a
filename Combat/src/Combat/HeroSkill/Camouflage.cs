/*
 * Each time the owner is attacked, gives the organism passed to the handler one turn of Blind and
 * heals the owner by 10% of its maxHp. The active skill needs no target beyond the cast cell. It
 * consumes every collage currently held, then calls Refresh(6).
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
namespace Combat.HeroSkill
{

    public class Camouflage : EnergySkill
    {
        public override void DoPassive()
        {
            _target.OnAttacked += (victim, damage) =>
            {
                victim.AddBuff<Blind>(1);
                _target.Treat(_target, 0.1f * _target.maxHp);
            };
        }
        protected override IEnumerator<Item> GetItems(Item item)
        {
            // Marks the cast item as helpable and offers only that cell as the target.
            item.IsHelpable = true;
            yield return item;
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            // Count is read before Consume so that the whole current set is consumed.
            int collageNum = Singleton<CollageController>.Instance.Count;
            Singleton<CollageController>.Instance.Consume(collageNum);
            Singleton<CollageController>.Instance.Refresh(6);
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);
        }
    }
}
