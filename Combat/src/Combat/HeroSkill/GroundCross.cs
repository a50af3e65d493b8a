/*
 * Sets the owner's moveAttr to All as its passive. The active skill blinks the owner to an empty
 * cell within range 2, or to its own cell. It then hits every hostile target around the landing
 * cell in a single AOE attack, giving each target its own clone of formulas[0] damage.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

namespace Combat.HeroSkill
{
    public class GroundCross : EnergySkill
    {

        public override void DoPassive()
        {
            _target.moveAttr = MoveAttr.All;
        }


        protected override IEnumerator<Item> GetItems(Item item)
        {
            var items = Singleton<MapController>.Instance.GetRangeItems(item.position, 2);
            foreach (var i in items)
            {
                if (i.Body == null)
                {
                    yield return i;
                }
            }
            // The owner's own cell is always offered after the empty cells, so the skill can be
            // cast without moving.
            yield return _target.Item;
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            _target.Blink(item);
            var enemies = Singleton<MapController>.Instance.GetRangeTargets(item.position, _target.HostileStatus);
            Damage damage = formulas[0].ToDamage(_target.Context);

            var data = new CombatData();
            data.attacker = _target;
            data.animationName = "skill";
            // All victims go into data.affects, so one DoAttack call resolves them together.
            foreach (var enemy in enemies)
            {
                var clone = damage.Clone();
                clone.IsAOE = true;
                data.affects.Add(new VictimData(enemy, clone));
            }
            yield return Singleton<CombatController>.Instance.DoAttack(data);

        }
    }
}
