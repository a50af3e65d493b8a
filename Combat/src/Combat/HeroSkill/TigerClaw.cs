/*
 * Keeps a stack count in _layer: each move adds the number of collages passed to OnMove, and each
 * cast adds one per free cell crossed. The next fight scales its damage by 5% per stack and then
 * resets the count to zero. The active skill dashes along a ray from the owner toward the chosen
 * cell and stops before the first cell it cannot occupy. It then attacks any body standing on that
 * blocking cell with normal damage. GetSkillDatas exposes the current stack count on the second
 * skill data.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Spine.Unity;
namespace Combat.HeroSkill
{
    public class TigerClaw : EnergySkill
    {
        private int _layer;
        public override List<SkillData> GetSkillDatas()
        {
            var list = base.GetSkillDatas();
            // The base list must have an entry at index 1, because the stack count is written
            // there.
            list[1].layer = _layer; ;
            return list;
        }

        public override void DoPassive()
        {
            _target.OnMove += (collages) =>
            {
                _layer += collages.Count;
            };

            _target.OnFight += (Organism organism, Damage damage) =>
            {
                // For example, 4 stacks scale the damage by 1 + 0.05 * 4 = 1.2.
                damage.SetScale(1 + 0.05f * _layer);
                this._layer = 0;
            };
        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            return Singleton<MapController>.Instance.GetRangeItems2(item.position, ItemStatus.None, 1);
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            Item stopItem = null;
            Item moveItem = null;
            // The direction is the offset from the owner to the chosen cell, which is at most one
            // cell away.
            _Vector dir = item.position - _target.Position;
            // Walks the ray for up to MAX_CELL cells; each cell that can be occupied becomes the
            // new landing cell and adds a stack.
            foreach (var i in Singleton<MapController>.Instance.GetRayItems(_target.Position, dir, MapEditor.Config.MAX_CELL))
            {
                if (i.IsOccupiable(_target))
                {
                    _layer++;
                    moveItem = i;
                }
                else
                {
                    // The first cell that cannot be occupied ends the dash and becomes the attack
                    // candidate.
                    stopItem = i;
                    break;
                }
            }

            _target.Blink(moveItem);
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);

            // Only a blocking cell that passes HasBody(true) is attacked; if the ray ends with no
            // blocking cell, no attack is made.
            if (stopItem != null && stopItem.HasBody(true))
            {
                var data = new CombatData();
                data.attacker = _target;
                Damage damage = _target.NormalDamage;
                damage.position = item.position;
                data.victim = new VictimData(stopItem.Body, damage);
                yield return Singleton<CombatController>.Instance.DoAttack(data);
            }
        }
    }
}
