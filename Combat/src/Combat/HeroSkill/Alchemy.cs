/*
 * An energy skill whose passive, at each turn start while the hero is not controlled, adds the
 * hero to the controller's turn passive-animation list. Its passive animation then gives one turn
 * of Prevent to each neighbouring army body. The active plays its skill clip and then gives the
 * body on the chosen cell four one-turn stat buffs.
 */
using Combat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.HeroSkill
{
    public class Alchemy : EnergySkill
    {
        public override void DoPassive()
        {
            _target.OnStartTurn += () =>
            {
                if (_target.IsControlled) return;
                // Only the hero is queued here; the Prevent buffs are given in AnimationPassive,
                // not in this handler.
                CombatController.Instance.TurnPassiveAnima.Add(_target);
            };

        }
        public override System.Collections.IEnumerator AnimationPassive()
        {
            //被动动画
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "passive", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            // The buffs are added only after the passive clip completes, so they appear after the
            // animation.
            foreach (var neibor in _target.GetNeibors(ItemStatus.Army, true))
            {
                neibor.AddBuff<Prevent>(1); 
            }
        }

        /// <summary>
        /// Yields only allies other than this hero within range 3, then the clicked item once.
        /// </summary>
        protected override IEnumerator<Item> GetItems(Item item)       // 摔
        {
            // Range 3 is measured from the clicked cell's position, not from the hero's.
            var items = MapController.Instance.GetRangeItems(item.position, 3);
            foreach (var i in items)
            {
                if (i.Body != null && !i.Body.IsEnemy && i.Body != _target)      //排除自己和 敌人 
                {
                    yield return i;
                }
            }
            yield return item;
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            // The clip plays to its end first, even when the cell turns out to be empty.
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            // Nothing happens on an empty cell; any body there gets four one-turn stat buffs.
            if (item.Body == null)                  //摔空范围
            {
                yield break;
            }
            item.Body.AddBuff<AttackUp>(1, null);
            item.Body.AddBuff<MagicPowerUp>(1, null);
            item.Body.AddBuff<ResistanceUp>(1, null);
            item.Body.AddBuff<ArmorUp>(1, null);
        }
    }
}
