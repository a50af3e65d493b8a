/*
 * Player-side character (PropertyCopy marks it Army) that adds a reflection-built skill, equipment
 * attributes and a one-action-per-turn cycle to Character. PropertyCopy loads it from a VHero and
 * builds its skill through SetSkill, while SetAttribute folds EquipAttr values into Organism
 * fields and the activation flags. A turn runs DoSkill, then DoAction, then _MoveAndAttack. That
 * coroutine walks the confirmed route, consumes the collages on it and hands them to OnMove,
 * releases the skill or a normal attack, then greys the hero through EndGrey. EndTurn calls
 * ReAction to clear isActioned and restore the sprite.
 */
using Combat.HeroSkill;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using View;

namespace Combat
{
    public class Hero : Character
    {
        public CharacterType characterType;             //攻击类型
        public Collage collage;                         //集图
        public BaseSkill skill;                         //技能
        public bool canMoveAtk = true;               //可以行动攻击
        /// <summary>
        /// Hurt feeds TotalDamage and Treat feeds ValidTreat, each truncating float amounts to int.
        /// </summary>
        public int TotalDamage { get; set; }            //历史输出
        public int ValidTreat { get; set; }             //有效治疗
        public int InvalidTreat { get; set; }           //无效治疗
        /// <summary>
        /// Receives the collages consumed along the route; InitAttribute subscribes the handler
        /// that applies their effects.
        /// </summary>
        public Action<List<Collage>> OnMove;            //行动移动以后
        public override bool CanAction
        {
            get
            {
                // isActioned is tested first, so a hero that has acted reports false whatever the
                // base rules say.
                return !isActioned && base.CanAction;
            }
        }
        /// <summary>
        /// Set by _MoveAndAttack when the action targeted something other than this hero; the next
        /// End or Complete event of the animation state calls EndGrey and clears it.
        /// </summary>
        private bool canGrey;

        /// <summary>
        /// Undoes EndGrey: clears isActioned, restores the normal colour and unfreezes the
        /// animation.
        /// </summary>
        public void ReAction()
        {
            isActioned = false;
            skeletonAnimation.Skeleton.SetColor(UnityEngine.Color.white);
            skeletonAnimation.timeScale = 1;
        }

        public override List<SkillData> GetSkillDatas()
        {
            return skill.GetSkillDatas();
        }

        public override void SetAnimationDataAsset(Spine.Unity.SkeletonDataAsset dataAsset)
        {
            base.SetAnimationDataAsset(dataAsset);
            // Both events are hooked. Whichever fires first with canGrey set calls EndGrey and
            // resets the flag, so greying happens once per action. Each call of this method adds
            // another pair of handlers.
            skeletonAnimation.state.End += (t) => { if (canGrey) { EndGrey(); } canGrey = false; };
            skeletonAnimation.state.Complete += (t) => { if (canGrey) { EndGrey(); } canGrey = false; };
        }

        #region 属性化

