/*
 * On each attack by the owner, adds a None collage when the victim already has a track mark, and
 * puts one turn of TrackMark on a victim that is controlled. The active skill hits a body within
 * range 2 with formulas[0] damage. It then marks that body with TrackMark if the cell still holds
 * one.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
namespace Combat.HeroSkill
{

    public class Track : EnergySkill
    {
        public override void DoPassive()
        {
            _target.OnAttack += (victim, dag) =>
            {
                // isTrackMark is checked before the new mark is added, so a mark placed during
                // this attack pays out only on a later one.
                if (victim.isTrackMark)
                {
                    Singleton<CollageController>.Instance.AddCollage(Collage.None);
                }
                if (victim.IsControlled)
                {
                    victim.AddBuff<TrackMark>(1);
                }
            };
        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            foreach (var i in Singleton<MapController>.Instance.GetRangeItems(item.position, 2))
            {
                if (i.HasBody(true))
                {
                    yield return i;
                }
            }
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            var data = new CombatData();
            data.animationName = "skill";
            data.attacker = _target;
            Damage damage = formulas[0].ToDamage(_target.Context);
            damage.position = item.position;
            data.victim = new VictimData(item.Body, damage);
            yield return Singleton<CombatController>.Instance.DoAttack(data);
            // item.Body is read again after the attack, and the mark is skipped when it is null.
            if (item.Body != null)
            {
                item.Body.AddBuff<TrackMark>(1);
            }
        }
    }
}
