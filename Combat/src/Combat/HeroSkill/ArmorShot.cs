/*
 * An energy skill whose passive unlocks the collage store and whose removal locks it again with 1;
 * it targets items within range 1 of the chosen item, then casts a ray from the caster toward that
 * item and hits each enemy on it with AOE damage that weakens by 15% per position along the ray.
 */
using Combat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.HeroSkill
{
    public class ArmorShot : EnergySkill
    {
        private float decrease = 0.15f;

        public override void DoPassive() {
            CollageController.Instance.UnlockStore();
        }
        public override void UnPassive() {
            CollageController.Instance.LockStore(1);
        }

        protected override IEnumerator<Item> GetItems(Item item)       
        {
            var items = MapController.Instance.GetRangeItems(item.position, 1);
            foreach (var i in items)
            {
                yield return i;
            }
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            var dir = item.position - _target.Position;
            var enemies = MapController.Instance.GetRayTargets(_target.Position, dir, MapEditor.Config.MAX_CELL);
            var data = new CombatData();
            data.attacker = _target;
            data.animationName = "skill";
            for (int i = 0; i < enemies.Count; i++)
            {
                // Scale drops by 0.15 per earlier hit: 1.0, 0.85, up to 0.10 for the seventh; at i
                // = 7 the value is -0.05, so at most seven enemies are hit.
                var value = 1 - decrease * i;
                if (value <= 0) break;
                var damage = formulas[0].ToDamage(_target.Context);
                damage.IsAOE = true;
                damage.SetScale(value);
                data.affects.Add(new VictimData(enemies[i], damage));
            }
            yield return CombatController.Instance.DoAttack(data);
        }
    }
}