        protected override void InitAttribute()
        {
            base.InitAttribute();
            // With dieMaxHpMagic, death deals a full maxHp of magic damage to each enemy in range.
            OnDie += () =>
            {
                if (dieMaxHpMagic)
                {
                    List<Organism> targets = MapController.Instance.GetRangeTargets(Position, ItemStatus.Enemy);
                    foreach (Organism target in targets)
                    {
                        target.Damaged(Damage.newInstance(maxHp, DamageType.Magic));
                    }
                }
            };
            // Sword collages add swordScale to tempDamegeScale, which _MoveAndAttack resets after
            // the release. Scrolls grant energy and shields add percent shield, one application
            // per collage. Hearts are only counted inside the loop, and collageNums tallies every
            // type.
            OnMove += (List<Collage> collages) =>
            {
                Dictionary<Collage, int> collageNums = new Dictionary<Collage, int>();
                int heartNum = 0;
                collages.ForEach((collage) =>
                {
                    if (collage == Collage.Heart) { heartNum++; }
                    else if (collage == Collage.Sword) { tempDamegeScale += CombatController.Instance.swordScale; }      //集剑
                    else if (collage == Collage.Scroll) { CombatController.Instance.AddEnergy(CombatController.Instance.scrollEnergy); }     //卷轴技能
                    else if (collage == Collage.Shield) { AddPercentSHD(CombatController.Instance.shieldScale); }               //增加护盾

                    if (!collageNums.ContainsKey(collage)) { collageNums[collage] = 0; }
                    collageNums[collage]++;
                });
                // Heart effects apply together after the loop. For example, drugFixedHP 10,
                // heartScale 0.05 and maxHp 400 give a value of 30, so 3 hearts heal 90 and grant
                // drugEnergy × 3. The return under noMedicinal leaves only this handler, skipping
                // healing, energy, toxic buffs and catalysis.
                if (heartNum > 0)                   //加爱心
                {
                    if (noMedicinal) { return; }
                    float value = drugFixedHP + CombatController.Instance.heartScale * maxHp;
                    AddHP(value * heartNum);
                    CombatController.Instance.AddEnergy(drugEnergy * heartNum);
                    IfAddBuff<Injury>(toxicInjury);
                    IfAddBuff<Poison>(toxicPoison);
                    IfAddBuff<Sleep>(toxicSleep);
                    IfAddBuff<Weak>(toxicWeak);
                    // Catalysis level is the highest count of any single collage type, not just
                    // hearts: Heart, Sword, Sword, Sword gives 3. collageNums cannot be empty here
                    // because at least one heart was counted.
                    int clzeNum = (from i in collageNums select i.Value).Max();
                    CatalyzeActive(clzeNum);
                }
            };
        }

        /// <summary>
        /// Subscribed to CombatController.Attack by SetAttribute when killChase is set. It acts
        /// only when this hero made the attack and the victim was destroyed. The break ends the
        /// loop after attacking the first tile GetAttackItems returns, so one kill yields at most
        /// one chase attack.
        /// </summary>
        private IEnumerator KillChase(Organism attacker, Organism victim)
        {
            if (this != attacker || !victim.isDestroyed) { yield break; }
            foreach (Item item in GetAttackItems(null))
            {
                Damage damage = NormalDamage;
                damage.position = item.position;
                yield return CombatController.Instance.DoAttack(new CombatData(this, item.Body, damage));
                break;
            }
        }

        public void Treat(Organism organism, float value)
        {
            // Adds up the heal amount.
            ValidTreat += (int)value;
            organism.AddHP(value);
        }
        #endregion

        /// <summary>
        /// An active EnergySkill needs an attackable or helpable tile, or it is switched off.
        /// Otherwise, including an active non-energy skill, the hero acts on the confirmed tile or
        /// on an attackable tile with a body; any other tile clears isActive.
        /// </summary>
        public void DoSkill(Item item)
        {
            if (skill.isActive && skill is EnergySkill)         //能量技能激活则释放技能
            {
                if (item.IsAttackable || item.IsHelpable)
                {
                    DoAction(item);
                }
                else { skill.isActive = false; }
            }
            else if (MapController.Instance.ConfirmItem == item || (item.IsAttackable && item.HasBody(true)))            //普通攻击
            {
                DoAction(item);
            }
            else { skill.isActive = false; }
        }

        /// <summary>
        /// Hurt adds the damage's Final total, truncated, to TotalDamage.
        /// </summary>
        public override void Hurt(Organism victim, Damage damage, bool isAttack = false)
        {
            base.Hurt(victim, damage, isAttack);
            TotalDamage += (int)damage.Final();
        }

        public void DoAction(Item item)
        {
            // Guards against a second action this turn; isActioned itself is set at the start of
            // the coroutine, not here.
            if (isActioned) { UnityEngine.Debug.LogError(cname + "英雄重复行动"); return; }
            CombatController.Instance.StartHero(_MoveAndAttack(item));
        }

