/*
 * Grid-based combatant built on Organism. It tracks the map tile (Item) it stands on and keeps
 * that tile's Body pointing back at it. Each frame it draws a two-part health and shield bar, and
 * it keeps buff icons in step with its buffs. It moves, attacks, gets pushed or blinks by querying
 * the MapController and CombatController singletons. Moves run as coroutines that walk an
 * enumerator of tiles and then call SetItem and DoTrigger, so the destination tile reacts once the
 * character arrives. Attack and hit-back reach are read from atkR as a bit mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat
{
    public abstract class Character : Organism
    {
        /// <summary>
        /// Bar segments that Update resizes every frame; their sibling order decides which one is
        /// drawn underneath.
        /// </summary>
        public RectTransform bloodRT;
        public RectTransform shieldRT;
        public GameObject buffGO;
        public GameObject debuffGO;

        protected Item _item;
        public int moveRange = 3;
        public MoveAttr moveAttr = MoveAttr.All;

        /// <summary>
        /// Reports 0 while canMove is false, so range checks need no separate flag test.
        /// </summary>
        public int MoveRange { get { return canMove ? moveRange : 0; } }
        public Item Item { get { return _item; } }
        /// <summary>
        /// Reads through _item, so it throws a NullReferenceException until SetItem has given the
        /// character a tile.
        /// </summary>
        public _Vector Position { get { return _item.position; } }

        private const float BLOOD_WIDTH = 103f;

        protected Character() { }

        /// <summary>
        /// Tests bit 0 of atkR: atkR 3 counts as melee, atkR 2 does not.
        /// </summary>
        public bool IsMelee { get { return (atkR & 1) > 0; } }

        /// <summary>
        /// Subscribing keeps the icons in sync with later buff changes, and the direct call sets
        /// them for buffs already present.
        /// </summary>
        void Start()
        {
            OnBuffChanged += ChangeBuff;
            ChangeBuff();
        }
        void Update()
        {
            // The bar's total width is BLOOD_WIDTH scaled by whichever of hp or shd is larger.
            // That larger segment is moved first among its siblings so it is drawn beneath the
            // shorter one. On a tie, the shield branch runs.
            float bloodWidth = BLOOD_WIDTH;
            if (hp > shd)
            {
                bloodWidth *= HpScale;
                bloodRT.SetAsFirstSibling();
            }
            else
            {
                bloodWidth *= ShdScale;
                shieldRT.SetAsFirstSibling();
            }
            // With hp and shd both zero, totals is zero and both widths are 0.
            float totals = hp + shd;
            // Width is split by share: hp 60 and shd 40 give the blood segment 0.6 × bloodWidth
            // and the shield 0.4 × bloodWidth, where bloodWidth is 103 × HpScale because hp is
            // larger.
            float hpWidth = totals > 0 ? hp / totals * bloodWidth : 0;
            bloodRT.sizeDelta = new UnityEngine.Vector2(hpWidth, 0);
            float shdWidth = totals > 0 ? shd / totals * bloodWidth : 0;
            shieldRT.sizeDelta = new UnityEngine.Vector2(shdWidth, 0f);
        }

        private void ChangeBuff()
        {
            // The loop stops as soon as both kinds are found; an empty buff list hides both icons.
            bool isGain = false;
            bool isDebuff = false;
            foreach (var buff in _buffs)
            {
                if (buff.IsGain) { isGain = true; }
                if (buff.IsDebuff) { isDebuff = true; }
                if (isGain & isDebuff) { break; }
            }
            buffGO.SetActive(isGain);
            debuffGO.SetActive(isDebuff);
        }

        /// <summary>
        /// The old tile's Body is cleared only if it still refers to this character, so a tile
        /// already claimed by another occupant is left alone. Passing null detaches the character
        /// without giving it a new tile.
        /// </summary>
        public void SetItem(Item item)
        {
            if (_item != null && _item.Body == this) { _item.Body = null; }
            _item = item;
            if (_item != null) { _item.Body = this; }
        }

        /// <summary>
        /// Needs a current tile; the tile's trigger runs before its event.
        /// </summary>
        public void DoTrigger()
        {
            _item.DoTrigger();
            _item.DoEvent();
        }

        /// <summary>
        /// A character that did not act this turn still fires its tile's trigger. When endRisk is
        /// on, a non-enemy for which IsRisk holds dies immediately.
        /// </summary>
        public override void EndTurn()
        {
            base.EndTurn();
            if (!isActioned) { DoTrigger(); }               //结束了回合不行动则踩触发
            if (CombatController.Instance.endRisk)
            {
                if (IsRisk)
                {
                    if (!IsEnemy)
                    {
                        SuddenDie();                    //濒死
                    }
                }
            }
        }

        /// <summary>
        /// Computes where a push from pos would land without moving anything: one ToDirection step
        /// from Position, pointing away from pos. It returns null while noControlCount is positive,
        /// when no tile exists there, or when that tile will not accept this character.
        /// </summary>
        public override _Vector RepelledAt(_Vector pos)
        {
            if (noControlCount > 0) { return null; }
            _Vector dir = (Position - pos).ToDirection();
            _Vector cPos = Position + dir;
            Item citem = MapController.Instance.GetItem(cPos);
            if (citem != null)
            {
                return citem.IsOccupiable(this) ? cPos : null;
            }
            return null;
        }

        /// <summary>
        /// Waits one second before moving only when there is a target. isActioned is set only when
        /// both path and target are given, so move-only or attack-in-place calls leave it
        /// unchanged. DoTrigger runs last, on the tile where the walk ended.
        /// </summary>
        public IEnumerator DoAction(IEnumerator<Item> path, Item target)
        {
            if (target != null)
            {
                yield return new WaitForSeconds(1f);
            }
            yield return Move(path);        //开始行动
            if (target != null)
            {
                Damage damage = NormalDamage;           //发起普通攻击
                damage.position = target.position;
                CombatData data = new CombatData();
                data.attacker = this;
                data.victim = new VictimData(target.Body, damage);
                yield return CombatController.Instance.DoAttack(data);
            }
            if (path != null && target != null)
            {
                this.isActioned = true;
            }
            DoTrigger();
        }

        /// <summary>
        /// Consumes the enumerator, lerping to each tile over about `time` seconds: rate = 1/time,
        /// so at 0.2 s and 60 fps i grows by about 0.083 per frame, roughly 12 frames per tile.
        /// Vector3.Lerp clamps i above 1, so each step ends exactly on the tile. Only the final
        /// tile goes to SetItem; tiles passed through never get Body set. A null or empty path
        /// leaves the character where it is.
        /// </summary>
        public IEnumerator Move(IEnumerator<Item> path, float time = .2f)
        {
            if (path != null)
            {
                Item currentI = null;
                while (path.MoveNext())
                {
                    currentI = path.Current;
                    Vector3 dst = currentI.transform.position;
                    Vector3 src = transform.position;
                    float rate = 1.0f / time;
                    for (float i = 0.0f; i < 1.0f;)
                    {
                        i += Time.deltaTime * rate;
                        transform.position = Vector3.Lerp(src, dst, i);
                        yield return null;
                    }
                }
                if (currentI != null) { SetItem(currentI); }
            }
        }

        /// <summary>
        /// Teleports within one call, with no coroutine. The destination tile's trigger fires here
        /// only when isActive is false.
        /// </summary>
        public void Blink(Item item, bool isActive = true)
        {
            if (item == null) { return; }               //没有目的地
            transform.position = item.transform.position;
            SetItem(item);
            if (!isActive) { DoTrigger(); }
        }

        /// <summary>
        /// With isContains, the caller is appended to the list MapController returned.
        /// </summary>
        public List<Organism> GetNeibors(ItemStatus status = ItemStatus.Enemy, bool isContains = false)
        {
            List<Organism> neibors = MapController.Instance.GetRangeTargets(Position, status);
            if (isContains) { neibors.Add(this); }
            return neibors;
        }
        public override bool HasNeighbor(bool isEnemy = true)
        {
            return MapController.Instance.HasNeighbor(Position, isEnemy);
        }

        /// <summary>
        /// Returns the position to strike, or null when nothing is within atkR or the target is
        /// none of Character, Boss or Organ. For a Boss, each occupied position is tried in turn
        /// and the first in range wins.
        /// </summary>
        public override _Vector AttackAt(Organism target)
        {
            if (target is Character)
            {
                Character character = target as Character;
                if(Position.InScope(character.Position, atkR)) { return character.Position; }
            }
            else if (target is Boss)
            {
                Boss boss = target as Boss;
                foreach (_Vector v in boss.GetPostions)
                {
                    if(Position.InScope(v,atkR)) { return v; }
                }
            }
            else if (target is Organ)
            {
                Organ organ = target as Organ;
                if(Position.InScope(organ.Position, atkR)) { return organ.Position; }
            }
            return null;
        }

        /// <summary>
        /// Once base allows a counter, any positive backNoRange removes the range check; otherwise
        /// the BDistance result must share a bit with atkR.
        /// </summary>
        public override bool CanHitBack(_Vector pos)
        {
            if (!base.CanHitBack(pos)) { return false; }
            return backNoRange > 0 || (pos.BDistance(Position) & atkR) > 0;
        }

        /// <summary>
        /// Does not consult the base check: it blocks only on cantActionCount or blindness, then
        /// applies the same range rules to the two given positions.
        /// </summary>
        public override bool CanHitBack(_Vector posA, _Vector posB)
        {
            if (cantActionCount > 0||isBlind) { return false; }
            return backNoRange > 0 || posA.InScope(posB, atkR);
        }

        /// <summary>
        /// Uses the same target dispatch as AttackAt but tests each position with CanHitBack.
        /// </summary>
        public override _Vector HitBack(Organism organism)
        {
            if (organism is Character)
            {
                Character character = organism as Character;
                if (CanHitBack(character.Position)) { return character.Position; }
            }
            else if (organism is Organ)
            {
                Organ organ = organism as Organ;
                if (CanHitBack(organ.Position)) { return organ.Position; }
            }
            else if (organism is Boss)
            {
                Boss boss = organism as Boss;
                foreach (_Vector v in boss.GetPostions)
                {
                    if (CanHitBack(v)) { return v; }
                }
            }
            return null;
        }

        /// <summary>
        /// With dieBoom on, a non-enemy's death deals maxHp / 2 magic damage to each enemy in range
        /// (maxHp 300 gives 150 each). The tile's Body is then cleared so the map no longer reports
        /// the character there.
        /// </summary>
        public override void SuddenDie()
        {
            base.SuddenDie();
            if (CombatController.Instance.dieBoom && !IsEnemy)  //如果开通了死亡爆炸 并且 其阵营为“我“ 触发
            {
                List<Organism> targets = MapController.Instance.GetRangeTargets(Position, ItemStatus.Enemy);
                foreach (Organism target in targets)
                {
                    target.Damaged(Damage.newInstance(maxHp / 2f, DamageType.Magic));
                }
            }
            _item.Body = null;
        }

        /// <summary>
        /// A null pos falls back to the current Position, letting callers evaluate a spot the
        /// character is not standing on yet.
        /// </summary>
        public List<Organism> GetAttackTargets(_Vector pos = null)
        {
            pos = pos == null ? Position : pos;
            return MapController.Instance.GetAttackTargets(pos, atkR, !IsEnemy);
        }
        public List<Item> GetAttackItems(_Vector pos = null)
        {
            pos = pos == null ? Position : pos;
            return MapController.Instance.GetAttackItems(pos, atkR, !IsEnemy);
        }
    }
}
