/*
 * Defines a skill with a turn-start passive and an active heal. At each of the hero's turn starts,
 * a debuffed hero calls RemoveBuffs(true) and gains Recovery; otherwise it heals itself. The
 * active targets allies' tiles plus the hero's own tile. It heals the chosen body, costs the hero
 * health, then waits for the skill animation.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Spine.Unity;
namespace Combat.HeroSkill
{
    public class FateLink : EnergySkill
    {
        public override void DoPassive()
        {
            _target.OnStartTurn += () =>
            {
                // 自愈
                if (_target.HasDeBuff())
                {
                    // The two branches are exclusive, so a debuffed hero gets no heal that turn.
                    _target.RemoveBuffs(true);
                    _target.AddBuff<Recovery>(1);
                }
                else
                {
                    // Heals 20% of max HP, e.g. maxHp 500 gives 100.
                    _target.Treat(_target, _target.maxHp * 0.2f);
                }
            };
        }
        protected override IEnumerator<Item> GetItems(Item item)
        {
            // 治疗队友、治疗自己
            foreach (var ally in Singleton<CombatController>.Instance.Armies)
            {
                // The hero is skipped here so its tile isn't yielded twice.
                if (ally != _target)
                {
                    yield return ally.Item;
                }
            }
            // The hero's own tile is added last, so the hero can also heal itself.
            yield return item;
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            float treatV = formulas[0].Calculate(_target.Context);
            _target.Treat(item.Body, treatV);
            // The heal costs the hero 50 health.
            _target.LostHealth(50);
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);
        }
    }
}