        private IEnumerator _MoveAndAttack(Item item)
        {
            // Set before any yield, so CanAction is already false while the hero walks and
            // attacks.
            isActioned = true;
            // A route is taken only when a confirmed tile exists; otherwise the hero attacks from
            // where it stands.
            HashSet<Item> route = MapController.Instance.ConfirmItem ? MapController.Instance.Route : null;           //有确认目标时取路径
            if (route != null)
            {
                yield return Move(route.GetEnumerator());       //走到目的地
                // One collage per route tile is consumed.
                var collages = CollageController.Instance.Consume(route.Count);     //收集路径上的集图
                if (OnMove != null) { OnMove(collages); }       //移动以后
            }
            yield return skill.Release(item);                   //释放技能或普通攻击
            // Clears the sword bonus so it applies only to this release.
            tempDamegeScale = 0f;
            yield return CombatController.Instance.AfterDamageAnimation();      //等待伤害动画
            // When the hero targeted itself, no hit animation signals the end, so it greys at
            // once; otherwise the animation-state handlers do it later.
            if (item.Body != this) { canGrey = true; }
            else { EndGrey(); }
        }

        /// <summary>
        /// Fires the current tile's trigger, then greys and freezes the animation only if the hero
        /// can no longer act.
        /// </summary>
        private void EndGrey()
        {
            DoTrigger();
            if (CanAction) { return; }
            skeletonAnimation.Skeleton.SetColor(UnityEngine.Color.grey);
            skeletonAnimation.timeScale = 0;
        }

        /// <summary>
        /// Frees the tile before destruction and drops the KillChase subscription; removing a
        /// handler that was never added is a no-op.
        /// </summary>
        public void Escape()
        {
            _item.Body = null;
            StartCoroutine(_Destroy(false));
            CombatController.Instance.RemoveHero(this, false, false);
            CombatController.Instance.Attack -= KillChase;
        }

        /// <summary>
        /// Character.SuddenDie runs first, including its death blast and tile clearing, before
        /// passives and KillChase are removed.
        /// </summary>
        public override void SuddenDie()
        {
            base.SuddenDie();
            skill.UnPassive();
            CombatController.Instance.Attack -= KillChase;
        }

