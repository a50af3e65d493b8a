/*
 * Heals each neighboring ally by the value passed whenever the owner's DpsDelegates fires. The
 * active skill deals a critical formulas[0] hit to a body within range 3.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
namespace Combat.HeroSkill
{

    public class March : EnergySkill
    {
        public override void DoPassive()
        {
            _target.DpsDelegates += (value) =>
            {
                var allys = _target.GetNeibors(ItemStatus.Army, false);
                foreach (var ally in allys)
                {
                    _target.Treat(ally, value);
                }
            };
        }
        protected override IEnumerator<Item> GetItems(Item item)
        {
            var items = Singleton<MapController>.Instance.GetRangeItems(item.position, 3);
            foreach (var i in items)
            {
                // HasBody(true) decides which cells within range 3 can be chosen.
                if (i.HasBody(true))
                {
                    yield return i;
                }
            }
        }
        protected override IEnumerator _DoRelease2(Item item)
        {
            Damage damage = formulas[0].ToDamage(_target.Context);
            damage.position = item.position;
            // isCrit is set to true on every cast.
            damage.isCrit = true;
            var data = new CombatData(_target, item.Body, damage);
            data.animationName = "skill";
            yield return Singleton<CombatController>.Instance.DoAttack(data);
        }
    }
}
