/*
 * Adds 10 energy at each start of the owner's turn unless the owner is controlled. The active
 * skill places a battery monster on a cell within range 1 that is free, already holds a battery,
 * or is the owner's own cell while a route exists. A battery already on that cell is replaced. The
 * new battery copies the owner's combat stats, and its hp comes from half the owner's maxShd.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

namespace Combat.HeroSkill
{

    public class Battery : EnergySkill
    {
        /// <summary>
        /// The same id is used both to find existing batteries on the map and to create new ones.
        /// </summary>
        private int batteryID = 135;
        public override void DoPassive()
        {
            _target.OnStartTurn += () =>
            {
                if (_target.IsControlled)
                    return;
                Singleton<CombatController>.Instance.AddEnergy(10);
            };
        }
        protected override IEnumerator<Item> GetItems(Item item)
        {
            var items = Singleton<MapController>.Instance.GetRangeItems(item.position, 1);
            foreach (Item i in items)
            {
                // The owner's own cell counts only while MapController.Route is non-null.
                if (i.IsOccupiable(_target) || (i.Body != null && i.Body.id == batteryID) || (i.Body == _target && Singleton<MapController>.Instance.Route != null))
                {
                    yield return i;
                }
            }
        }
        protected override IEnumerator _DoRelease2(Item item)
        {

            // A battery already on the target cell is killed first so the new one can take its
            // place.
            if (item.Body != null && item.Body.id == batteryID)
            {
                item.Body.Die();
            }

            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new WaitForSpineAnimationComplete(entry);

            var monster = Singleton<CombatController>.Instance.CreateMonster(batteryID, item, false);
            // Both hp and maxHp come from half the owner's maxShd, so maxShd 100 gives a battery
            // with 50 hp.
            monster.hp = _target.maxShd / 2;
            monster.maxHp = monster.hp;
            monster.atk = _target.ATK;
            monster.res = _target.RES;
            monster.pow = _target.POW;
            monster.arm = _target.ARM;
            monster.maxShd = _target.maxShd;


        }
    }
}