        #region 激活属性 
        /// <summary>
        /// Activation flags and amounts, filled only by SetAttribute. The ctlz fields are read by
        /// CatalyzeActive at levels 2, 3 and 4, and the toxic fields by the heart branch of OnMove.
        /// </summary>
        [NonSerialized]
        public bool noMedicinal;            //无药胜药
        [NonSerialized]
        public int drugScaleHP;             //药速
        [NonSerialized]
        public int drugFixedHP;             //良药苦口利于治
        [NonSerialized]
        public int drugEnergy;              //颗粒旺
        [NonSerialized]
        public bool ctlz2Recover;           //干脆面
        [NonSerialized]
        public bool ctlz2ClrPoison;         //清毒
        [NonSerialized]
        public bool ctlz2ClrBleed;          //止血
        [NonSerialized]
        public bool ctlz2ClrBurn;           //泼水机
        [NonSerialized]
        public bool ctlz2Prevent;           //清风散
        [NonSerialized]
        public bool ctlz2ClrDebuff;         //心锁
        [NonSerialized]
        public bool ctlz2ArmUp;             //铁砂掌
        [NonSerialized]
        public bool ctlz2ResUp;             //全息罩
        [NonSerialized]
        public bool ctlz2ClrInjury;         //消散
        [NonSerialized]
        public bool ctlz2AtkUp;             //咖啡因
        [NonSerialized]
        public bool ctlz2PowUp;             //巫术雷达
        [NonSerialized]
        public bool ctlz3Prevent;           //反胃药
        [NonSerialized]
        public bool ctlz3ClrDebuff;         //抑情剂
        [NonSerialized]
        public bool ctlz3ArmUp;             //碳酸钙戒断片
        [NonSerialized]
        public bool ctlz3ResUp;             //抗药剂
        [NonSerialized]
        public bool ctlz3Focus;             //GABA
        [NonSerialized]
        public bool ctlz3AtkUp;             //乌洛托品
        [NonSerialized]
        public bool ctlz3Exceting;          //克湿啶
        [NonSerialized]
        public bool ctlz4Invince;           //秃虹
        [NonSerialized]
        public bool ctlz4Focus;             //五感草
        [NonSerialized]
        public bool ctlz4Exceting;          //药毒草
        [NonSerialized]
        public bool toxicInjury;            //太元草
        [NonSerialized]
        public bool toxicPoison;            //紫尸草
        [NonSerialized]
        public bool toxicSleep;             //温曼陀罗
        [NonSerialized]
        public bool toxicWeak;              //半寿草
        [NonSerialized]
        public bool dieMaxHpMagic;
        #endregion
        /// <summary>
        /// Accumulates one equipment entry; call it once per entry. Percent inputs are divided by
        /// 100, so spurt 15 adds 0.15. Booleans are OR-ed in, so any entry can switch a flag on but
        /// none can switch it off.
        /// </summary>
        public void SetAttribute(EquipAttr attr)
        {
            spurt += attr.spurt / 100f;
            leach += attr.leach / 100f;
            physicToMagic += attr.physicToMagic / 100f;
            saveEnergy += (attr.saveEnergy / 100f);
            backToBack |= attr.backToBack;
            backNoRange += attr.backNoRange ? 1 : 0;
            critScale += attr.critScale / 100f;
            notCritScale -= attr.notCritScale / 100f;
            // Each call with killChase subscribes again, so two such entries chase twice.
            if (attr.killChase) { CombatController.Instance.Attack += KillChase; }
            // Assigned rather than added, so the last entry with this field wins.
            deBuffSHD = attr.deBuffSHD / 100f;
            // A positive maxHP replaces maxHp and refills hp to it.
            if (attr.maxHP > 0)
            {
                maxHp = attr.maxHP; hp = attr.maxHP;
            }

            noChaos |= attr.noChaos;
            shdOnce |= attr.shdOnce;
            raidBleed |= attr.raidBleed;
            raidBurning |= attr.raidBurning;
            raidPoison |= attr.raidPoison;
            poisonCrit |= attr.poisonCrit;
            bleedCrit |= attr.bleedCrit;
            magicAddPhysic += attr.magicAddPhysic / 100f;
            freezeMore += attr.freezeMore / 100f;
            noFreeze |= attr.noFreeze;
            noBurn |= attr.noBurn;
            noPoison |= attr.noPoison;
            noBleed |= attr.noBleed;
            noBuff |= attr.noBuff;
            backCrit |= attr.backCrit;
            magicCrit |= attr.magicCrit;
            armorBreak += attr.armorBreak;
            if (attr.noBack)
            {
                // Each noBack entry adds a handler that disables hit-back on every fight.
                OnFight += (o, d) => { d.canHitBack = false; };
            }

            drugFixedHP += attr.drugFixedHP;
            drugEnergy += attr.drugEnergy;
            ctlz2Recover |= attr.ctlz2Recover;
            ctlz2ClrPoison |= attr.ctlz2ClrPoison;
            ctlz2ClrBleed |= attr.ctlz2ClrBleed;
            ctlz2ClrBurn |= attr.ctlz2ClrBurn;
            ctlz2ClrInjury |= attr.ctlz2ClrInjury;
            ctlz2Prevent |= attr.ctlz2Prevent;
            ctlz2ClrDebuff |= attr.ctlz2ClrDebuff;
            ctlz2ArmUp |= attr.ctlz2ArmUp;
            ctlz2ResUp |= attr.ctlz2ResUp;
            ctlz2AtkUp |= attr.ctlz2AtkUp;
            ctlz2PowUp |= attr.ctlz2PowUp;
            ctlz3Prevent |= attr.ctlz3Prevent;
            ctlz3ClrDebuff |= attr.ctlz3ClrDebuff;
            ctlz3AtkUp |= attr.ctlz3AtkUp;
            ctlz3ArmUp |= attr.ctlz3ArmUp;
            ctlz3ResUp |= attr.ctlz3ResUp;
            ctlz3Focus |= attr.ctlz3Focus;
            ctlz3Exceting |= attr.ctlz3Exceting;
            ctlz4Invince |= attr.ctlz4Invince;
            ctlz4Focus |= attr.ctlz4Focus;
            ctlz4Exceting |= attr.ctlz4Exceting;
            toxicInjury |= attr.toxicInjury;
            toxicPoison |= attr.toxicPoison;
            toxicSleep |= attr.toxicSleep;
            toxicWeak |= attr.toxicWeak;
            energyHP += attr.energyHP;
            // Reductions multiply: two entries of 20 leave noBackLess at 0.8 × 0.8 = 0.64 of its
            // value.
            noBackLess *= 1 - attr.noBackLess / 100f;
            startAddHP += attr.startAddHP / 100f;
            startAddShd += attr.startAddShd / 100f;
            lessAOE *= 1 - attr.lessAOE / 100f;
            reflectPhysic += attr.reflectDamage / 100f;
            damagedEnergy += attr.damagedEnergy;
            damagedBurn |= attr.damagedBurn;
            shareDamage += attr.shareDamage / 100f;
            notChaos |= attr.notChaos;
            notMagic |= attr.notMagic;
            notPhysic |= attr.notPhysic;
            physicMore *= 1 + attr.physicMore / 100f;
            magicMore *= 1 + attr.magicMore / 100f;
            damageMore *= 1 + attr.damageMore / 100f;
            damagedMore *= 1 + attr.damagedMore / 100f;
            // Increase and decrease compose: damagedMore 10 with damagedLess 20 scales it by 1.1 ×
            // 0.8 = 0.88.
            damagedMore *= 1 - attr.damagedLess / 100f;
            shdNoUse |= attr.shdNoUse;
            shdDgLess -= attr.shdDgLess / 100f;
            // noSHD zeroes current and maximum shield.
            if (attr.noSHD)
            {
                shd = 0;
                maxShd = 0;
            }
            if (attr.damagedSHD > 0)
            {
                // The handler reads attr when damage lands: 50 magic damage with damagedSHD 20
                // grants 10 shield.
                AfterDamaged += d => { AddSHD(d.magic * attr.damagedSHD / 100f); };
            }
            if (attr.attackedToBurn)
            {
                OnAttacked += (o, damage) => { o.AddBuff<Burn>(); };
            }
            fightShd |= attr.fightShd;
            noMedicinal |= attr.noMedicinal;
            recoveryMore *= 1 + attr.recoveryMore / 100f;
            raidCrit |= attr.raidCrit;
            isHpToEnergy |= attr.isHpToEnergy;
            isFrogPoison |= attr.isFrogPoison;
            isMysticSword |= attr.isMysticSword;
            physicToChaos += attr.physicToChaos / 100f;
            magicToChaos += attr.magicToChaos / 100f;
            // Counters are raised by 1 per entry so stacked sources add up; the code elsewhere
            // tests them against 0.
            riskCrit += attr.riskCrit ? 1 : 0;
            shdKeepScale += attr.shdKeepScale / 100f;
            hpToSHD |= attr.hpToShd;
            physicOnlyDef |= attr.physicOnlyDef;
            magicOnlyDef |= attr.magicOnlyDef;
            phyAndMagicDef |= attr.phyAndMagicDef;
            noARM |= attr.noARM;
            noRES |= attr.noRES;
            noDeBuffCount += attr.noDeBuff ? 1 : 0;
            if (attr.cantBack)
            {
                cantBack = cantBack + 1;
            }
            attackedCrit |= attr.attackedCrit;
        }

