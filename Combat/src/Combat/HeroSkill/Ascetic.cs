/*
 * Gives the owner a passive that strips debuffs from any victim of its attacks that has one. The
 * active skill offers the cells of heroes that have already acted, plays the skill animation, and
 * then lets the chosen hero act again.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

namespace Combat.HeroSkill
{

    public class Ascetic : EnergySkill
    {
        public override void DoPassive()
        {
            // RemoveBuffs(false) runs only when HasDeBuff reports a debuff, so victims without one
            // are left untouched.
            _target.OnAttack += (victim, damage) =>
            {
                if (victim.HasDeBuff())
                {
                    victim.RemoveBuffs(false);
                }
            };
        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            foreach (var i in Singleton<CombatController>.Instance.Heroes)
            {
                if (i.isActioned)
                {
                    yield return i.Item;
                }
            }
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);
            // The cell's body is read again after the animation, and ReAction is skipped when it
            // is null.
            if (item.Body == null)
                yield break;
            (item.Body as Hero).ReAction();
        }
    }
}
