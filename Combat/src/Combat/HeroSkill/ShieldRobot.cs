/*
 * Starts the owner on a robot skeleton loaded from its hero bundle and adds 30% of its current
 * shield as extra damage on each of its attacks. When OnFakeDie fires, cantBack is raised and the
 * owner is queued in DamagePassiveAnima. AnimationPassive then swaps to the self skeleton and
 * halves maxHp, maxShd and the four combat stats. It also refills hp, empties the shield and
 * lowers cantBack again. The active skill places a robot monster within range 2, replacing any
 * robot already on that cell. The robot gets the owner's stats, no shield and 200 hp.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

namespace Combat.HeroSkill
{
    public class ShieldRobot : EnergySkill
    {

        private SkeletonDataAsset selfSkeleton;
        private SkeletonDataAsset robotSkeleton;
        /// <summary>
        /// The same id is used both to spot existing robots on the map and to create new ones.
        /// </summary>
        private int robotID = 107;
        public override void DoPassive()
        {
            Singleton<BundleManager>.Instance.Load(BundleConfig.ANIMATION_HERO + _target.Id, (bundle) =>
            {
                selfSkeleton = bundle.LoadAsset<SkeletonDataAsset>("self_SkeletonData");
                robotSkeleton = bundle.LoadAsset<SkeletonDataAsset>("robot_SkeletonData");
                _target.ChangeAnimation(robotSkeleton);
            });
            _target.OnFakeDie += () =>
            {

                // cantBack is raised here and lowered at the end of AnimationPassive, so it stays
                // raised across the transformation.
                _target.cantBack++;
                Singleton<CombatController>.Instance.DamagePassiveAnima.Add(_target);
            };
            _target.OnAttack += (vitim, damage) =>
            {

                // For example, shd 50 adds 15 to the second component of the damage.
                damage.AddSingleDamage(0, _target.shd * 0.3f, 0);
            };
        }
        public override IEnumerator AnimationPassive()
        {
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "passive", false);
            yield return new WaitForSpineAnimationComplete(entry);
            _target.ChangeAnimation(selfSkeleton);
            // hp is refilled to the new maxHp after halving, so maxHp 400 becomes 200 with hp 200.
            _target.maxHp /= 2;
            _target.hp = _target.maxHp;
            _target.maxShd /= 2;
            _target.shd = 0;
            _target.atk /= 2;
            _target.pow /= 2;
            _target.res /= 2;
            _target.arm /= 2;
            _target.cantBack--;
        }
        protected override IEnumerator<Item> GetItems(Item item)
        {
            var items = Singleton<MapController>.Instance.GetRangeItems(item.position, 2);
            foreach (Item i in items)
            {
                // Free cells, cells holding a robot, and the owner's own cell while a Route exists
                // are offered.
                if (i.IsOccupiable(_target))
                {
                    yield return i;
                }
                else if (i.Body != null)
                {
                    if (i.Body.id == robotID)
                    {
                        yield return i;
                    }
                    else if (Singleton<MapController>.Instance.Route != null && i.Body == _target)
                    {
                        yield return i;
                    }
                }


            }
        }

        protected override IEnumerator _DoRelease2(Item item)
        {

            // A robot already on the target cell is killed first so the new one can take its
            // place.
            if (item.Body != null && item.Body.id == robotID)
            {
                item.Body.Die();
            }

            var robot = Singleton<CombatController>.Instance.CreateMonster(robotID, item, false);
            robot.atk = _target.ATK;
            robot.maxShd = _target.maxShd;
            robot.shd = 0;
            robot.pow = _target.POW;
            robot.arm = _target.ARM;
            robot.res = _target.RES;
            // The robot's hp is fixed at 200 rather than taken from the owner.
            robot.maxHp = 200;
            robot.hp = robot.maxHp;
            yield return null;
        }
    }
}