        /// <summary>
        /// atkR comes from the view data's attackRange and keeps the bit-mask form Character tests.
        /// </summary>
        public void PropertyCopy(VHero vhero)
        {
            base.PropertyCopy(vhero);
            atkR = vhero.attackRange;
            moveAttr = vhero.moveAttr;
            collage = vhero.collage;
            Status = (int)ItemStatus.Army;
            SetSkill(vhero.skill);
			// The head texture is assigned when the load callback runs.
			Singleton<BundleManager>.Instance.Load(BundleConfig.ANIMATION_HERO + Id, SetAnimationBundle);
            Singleton<BundleManager>.Instance.Load(BundleConfig.SPRITE_HERO + id, "head", (UnityEngine.Texture2D t) => { headTexture = t; });
        }

        /// <summary>
        /// Resolves the class by name under Combat.HeroSkill. If none exists, it logs and returns
        /// with skill unchanged.
        /// </summary>
        private void SetSkill(VSkill vSkill)
        {
            Type type = Type.GetType("Combat.HeroSkill." + vSkill.scriptName);
            if (type == null) { UnityEngine.Debug.LogError("找不到英雄技能:" + vSkill.scriptName); return; }
            skill = Activator.CreateInstance(type) as BaseSkill;
            skill.activeName = vSkill.name;
            skill.activeDesc = vSkill.desc;
            skill.passiveName = vSkill.passiveName;
            skill.passiveDesc = vSkill.passiveDesc;
            // Only the matching subtype receives its collage condition or energy cost.
            if (skill is CollageSkill)
            {
                CollageSkill cskill = skill as CollageSkill;
                cskill.condition = vSkill.collage;
            }
            else if (skill is EnergySkill)
            {
                EnergySkill eSkill = skill as EnergySkill;
                eSkill.energy = vSkill.energy;
            }
            // Called last because OwnTo parses activeDesc and passiveDesc, which must already be
            // set.
            skill.OwnTo(this);
        }
        /// <summary>
        /// Tiers are cumulative: a count of 4 applies the level 2, 3 and 4 effects, so a buff such
        /// as ArmorUp can be added by both level 2 and level 3 when both flags are set.
        /// </summary>
        private void CatalyzeActive(int clzeNum)
        {
            if (clzeNum >= 2)
            {
                IfAddBuff<Recovery>(ctlz2Recover);
                IfAddBuff<Prevent>(ctlz2Prevent);
                IfAddBuff<ArmorUp>(ctlz2ArmUp);
                IfAddBuff<ResistanceUp>(ctlz2ResUp);
                IfAddBuff<AttackUp>(ctlz2AtkUp);
                IfAddBuff<MagicPowerUp>(ctlz2PowUp);
                if (ctlz2ClrBleed) { RemoveBuff<Bleed>(); }
                if (ctlz2ClrBurn) { RemoveBuff<Burn>(); }
                if (ctlz2ClrInjury) { RemoveBuff<Injury>(); }
                if (ctlz2ClrPoison) { RemoveBuff<Poison>(); }
                if (ctlz2ClrDebuff) { RemoveBuffs(true); }
            }
            if (clzeNum >= 3)
            {
                IfAddBuff<ArmorUp>(ctlz3ArmUp);
                IfAddBuff<Prevent>(ctlz3Prevent);
                IfAddBuff<ResistanceUp>(ctlz3ResUp);
                IfAddBuff<Focus>(ctlz3Focus);
                IfAddBuff<AttackUp>(ctlz3AtkUp);
                IfAddBuff<Exciting>(ctlz3Exceting);
                if (ctlz3ClrDebuff) { RemoveBuffs(true); }
            }
            if (clzeNum >= 4)
            {
                IfAddBuff<Invincible>(ctlz4Invince);
                IfAddBuff<Focus>(ctlz4Focus);
                IfAddBuff<Exciting>(ctlz4Exceting);
            }
        }
        /// <summary>
        /// Adds a single stack when the flag is true.
        /// </summary>
        protected void IfAddBuff<T>(bool ifAdd) where T : BaseBuff
        {
            if (ifAdd) { this.AddBuff<T>(1); }
        }
        public override void EndTurn()
        {
            // Character.EndTurn reads isActioned to decide whether the tile triggers, so ReAction
            // must run after it.
            base.EndTurn();
            ReAction();
        }
    }
}
