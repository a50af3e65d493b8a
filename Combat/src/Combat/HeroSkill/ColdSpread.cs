/*
 * Defines a family of hero skills built on CollageSkill, which allows the active only when its
 * collage condition appears among the collages along the map route. CollageSkill also wraps each
 * release so the subclass's SkillEffect is attached to the hero's BeforeBacked event while that
 * release's attack runs. Subclasses set up passives in DoPassive, mostly by subscribing to hero
 * events such as turn start, fight, move or overflow heal, or to a controller event. Most build
 * their active in _DoRelease as CombatData with the "skill" animation and hand it to
 * CombatController.DoAttack. Skills that override DoRelease themselves skip the own-cell check and
 * the SkillEffect hook.
 */
using Combat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.HeroSkill
{
    /// <summary>
    /// Guards this hero against freeze, converts allies' freezes into shield, and freezes the
    /// victim and the area around the hit cell.
    /// </summary>
    public class ColdSpread:CollageSkill
    {
        public override void DoPassive()
        {
            // Set when the passive is applied; nothing in this class sets it back.
            _target.noFreeze = true;
            _target.OnStartTurn += () =>
            {
                if (_target.IsControlled) return;
                foreach (var a in CombatController.Instance.Armies)
                {
                    // Each ally frozen at turn start trades its freeze for a 0.2 percent shield,
                    // skipped while this hero is controlled.
                    if (a.RemoveBuff<Freeze>())
                    {
                        a.AddPercentSHD(0.2f);
                    }
                }
            };
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            var damage = this.formulas[0].ToDamage(_target.Context);
            Debug.Log(CombatController.Instance.Armies.Count);
            // A victim that cannot take Freeze, for example one already frozen, is crit instead.
            damage.isCrit = !affecter.CanAddBuff<Freeze>();
            damage.position = item.position;
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";

            yield return CombatController.Instance.DoAttack(data);
            
        }
        protected override void SkillEffect(Organism org, Damage dag)
        {
            // Nothing is frozen once this hero is destroyed, even while its own attack is still
            // running.
            if (_target.isDestroyed) return;
            // The victim is frozen first, and then each target the range query returns for the hit
            // cell.
            org.AddBuff<Freeze>(1, null);
            // Range targets are keyed on the hit position, so the freeze spreads around the
            // victim, not around the hero.
            foreach (var item in MapController.Instance.GetRangeTargets(dag.position, ItemStatus.Any))
            {
                item.AddBuff<Freeze>(1, null);
            }
        }
    }

    /// <summary>
    /// Consumes Burn from every other organism and boss organ, stacks the total on this hero, and
    /// scales both damage and the resistance debuff by that count.
    /// </summary>
    public class DragonRest:CollageSkill
    {
        /// <summary>
        /// Set by _DoRelease and read by SkillEffect during the attack that follows, so the count
        /// must be taken before DoAttack runs.
        /// </summary>
        private int fireNum = 0;
        public override void DoPassive()
        {
            _target.OnStartTurn += () =>
            {
                // Only the presence of Burn is checked, not its amount, so any Burn gives both
                // buffs.
                if (_target.HasBuff<Burn>())
                {
                    _target.AddBuff<MagicPowerUp>(1, null);
                    _target.AddBuff<ResistanceUp>(1, null);
                }
            };
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            // Only the number from the formula is kept; a new magic Damage is built from it below,
            // so other settings of the formula's Damage are not carried over.
            float dgValue = this.formulas[0].ToDamage(_target.Context).Final();
            // Reset per release so a previous count does not add to this one.
            fireNum = 0;
            foreach (var organism in CombatController.Instance.Organisms)               // 遍历一遍场上的Organism ，消耗生物体的 burn 并且叠加在自己身上
            {
                if (organism == _target) continue;                                      // 跳过自己
                if (organism.RemoveBuff<Burn>())
                {
                    fireNum += 1;
                }
                // Boss organs are scanned as well, so each burning organ adds one more to the
                // count.
                if (organism is Boss)
                {
                   foreach (var organ in (organism as Boss ).Organs)
                   {
                       if (organ.RemoveBuff<Burn>())
                       {
                           fireNum += 1;
                       }
                   }
                }
            }
            // The burns taken from the field are stacked on this hero, who then gains power and
            // resistance at each turn start while burning.
            _target.AddBuff<Burn>(fireNum, null);
            // Every burn consumed adds 15 percent; three burns give 1 + 3 * 0.15 = 1.45 times the
            // base damage.
            dgValue *= (1 + fireNum * 0.15f);
            var damage = Damage.newInstance(dgValue, DamageType.Magic);
            damage.position = item.position;
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";
            
            yield return CombatController.Instance.DoAttack(data);
        }
        protected override void SkillEffect(Organism org, Damage dag) {
            if (_target.isDestroyed) return; 
            // A destroyed victim gets no debuff; with two burns consumed the debuff is added with
            // 3.
            if (!org.isDestroyed)
                org.AddBuff<ResistanceDown>(fireNum + 1, null);                             //添加burn 数量的魔抗下降 plus 1 
        }
    }

    /// <summary>
    /// Passive refreshes debuffs on the organism passed to AfterHurt; the active damages enemies in
    /// a square and heals allies in it.
    /// </summary>
    public class Elegy:CollageSkill
    {
        public override void DoPassive()
        {
            // Runs on every AfterHurt of this hero and resets the buffs of the organism passed in
            // as the victim.
            _target.AfterHurt += (victim, damage) =>
            {
                foreach (var buff in victim.Buffs)
                {
                    // Only debuffs are reset to maxTurn; gains keep their remaining turns.
                    buff.turn = buff.IsDebuff ? buff.maxTurn : buff.turn;
                }
            };
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            Damage damage = this.formulas[0].ToDamage(_target.Context);
            // The heal amount is computed once and shared by every ally in the square.
            float treatV = this.formulas[1].Calculate(_target.Context);
            damage.position = item.position;
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";
            var targets =  MapController.Instance.GetSquareTargets(item.position, ItemStatus.Any, false);
            foreach (var target in targets)
            {
                // Enemies in the square take a separate AOE copy of the damage, and allies are
                // healed by the second formula instead.
                if (target.IsEnemy)
                {
                    var dagClone = damage.Clone();
                    dagClone.IsAOE = true;
                    data.affects.Add(new VictimData(target, dagClone));
                }
                else
                {
                    // Heals are applied immediately while the attack data is built, before
                    // DoAttack runs.
                    _target.Treat(target, treatV);
                }
            }
            yield return CombatController.Instance.DoAttack(data);
        }

    }
    
    /// <summary>
    /// Passive swaps to a separate skeleton for an end-turn animation that debuffs all enemies; the
    /// active steals gains and shield and heals when at risk.
    /// </summary>
    public class EnergyConvert:CollageSkill
    {
        private Spine.Unity.SkeletonDataAsset peopleSkeleton;
        private Spine.Unity.SkeletonDataAsset passiveSkeleton;

        public override void DoPassive()
        {
            // The two skeleton fields are set only inside this callback, and AnimationPassive
            // relies on both of them.
            Singleton<BundleManager>.Instance.Load(BundleConfig.ANIMATION_HERO + _target.Id, bundle =>
            {
                peopleSkeleton = bundle.LoadAsset<Spine.Unity.SkeletonDataAsset>("people_SkeletonData");
                passiveSkeleton = bundle.LoadAsset<Spine.Unity.SkeletonDataAsset>("passive_SkeletonData");
                _target.SetAnimationDataAsset(peopleSkeleton);
            });
            _target.OnEndTurn += () =>
            {
                // The hero is queued at most once per turn end: the break stops at the first gain
                // found.
                foreach (var buff in _target.Buffs)
                {
                    if (buff.IsGain)
                    {
                        CombatController.Instance.EndPassiveAnima.Add(_target);
                        break;
                    }
                }
            };
        }
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            var damage = this.formulas[0].ToDamage(_target.Context); 
            damage.position = item.position;
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";

            yield return CombatController.Instance.DoAttack(data);
        }

        protected override void SkillEffect(Organism org, Damage dag)
        {
            if (_target.isDestroyed) return;
            foreach (var buff in org.Buffs)
            {
                if (buff.IsGain)
                {
                    // The buff is removed from the victim and added to this hero with full turns,
                    // so the stolen gain starts fresh.
                    org.RemoveBuff(buff);
                    
                    buff.turn = buff.maxTurn;
                    _target.AddBuff(buff);
                }
            }

            // The whole shield is moved: the victim drops to zero and this hero gains the same
            // amount.
            var shd = org.shd;
            if(shd > 0)
            {
                org.AddSHD(-shd);
                _target.AddSHD(shd);
            }
            // When this hero is at risk after the steal, it heals half its maxHp; with maxHp 800
            // that is 400.
            if (_target.IsRisk) {
                _target.AddHP(_target.maxHp * 0.5f);
            }
        }

        public override IEnumerator AnimationPassive()
        {
            _target.SetAnimationDataAsset(passiveSkeleton);
            // Saved so the sorting order can be restored after the clip.
            var oldLayer = _target.skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder;
            _target.skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder = 10;
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "passive", false);
            // The passive plays centred on the screen above other sprites; order and position are
            // restored once it finishes.
            _target.skeletonAnimation.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0); 
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            _target.skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder = oldLayer;
            _target.SetAnimationDataAsset(peopleSkeleton);
            // The hero is snapped back to its parent's origin by local position, not to the world
            // spot it had before.
            _target.skeletonAnimation.transform.localPosition = Vector3.zero;
            // Bosses are debuffed along with each of their organs.
            foreach (var enemy in CombatController.Instance.Enemies)
            {
                enemy.AddBuff<AttackDown>(1, null);
                enemy.AddBuff<MagicPowerDown>(1, null);
                if (enemy is Boss) {
                    foreach (var item in (enemy as Boss).Organs) {
                        item.AddBuff<AttackDown>(1, null);
                        item.AddBuff<MagicPowerDown>(1, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passive turns values passed to DpsDelegates into shield and gains Focus when damaged; the
    /// active gives every ally Defend.
    /// </summary>
    public class KingdomShine:CollageSkill
    {
        public override void DoPassive()
        {
            _target.DpsDelegates += (val) =>
            {
                // Half of each value passed to DpsDelegates becomes shield.
                _target.AddSHD(val * 0.5f);
            };
            _target.AfterDamaged += (damage) =>
            {
                // One Focus is added on every AfterDamaged event.
                _target.AddBuff<Focus>(1);
            };
        }

        protected override IEnumerator _DoRelease(Organism affecter, Item item)
        {
            Damage damage = this.formulas[0].ToDamage(_target.Context);  
            damage.position = item.position;
            var data = new CombatData(_target,affecter, damage);         
            data.animationName = "skill";
            
            yield return CombatController.Instance.DoAttack(data);                   
        }

        protected override void SkillEffect(Organism org, Damage dag)
        {
            if (_target.isDestroyed) return;
            // Every ally in Armies gets Defend; the org and dag parameters are not used.
            foreach (var character in CombatController.Instance.Armies)
            {
                character.AddBuff<Defend>(1);
            }
        }
    }
    
    /// <summary>
    /// Passive survives a deadly hit with Immortal and changes the active's damage type from then
    /// on; the active also hits the cell beyond the victim.
    /// </summary>
    public class Massacre:CollageSkill
    {
        private bool isImmortal = false;
        public override void DoPassive()
        {
            _target.OnDeadly += () =>
            {
                //消耗被动
                CombatController.Instance.DamagePassiveAnima.Add(_target);
                // After the first deadly hit the flag stays set, so every later release deals Pure
                // damage.
                isImmortal = true;
                // Immortal is added on every deadly hit, not only the first.
                _target.AddBuff<Immortal>(1);
            };
        }

        public override IEnumerator AnimationPassive()
        {
            //被动动画
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "passive", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
        }

        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            var dgValue = this.formulas[0].ToDamage(_target.Context).Final();
            // Physical before the first deadly hit and Chaos after it; only the formula's number
            // is kept.
            var damageType = isImmortal ? DamageType.Chaos : DamageType.Physics;
            var damage = Damage.newInstance(dgValue, damageType);
            damage.position = item.position;
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";

            // The target one step past the victim along the attack direction also takes an AOE
            // copy.
            var dir = item.position - _target.Position;
            // With the hero at (0,0) and the victim at (1,0), dir is (1,0) and the extra cell is
            // (2,0); a victim at (2,0) gives dir (2,0) and the cell (4,0).
            Item nextItem = MapController.Instance.GetItem(item.position + dir);
            // An off-map cell or an empty one adds nothing.
            if(nextItem != null && nextItem.Body != null)
            {
                var dagClone = damage.Clone();
                dagClone.IsAOE = true;
                data.affects.Add(new VictimData(nextItem.Body, dagClone));
            }

            yield return CombatController.Instance.DoAttack(data);
        }
    }
    
    /// <summary>
    /// Passive turns overflow healing into shield and imprisons neighbouring enemies; the active
    /// passes all of this hero's debuffs to the victim.
    /// </summary>
    public class NewBorn:CollageSkill
    {
        public override void DoPassive()
        {
            // Each time it fires, the whole overflow value becomes shield and every enemy
            // neighbour gets Imprison.
            _target.OverflowTreat += (val) =>
            {
                _target.AddSHD(val);
                foreach (var item in _target.GetNeibors(ItemStatus.Enemy, false))
                {
                    item.AddBuff<Imprison>(1);
                }
            };
        }

        protected override IEnumerator _DoRelease(Organism affecter, Item item)
        {
            Damage damage = this.formulas[0].ToDamage(_target.Context);  
            damage.position = item.position;
            var data = new CombatData(_target,affecter, damage);         
            data.animationName = "skill";
            
            yield return CombatController.Instance.DoAttack(data);         
        }

        protected override void SkillEffect(Organism org, Damage dag) {
            if (_target.isDestroyed) return;
            // i only advances on non-debuffs, because removing the current entry shifts the next
            // one into index i.
            for (int i = 0; i < _target.Buffs.Count; )
            {
                if (_target.Buffs[i].IsDebuff)
                {
                    _target.Buffs[i].turn = _target.Buffs[i].maxTurn;
                    // A clone at full turns goes to the victim before the original leaves this
                    // hero.
                    var buff = _target.Buffs[i].Clone();
                    org.AddBuff(buff);
                    _target.RemoveBuff(_target.Buffs[i]);
                  
                }
                else
                {
                    i++;
                }
            }
        }
    }
    
    public class Rush : CollageSkill
    {
        /// <summary>
        /// Only used inside _DoRelease; it holds the cell the victim is pushed to, or null when
        /// there is none.
        /// </summary>
        private _Vector repelAt = null;
        public override void DoPassive() 
        {
             
            _target.OnFight += (victim,damage) =>
            {
                // Every fight adds the second formula's final value as physical damage.
                damage.physic += formulas[1].ToDamage(_target.Context).Final() ;
            };
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            repelAt = affecter.RepelledAt(_target.Position);
            var damage = formulas[0].ToDamage(_target.Context);
            // A victim that cannot be pushed back is crit in place; otherwise this hero blinks to
            // the repel cell and the hit lands there.
            if (repelAt == null)
            {
                damage.isCrit = true;
                damage.position = item.position;
            }
            else
            {
                var nextItem = MapController.Instance.GetItem(repelAt);
                (affecter as Character).Blink(nextItem, false);              // 快进过去 
                // The damage is placed at the repel cell rather than the clicked cell.
                damage.position = repelAt;
            }

            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";
            
            yield return CombatController.Instance.DoAttack(data);
        }
    }
    
    /// <summary>
    /// Passive gives Recovery on damage and on debuff; the active shares this hero's gains with all
    /// other heroes and then makes a normal attack.
    /// </summary>
    public class ShareLife:CollageSkill
    {
        public override void DoPassive()
        {
            // Damage and debuffs each add one Recovery through separate handlers.
            _target.OnDamaged += (d) =>
            {
                _target.AddBuff<Recovery>(1);
            };

            _target.OnDebuff += (b) =>
            {
                _target.AddBuff<Recovery>(1);
            };
        }
        
        /// <summary>
        /// DoRelease is overridden here, so CollageSkill's own-cell check and SkillEffect hook are
        /// not used.
        /// </summary>
        protected override IEnumerator DoRelease(Item item)
        {          
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            
            foreach (var hero in CombatController.Instance.Heroes)
            {
                if (hero == _target) continue;
                // Each other hero gets a full-turn clone of each gain this hero has, plus
                // Symbiotic tied to this hero.
                foreach (var buff in _target.Buffs)
                {
                    if (buff.IsGain)
                    {
                        BaseBuff nextBuff = buff.Clone();
                        nextBuff.turn = buff.maxTurn;
                        hero.AddBuff(nextBuff);
                    }
                }
                hero.AddBuff<Symbiotic>(1, _target);
            }
            // The normal attack runs only when HasBody(true) holds for the clicked cell, after all
            // buffs have been shared.
            if (item.HasBody(true))
            {
                var damage = _target.NormalDamage;
                damage.position = item.position;
                var data = new CombatData(_target, item.Body, damage);
                data.victim = new VictimData(item.Body,damage);
                yield return CombatController.Instance.DoAttack(data);
            }

        }
    }
    
    /// <summary>
    /// Passive gives MagicWeapon to neighbouring allies at each turn start; the active marks the
    /// victim with SpiritMark.
    /// </summary>
    public class SpiritBoom:CollageSkill
    {
        public override void DoPassive()
        {
            _target.OnStartTurn += () =>
            {
                if (_target.IsControlled) return;
                foreach (var neibor in _target.GetNeibors(ItemStatus.Army, true))
                {
                    neibor.AddBuff<MagicWeapon>(1, _target);
                }
            };
        }

        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            Damage damage = this.formulas[0].ToDamage(_target.Context);  
            damage.position = item.position;
            var data = new CombatData(_target,affecter, damage);         
            data.animationName = "skill";
            
            yield return CombatController.Instance.DoAttack(data);         
        }
        
        protected override void SkillEffect(Organism org, Damage dag)
        {
            if (_target.isDestroyed) return;
            org.AddBuff<SpiritMark>(1, _target);
        }
    }

    public class SturdyBarriers : CollageSkill
    {   
        /// <summary>
        /// Stored layers: added to by the move handler, read and cleared by the fight handler, and
        /// shown through GetSkillDatas.
        /// </summary>
        private int _layer = 0;
        private const float val = 0.15f;        
        public override List<SkillData> GetSkillDatas()
        {
            var list = base.GetSkillDatas();

            // The passive icon needs its layer count to show the stored layers.
            list[1].layer = _layer;     // 被动图标在显示时，需要刷新显示 
            return list;
        }
        public override void DoPassive() {
            // The layer count is the number of Left collages moved since the last fight; each
            // layer adds 15 percent, so three layers give 1.45 times, and then it resets.
            _target.spurt++;
            _target.OnFight += (victim, damage) => {
                damage.SetScale(1 + _layer * val);
                _layer = 0;
            };
            _target.OnMove += (collages) => {          
                foreach (var item in collages)
                    _layer += item == (Collage)4 ? 1 : 0;
            };
            // With this false, CollageSkill.DoActive also stops showing the attack edge.
            _target.canMoveAtk = false;
        }

        /// <summary>
        /// The clicked cell is ignored; the release only plays the clip and adds a percent shield
        /// of 1, five times what ColdSpread's passive gives.
        /// </summary>
        protected override IEnumerator DoRelease(Item item)
        { 
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            _target.AddPercentSHD(1);
        }
    }
    
    public class Suppress:CollageSkill
    {
        public override void DoPassive()
        {
            // This handler is attached to a controller event, so UnPassive must remove it or it
            // keeps firing after the passive ends.
            CombatController.Instance.Attack += Support;
        }
        public override void UnPassive()
        {
            CombatController.Instance.Attack -= Support;
        }

        private IEnumerator Support(Organism attacker, Organism victim)
        {
            // A controlled hero never follows up.
            if (_target.IsControlled) yield break;
            // Follows up only on other heroes' attacks on living victims, and only when AttackAt
            // finds a position to strike from.
            if (attacker != _target && attacker is Hero && !victim.isDestroyed)
            {
                var retPos = _target.AttackAt(victim);
                if (retPos != null)
                {
                    // The half-second pause separates the follow-up from the attack that triggered
                    // it.
                    yield return new WaitForSeconds(0.5f);
                    Damage damage = _target.NormalDamage;
                    damage.position = retPos; 
             
                    CombatData data = new CombatData(_target, victim, damage);
                    yield return CombatController.Instance.DoAttack(data);
                }
            }

            yield return 0;
        }
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            Damage damage = this.formulas[0].ToDamage(_target.Context);    
      
            // The crit happens only when HitBack returns null.
            damage.isCrit = affecter.HitBack(_target) == null;
            damage.position = item.position;
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";

            yield return CombatController.Instance.DoAttack(data);
        }
    }

    public class SwordAttack:CollageSkill
    {
        public override void DoPassive()
        {
            _target.OnFight += (victim,damage) =>  
            {
                // Every fight gives the victim Mockery, with this hero passed as the second
                // argument.
                victim.AddBuff<Mockery>(1, _target);
            };
         
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            Damage damage = this.formulas[0].ToDamage(_target.Context);    
            // Crit when the victim cannot take Vertigo, the same test ColdSpread uses with Freeze.
            damage.isCrit = !affecter.CanAddBuff<Vertigo>();
            damage.position = item.position; 
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";

            yield return CombatController.Instance.DoAttack(data);           
        }

        protected override void SkillEffect(Organism org, Damage dag)
        {
            org.AddBuff<Vertigo>(1, null);
        }
    }

    public class SwordMaster:CollageSkill
    {
       
        
        public override void DoPassive()
        {
            _target.OnFight += (victim,damage) =>
            {
                victim.AddBuff<Injury>(1, null); 
            };
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            Damage damage = this.formulas[0].ToDamage(_target.Context); 
            
            damage.position = item.position;
            // The victim cannot strike back at this hero.
            damage.canHitBack = false;                   // 不可被反击        
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";

            yield return CombatController.Instance.DoAttack(data);          
        }
    }

    public class TreatBoundary : CollageSkill
    {
        public override void DoPassive()
        {
            _target.OnStartTurn += () =>
            {
                if (_target.IsControlled) return;
                foreach (var character in _target.GetNeibors(ItemStatus.Army, false))
                {
                    character.RemoveBuffs(true);
                }
            };
        }
    
        /// <summary>
        /// The normal attack, if any, runs before the skill clip, and the heal runs after it.
        /// </summary>
        protected override IEnumerator DoRelease(Item item)
        {
            if (item.HasBody(true))
            {
                var dmg = _target.NormalDamage;dmg.position = item.position;
                var data = new CombatData(_target, item.Body, dmg);
                yield return CombatController.Instance.DoAttack(data);
            }
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "skill", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            var bodies = CombatController.Instance.Armies;
            // The heal value is computed once for all allies.
            float treatValue = formulas[0].Calculate(_target.Context);

            foreach (var body in bodies)
            {
                _target.Treat(body, treatValue);
                // Every ally in Armies is healed and given Recovery, whether or not a body was
                // attacked.
                body.AddBuff<Recovery>(1);
            }

        }
    }

    public class WildSpirit : CollageSkill
    {    
        /// <summary>
        /// Current form: 0 before any release, then 1 to 3.
        /// </summary>
        int status;
        Spine.Unity.SkeletonDataAsset selfSkeleton;
        Spine.Unity.SkeletonDataAsset hornSkeleton;
        Spine.Unity.SkeletonDataAsset lionSkeleton;
        Spine.Unity.SkeletonDataAsset turtleSkeleton;
        public override void DoPassive()
        {
            // Until this callback runs, the four skeleton fields are null, and DoShape passes them
            // to SetAnimationDataAsset.
            Singleton<BundleManager>.Instance.Load(BundleConfig.ANIMATION_HERO + _target.Id, bundle =>
            {
                selfSkeleton = bundle.LoadAsset<Spine.Unity.SkeletonDataAsset>("none_SkeletonData");
                hornSkeleton = bundle.LoadAsset<Spine.Unity.SkeletonDataAsset>("horn_SkeletonData");
                lionSkeleton = bundle.LoadAsset<Spine.Unity.SkeletonDataAsset>("lion_SkeletonData");
                turtleSkeleton = bundle.LoadAsset<Spine.Unity.SkeletonDataAsset>("turtle_SkeletonData");
                _target.ChangeAnimation(selfSkeleton);
            });
        }

        protected override IEnumerator DoRelease(Item item)
        {
            // Cycles forms 1, 2, 3, then back to 1; the first release turns off status 0, which
            // matches no case.
            int nextStatus = status == 3 ? 1 : status + 1;
            // The old form is turned off before the new one is turned on, so the stat changes of
            // two forms never stack.
            DoShape(status, false);
            DoShape(nextStatus, true);
            // Clearing the tracks first makes AddAnimation with delay 0 start the skill clip at
            // once instead of queuing it behind the current one.
            _target.skeletonAnimation.state.ClearTracks();
            var entry = _target.skeletonAnimation.state.AddAnimation(0, "skill", false, 0);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            // The form advances only after the clip completes.
            status = nextStatus;
            if (item.HasBody(true))
            {
                var damage = _target.NormalDamage;
                damage.position = item.position;
                var data = new CombatData(_target, item.Body, damage);
                yield return CombatController.Instance.DoAttack(data);
            }
            // Idle is queued to loop after the attack.
            _target.skeletonAnimation.state.AddAnimation(0, "idle", true, 0);
        }
        void DoShape(int shape,bool isOn)
        {
            // Called twice per release, once for the off form and once for the on form.
            _target.ReAction();           
            switch (shape)
            {             
                case 1:                                                                            // 技能1
                    // The on and off branches must stay symmetric, because each release removes
                    // the old form before adding the next.
                    _target.atkAdd += isOn ? 50 : -50;                                             // 加攻 加固定数值
                    if (isOn) {
                        _target.OnFight += Lion;
                        _target.SetAnimationDataAsset(lionSkeleton);
                    } else
                        _target.OnFight -= Lion;
                    break;
                case 2:                                                                            // 技能2 增加 硬抗特性，加固定数值，不随等级改变
                    // Form 2 adds 50 armour and 50 resistance, and turning it off subtracts the
                    // same.
                    _target.arm += isOn ? 50 : -50;
                    _target.res += isOn ? 50 : -50;
                    if (isOn) {
                        _target.OnAttacked += Tortoise;
                        _target.SetAnimationDataAsset(turtleSkeleton);
                    } else
                        _target.OnAttacked -= Tortoise;                  
                    break;
                case 3:                                                                            // 技能3
                    if (isOn) {
                        // Form 3 changes no stats; at each turn start it adds this hero to
                        // TurnPassiveAnima, and the neighbour heal lives in AnimationPassive.
                        _target.OnStartTurn += ElephantTreat;
                        _target.SetAnimationDataAsset(hornSkeleton);
                    } else
                        _target.OnStartTurn -= ElephantTreat;
                    break;
            }
        }
        void ElephantTreat() {
            CombatController.Instance.TurnPassiveAnima.Add(_target);
        }
        public override IEnumerator AnimationPassive()
        {
            //被动动画
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "passive", false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
            foreach (var neibor in _target.GetNeibors(ItemStatus.Army, true))
            {
                // The heal is a percentage of each neighbour's maxHp; a formula value of 20 heals
                // 20 percent.
                var treat = formulas[0].Calculate(_target.Context) / 100 * neibor.maxHp;
                _target.Treat(neibor, treat);
            }
        }

        void Lion(Organism victim, Damage damage)
        {
            victim.AddBuff<Bleed>(1, _target);
        }
        void Tortoise(Organism attacker,Damage damage)
        {
            _target.AddBuff<ArmorUp>(1);
        }
    }
    
    public class WindArrow:CollageSkill
    {
        public override void DoPassive()
        {
            _target.OnMove += (collages) =>
            {
                // A move through three or more collages adds a None collage.
                if (collages.Count >= 3)
                {
                    CollageController.Instance.AddCollage(Collage.None);
                }
            };
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            CombatData data = new CombatData();
            data.attacker = _target;
            data.animationName = "skill";
            var damage = this.formulas[0].ToDamage(_target.Context);
            // data starts empty, so only the bodies the square query returns are hit, each with
            // its own AOE copy.
            var bodys = MapController.Instance.GetSquareTargets(item.position, ItemStatus.Any, true);
            foreach (var body in bodys)
            {
                var dagClone = damage.Clone();
                dagClone.IsAOE = true;
                data.affects.Add(new VictimData(body, dagClone));
            }
            yield return CombatController.Instance.DoAttack(data);
        }
    }
    /// <summary>
    /// Base for skills whose active depends on a collage sequence along the movement route and
    /// whose SkillEffect runs only during their own release.
    /// </summary>
    public abstract class CollageSkill : BaseSkill
    {
        /// <summary>
        /// CanActive indexes this array, so it must be set and non-empty before that check runs.
        /// </summary>
        public Collage[] condition = null;      //使用的条件不带breach 

        public override List<SkillData> GetSkillDatas()
        {
            var list = base.GetSkillDatas();
            // list[0] is expected to be a HeroSkillData, and this is where the condition is
            // published for display.
            var activeData = list[0] as HeroSkillData;
            activeData.collages = condition;
            return list;
        }

        protected override void DoActive(Item item)
        {
            // The edge is shown only for heroes that can move and attack.
            if(_target.canMoveAtk)
                 MapController.Instance.ShowEdge(item.position, _target.atkR);         
        }

        /// <summary>
        /// Slides a start index j over the route's collages and counts matches i from there; a
        /// mismatch moves j on and resets i. With condition [A,B] and collages [C,A,B], j=0 fails
        /// on C, j=1 matches A then B, i reaches 2 and the result is true.
        /// </summary>
        public override bool CanActive()
        {
            // Only as many collages as the route has steps are fetched.
            var routeNum = MapController.Instance.Route.Count;
            var collages = CollageController.Instance.GetCollages(routeNum);
            int i = 0, j = 0;
            while (j < collages.Count)
            {
                if (collages[j + i] == condition[i])
                {
                    i++;
                    if (i >= condition.Length || j + i >= routeNum)
                    {
                        break;
                    }
                }
                else
                {
                    j++;
                    i = 0;
                }
            }
            // True only when the full condition matched; with a partial match at the route end, i
            // stays short of condition.Length.
            return i == condition.Length;

        }

        /// <summary>
        /// The default releases nothing, so a subclass that overrides neither this nor DoRelease
        /// has no active effect.
        /// </summary>
        protected virtual IEnumerator _DoRelease(Organism affecter,Item item) { yield return 0; }

        protected override IEnumerator DoRelease(Item item)
        {
            // A release on the hero's own cell does nothing, so SkillEffect is never hooked.
            if (item.Body == _target) yield break;
            // SkillEffect is hooked only while this release's attack runs, so other attacks by the
            // hero never trigger it.
            _target.BeforeBacked += SkillEffect;
            yield return _DoRelease(item.Body, item);
            _target.BeforeBacked -= SkillEffect;
        }
    }
}
