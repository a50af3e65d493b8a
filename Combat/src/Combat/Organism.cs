/*
 * Base combat unit: it holds stats, a large set of ability flags and multipliers, a buff list and
 * delegate hooks, and runs the damage pipeline. An attack goes from Attack through the OnFight,
 * OnAttack and victim OnAttacked hooks into Hurt, which scales the Damage by the attacker's
 * modifiers, splashes copies to nearby targets, then calls the victim's BeforeHurted, Damaged and
 * AfterHurted. Damaged asks Suffer how much shield would remain, takes the rest from HP through
 * AddHP, and zero HP leads through OnDeadly or Die to SuddenDie. PropertyCopy loads stats from a
 * view object and then calls InitAttribute, which subscribes the flag-driven handlers to the
 * hooks. EndTurn ticks and expires buffs, and ShieldPhase scales the shield down.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Combat
{
    public abstract class Organism : MonoBehaviour
    {
        public Texture2D headTexture;
        public SkeletonAnimation skeletonAnimation;
        /// <summary>
        /// Filled by SetAnimationBundle with the bundle's audio clips, keyed by asset name; Spine
        /// events whose name starts with "sound" look their clip up here.
        /// </summary>
        public Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Conversion fractions used in Hurt through Damage.PhysicToMagic and Damage.ToChaos after
        /// crit scaling; magicAddPhysic is read from the attacker inside the victim's
        /// _attrBeforeHurted.
        /// </summary>
        [HideInInspector]
        public float physicToMagic;
        [HideInInspector]
        public float physicToChaos;
        [HideInInspector]
        public float magicToChaos;
        [HideInInspector]
        public float magicAddPhysic;
        /// <summary>
        /// When set, Hurt zeroes that component of outgoing damage after the conversions, so
        /// anything converted into a blocked type is lost as well.
        /// </summary>
        [HideInInspector]
        public bool notPhysic;
        [HideInInspector]
        public bool notMagic;
        [HideInInspector]
        public bool notChaos;

        /// <summary>
        /// Any positive value makes every hit from this organism a crit in CanCritHit, unless the
        /// victim has noCrit.
        /// </summary>
        [HideInInspector]
        public int critCount;
        /// <summary>
        /// Make ARM and RES report zero, and Suffer passes those values to Damage.Caculate.
        /// </summary>
        [HideInInspector]
        public bool noARM;
        [HideInInspector]
        public bool noRES;

        /// <summary>
        /// Layers of each damage-over-time buff that _attrOnFight puts on the victim on every
        /// Attack; zero means none.
        /// </summary>
        [HideInInspector]
        public int fightBleed;
        [HideInInspector]
        public int fightPoison;
        [HideInInspector]
        public int fightBurning;
        /// <summary>
        /// Read in _attrOnFight: fightBanSkill applies Weak, fightFreeze applies Freeze and
        /// fightkBlind applies Blind to the victim.
        /// </summary>
        [HideInInspector]
        public bool fightBanSkill;
        [HideInInspector]
        public bool fightFreeze;
        [HideInInspector]
        public bool fightkBlind;
        /// <summary>
        /// Doubles the hit in _attrOnFight, and in the CanKill estimate, while the victim still has
        /// shield.
        /// </summary>
        [HideInInspector]
        public bool fightShd;
        /// <summary>
        /// Fraction of maxShd gained when hitting a victim that is burning.
        /// </summary>
        [HideInInspector]
        public float fightBurnShd;
        /// <summary>
        /// AddHP sends positive healing to the shield instead of HP, using the amount before
        /// recoveryMore scaling.
        /// </summary>
        [HideInInspector]
        public bool hpToSHD;
        [HideInInspector]
        public bool freezeKill;
        /// <summary>
        /// Extra scale on hits against a frozen victim: 0.5 multiplies the damage by 1.5.
        /// </summary>
        [HideInInspector]
        public float freezeMore;

        /// <summary>
        /// Multipliers default to 1 so an organism with no modifiers leaves damage unchanged.
        /// damageMore, physicMore and magicMore scale outgoing damage in Hurt; damagedMore and the
        /// two DamagedLess values scale incoming damage in Suffer.
        /// </summary>
        [HideInInspector]
        public float damageMore = 1;
        [HideInInspector]
        public float physicMore = 1;
        [HideInInspector]
        public float magicMore = 1;
        [HideInInspector]
        public float damagedMore = 1;
        [HideInInspector]
        public float physicDamagedLess = 1;
        [HideInInspector]
        public float magicDamagedLess = 1;
        /// <summary>
        /// Hurt scales a crit by critScale and any other hit by notCritScale; with the default 1.5
        /// a crit of 100 becomes 150.
        /// </summary>
        [HideInInspector]
        public float critScale = 1.5f;
        [HideInInspector]
        public float notCritScale = 1;
        /// <summary>
        /// Scales positive healing in AddHP, truncated to int: healing 10 at 1.25 gives 12.
        /// </summary>
        [HideInInspector]
        public float recoveryMore = 1f;
        /// <summary>
        /// noBackLess is applied by the attacker in _attrOnAttack when no hit-back stops it;
        /// shdDgLess scales incoming damage while any shield remains; lessAOE scales damage marked
        /// IsAOE, such as spurt splash.
        /// </summary>
        [HideInInspector]
        public float noBackLess = 1f;
        [HideInInspector]
        public float shdDgLess = 1f;
        [HideInInspector]
        public float lessAOE = 1f;

        /// <summary>
        /// Read from the attacker in the victim's _attrAfterHurted: a purely physical hit gives the
        /// victim ArmorUp and ResistanceDown, a purely magic hit ArmorDown and ResistanceUp, and a
        /// mixed hit both Up buffs, each with 3 layers.
        /// </summary>
        [HideInInspector]
        public bool physicOnlyDef;
        [HideInInspector]
        public bool magicOnlyDef;
        [HideInInspector]
        public bool phyAndMagicDef;

        /// <summary>
        /// Conditions OR-ed into damage.isCrit in _attrOnFight; riskCrit counts as on when positive
        /// and tests this organism's own IsRisk, while fightRiskCrit tests the victim's.
        /// </summary>
        [HideInInspector]
        public bool poisonCrit;
        [HideInInspector]
        public bool bleedCrit;
        [HideInInspector]
        public int riskCrit;
        [HideInInspector]
        public bool fightRiskCrit;
        [HideInInspector]
        public bool deBuffCrit;
        /// <summary>
        /// Read on the victim: every non-back hit against it becomes a crit.
        /// </summary>
        [HideInInspector]
        public bool attackedCrit;
        /// <summary>
        /// One-shot flag: _attrAfterHurted sets it when this organism takes magic damage with
        /// magicCrit, and the next _attrOnFight uses it and clears it.
        /// </summary>
        [HideInInspector]
        public bool nextFightCrit;
        [HideInInspector]
        public bool fightCrit;
        /// <summary>
        /// Applied in _attrOnAttack only when the hit-back check there lets the method continue.
        /// </summary>
        [HideInInspector]
        public bool raidBleed;
        [HideInInspector]
        public bool raidPoison;
        [HideInInspector]
        public bool raidBurning;
        [HideInInspector]
        public bool raidCrit;
        /// <summary>
        /// When this organism is attacked, Imprison goes on every target hostile to it in range of
        /// the damage position.
        /// </summary>
        [HideInInspector]
        public bool atkedImprison;

        /// <summary>
        /// Fraction of all damage dealt in Hurt, splash included, healed back to the attacker: 0.1
        /// with 200 dealt heals 20.
        /// </summary>
        [HideInInspector]
        public float leach;
        /// <summary>
        /// Fraction of the main hit, as it stands after any share reduction, copied to each hostile
        /// target in range as AOE damage; unlike shareDamage it does not lower the main hit.
        /// </summary>
        [HideInInspector]
        public float spurt;
        [HideInInspector]
        public float shareDamage;
        /// <summary>
        /// Fractions of the final damage this organism takes that go back to the attacker as
        /// physical or magic damage through Damaged, which skips the attacker's Hurt hooks.
        /// </summary>
        [HideInInspector]
        public float reflectPhysic;
        [HideInInspector]
        public float reflectMagic;

        /// <summary>
        /// Energy added to CombatController each time this organism is the victim in Hurt.
        /// </summary>
        [HideInInspector]
        public int damagedEnergy;
        /// <summary>
        /// After being hurt, this organism puts Burn or AttackUp on itself.
        /// </summary>
        [HideInInspector]
        public bool damagedBurn;
        [HideInInspector]
        public bool damagedAtkUp;
        [HideInInspector]
        public bool magicCrit;

        [HideInInspector]
        public bool isAssassinMark;
        [HideInInspector]
        public bool isTrackMark;
        [HideInInspector]
        public bool isHuntMark;
        [HideInInspector]
        public bool isSpiritMark;
        /// <summary>
        /// Stops Suffer from spending shield, so the whole hit reaches HP.
        /// </summary>
        [HideInInspector]
        public bool shdNoUse;
        /// <summary>
        /// ShieldPhase fills the shield to maxShd once and then clears this flag.
        /// </summary>
        [HideInInspector]
        public bool shdOnce;
        /// <summary>
        /// Fraction of shield kept in ShieldPhase; while keepShdCount is positive, KeepSHD is 1 and
        /// the whole shield stays.
        /// </summary>
        [HideInInspector]
        public float shdKeepScale;
        [HideInInspector]
        public bool magicShield;
        [NonSerialized]
        public int keepShdCount;

        [HideInInspector]
        public bool backToBack;
        [HideInInspector]
        public int backNoRange;
        [HideInInspector]
        public bool backCrit;
        /// <summary>
        /// Any positive value makes CanHitBack false.
        /// </summary>
        [HideInInspector]
        public int cantBack;
        /// <summary>
        /// Fraction of maxShd gained whenever a debuff is offered to this organism through
        /// OnDebuff.
        /// </summary>
        [HideInInspector]
        public float deBuffSHD;

        /// <summary>
        /// Start-of-turn effects in _attrStartTurn: startClear removes all debuffs, startAddHP
        /// heals that fraction of maxHp, and startAddShd adds that fraction of maxShd.
        /// </summary>
        [HideInInspector]
        public float startAddShd;
        [HideInInspector]
        public float startAddHP;
        [HideInInspector]
        public bool startClear;
        /// <summary>
        /// End-of-turn effects in _attrEndTurn, which runs through OnEndTurn after the buffs have
        /// ticked.
        /// </summary>
        [HideInInspector]
        public float endAddShd;
        [HideInInspector]
        public bool endDefUp;
        [HideInInspector]
        public bool endAtkUp;
        /// <summary>
        /// On the victim, cancels every crit in CanCritHit, including crits forced in _attrOnFight.
        /// </summary>
        [HideInInspector]
        public bool noCrit;
        /// <summary>
        /// Suffer zeroes the matching incoming damage component.
        /// </summary>
        [HideInInspector]
        public bool noChaos;
        [HideInInspector]
        public bool noMagic;
        [HideInInspector]
        public bool noPhysic;
        /// <summary>
        /// Each blocks the buff of the same name in CanAddBuff.
        /// </summary>
        [HideInInspector]
        public bool noFreeze;
        [HideInInspector]
        public bool noBurn;
        [HideInInspector]
        public bool noPoison;
        [HideInInspector]
        public bool noBleed;
        /// <summary>
        /// Counters: a positive noControlCount blocks ControlBuff subclasses and Imprison, and a
        /// positive noDeBuffCount blocks buffs whose type code is 1.
        /// </summary>
        [HideInInspector]
        public int noControlCount;
        [HideInInspector]
        public int noDeBuffCount;
        /// <summary>
        /// Blocks every buff whose type code is not 3.
        /// </summary>
        [HideInInspector]
        public bool noBuff;

        /// <summary>
        /// HP points each unit of combat energy absorbs in Damaged, after the shield has taken its
        /// share.
        /// </summary>
        [HideInInspector]
        public int energyHP;
        /// <summary>
        /// Copied onto each Damage in _attrOnAttack.
        /// </summary>
        [HideInInspector]
        public int armorBreak;
        [HideInInspector]
        public bool extraTurn;
        [HideInInspector]
        public float saveEnergy;
        [HideInInspector]
        public bool isHpToEnergy;
        [HideInInspector]
        public bool isFrogPoison;
        [HideInInspector]
        public bool isMysticSword;
        /// <summary>
        /// While set, _attrBeforeHurted scales to zero any hit from an attacker other than the
        /// dueler.
        /// </summary>
        [HideInInspector]
        public Organism dueler;
        [HideInInspector]
        public Character mocker;

        /// <summary>
        /// AddHP ignores every change while this is set.
        /// </summary>
        [HideInInspector]
        public bool isDying;
        [HideInInspector]
        public bool isBlind;
        /// <summary>
        /// Suffer scales incoming damage to zero.
        /// </summary>
        [HideInInspector]
        public bool isInvincible;
        /// <summary>
        /// Lets Damaged cancel one hit that would take all remaining HP.
        /// </summary>
        [HideInInspector]
        public bool isDefend;
        [HideInInspector]
        public bool isSleep;
        [HideInInspector]
        public bool isPoison;
        [HideInInspector]
        public bool isBleed;
        [HideInInspector]
        public bool isFreeze;
        [HideInInspector]
        public bool isBurn;
        /// <summary>
        /// When true at the moment a debuff is offered, AddBuff fires OnDebuff and then reports
        /// success without applying the buff.
        /// </summary>
        [HideInInspector]
        public bool isPrevent;
        [HideInInspector]
        public bool isWeak;
        [HideInInspector]
        public bool isActioned;

        [HideInInspector]
        public int controlledCount;
        public bool IsControlled => controlledCount > 0;
        /// <summary>
        /// CanAction is true only at zero; a positive value also makes CanHitBack false.
        /// </summary>
        [HideInInspector]
        public int cantActionCount;
        public virtual bool CanAction => cantActionCount == 0;
        [HideInInspector]
        public bool canMove = true;



        /// <summary>
        /// Order within one Attack: OnFight, OnAttack and the victim's OnAttacked (both skipped for
        /// back hits), Hurt's OnHurt, the victim's BeforeHurted, OnDamaged, AfterDamaged and
        /// AfterHurted, then DpsDelegates and AfterHurt.
        /// </summary>
        public Action OnStartTurn;
        public Action OnEndTurn;
        public Action<Organism, Damage> OnAttack;
        public Action<Organism, Damage> OnFight;
        public Action<Organism, Damage> AfterHurt;
        public Action<Organism, Damage> OnHurt;
        public Action<Organism, Damage> OnAttacked;
        public Action<Organism, Damage> BeforeHurted;
        public Action<Organism, Damage> BeforeBacked;
        public Action<Damage> OnDamaged;
        public Action<Damage> AfterDamaged;
        public Action<Organism, Damage> AfterHurted;
        public Action<float> DpsDelegates;
        public Action<BaseBuff> OnDebuff;
        public Action OnBuffChanged;

        /// <summary>
        /// OnDeadly replaces Die and OnFakeDie replaces SuddenDie, and each is cleared after it
        /// fires, so it covers one death only; OverflowTreat receives healing above maxHp.
        /// </summary>
        public Action OnDeadly;
        public Action OnDie;
        public Action OnFakeDie;
        public Action<float> OverflowTreat;


        /// <summary>
        /// hp and maxHp both come from the view's hp, so the unit starts at full health; the shield
        /// starts at 0 with maxShd taken from the view. InitAttribute adds handlers with +=, so
        /// calling this twice subscribes them twice.
        /// </summary>
        protected void PropertyCopy(View.VOrganism vOrganism)
        {
            id = vOrganism.id;
            cname = vOrganism.name;
            hp = vOrganism.hp;
            maxHp = vOrganism.hp;
            shd = 0;
            maxShd = vOrganism.shield;
            atk = vOrganism.attack;
            pow = vOrganism.magicPower;
            arm = vOrganism.armor;
            res = vOrganism.resistance;
            damageType = vOrganism.damageType;
            InitAttribute();
        }

        /// <summary>
        /// Virtual so a subclass can add hooks; an override that skips the base leaves the flag
        /// fields unwired.
        /// </summary>
        protected virtual void InitAttribute()
        {
            OnFight += _attrOnFight;
            OnAttack += _attrOnAttack;
            BeforeHurted += _attrBeforeHurted;
            AfterHurted += _attrAfterHurted;

            OnDebuff += delegate (BaseBuff buff)
            {
                if (deBuffSHD > 0f) AddPercentSHD(deBuffSHD);
            };

            OnAttacked += delegate (Organism attacker, Damage damage)
            {
                if (atkedImprison)
                {
                    // Targets are those hostile to this organism, found around the attack's
                    // position.
                    List<Organism> targets = Singleton<MapController>.Instance.GetRangeTargets(damage.position, HostileStatus);
                    foreach (Organism target in targets)
                    {
                        target.AddBuff<Imprison>();
                    }
                }
            };

            OnStartTurn += _attrStartTurn;
            OnEndTurn += _attrEndTurn;
        }

        /// <summary>
        /// Runs first in Attack, before back hits are filtered out, so these on-hit effects also
        /// apply to back hits.
        /// </summary>
        private void _attrOnFight(Organism victim, Damage damage)
        {
            if (fightBleed > 0) victim.AddBuff<Bleed>(fightBleed, this);
            if (fightBurning > 0) victim.AddBuff<Burn>(fightBurning, this);
            if (fightPoison > 0) victim.AddBuff<Poison>(fightPoison, this);
            if (fightBanSkill) victim.AddBuff<Weak>(source: this);
            if (fightFreeze) victim.AddBuff<Freeze>(source: this);
            if (fightkBlind) victim.AddBuff<Blind>(source: this);
            if (fightBurnShd > 0f && victim.isBurn) AddPercentSHD(fightBurnShd);

            // Non-short-circuit | and & test every condition, and the result is only OR-ed in, so
            // damage already marked as a crit stays one.
            damage.isCrit |= 
                (poisonCrit & victim.isPoison) |
                (bleedCrit & victim.isBleed) |
                (riskCrit > 0 & IsRisk) |
                (fightRiskCrit & victim.IsRisk) |
                (deBuffCrit & HasDeBuff()) |
                (backCrit & damage.isBack) |
                victim.isSleep |
                (victim.isWeak & !damage.isBack) |
                fightCrit |
                (victim.attackedCrit & !damage.isBack) |
                nextFightCrit;
            // Cleared here so the magicCrit bonus lasts for one attack.
            nextFightCrit = false;

            // Sleep forces a crit above and is removed by this hit.
            if (victim.isSleep) victim.RemoveBuff<Sleep>();
            if (freezeMore > 0f && victim.isFreeze) damage.SetScale(1f + freezeMore);
            if (fightShd && victim.shd > 0) damage.SetScale(2);
        }

        /// <summary>
        /// Reached only for non-back hits; armorBreak is copied before the hit-back test, so every
        /// such hit carries it.
        /// </summary>
        private void _attrOnAttack(Organism victim, Damage damage)
        {
            damage.armorBreak = armorBreak;

            // When HitBack yields a position and damage.canHitBack is set, the method stops, so
            // noBackLess and the raid effects apply only otherwise.
            _Vector hitBackPos = victim.HitBack(this);
            bool isHitBack = hitBackPos != null && damage.canHitBack;
            if (isHitBack) return;

            damage.SetScale(victim.noBackLess);
            damage.isCrit |= raidCrit;
            if (raidBleed) victim.AddBuff<Bleed>(source: this);
            if (raidBurning) victim.AddBuff<Burn>(source: this);
            if (raidPoison) victim.AddBuff<Poison>(source: this);
        }

        /// <summary>
        /// magicAddPhysic adds physical damage equal to that fraction of the current Final() total:
        /// with 100 final and 0.2, physic grows by 20.
        /// </summary>
        private void _attrBeforeHurted(Organism attacker, Damage damage)
        {
            if (damage.magic > 0 && attacker.magicAddPhysic > 0)
                damage.physic += damage.Final() * attacker.magicAddPhysic;
            if (dueler != null && dueler != attacker)
                damage.SetScale(0);
        }

        /// <summary>
        /// Reflections use Final() after Damaged, which already includes this organism's reductions
        /// and armor and counts any part absorbed by shield; a hit cancelled by Defend reflects
        /// nothing.
        /// </summary>
        private void _attrAfterHurted(Organism attacker, Damage damage)
        {
            if (damage.magic > 0 && magicCrit) nextFightCrit = true;

            if (damagedBurn) AddBuff<Burn>();
            if (damagedAtkUp) AddBuff<AttackUp>();
            if (reflectPhysic > 0f) attacker.Damaged(Damage.newInstance(damage.Final() * reflectPhysic, DamageType.Physics));
            if (reflectMagic > 0) attacker.Damaged(Damage.newInstance(damage.Final() * reflectMagic, DamageType.Magic));
            // The attacker's flags choose which buffs this organism gains; a single-type hit is
            // recognised by exact float equality with Final().
            if (attacker.physicOnlyDef & damage.physic == damage.Final())
            {
                AddBuff<ArmorUp>(3);
                AddBuff<ResistanceDown>(3);
            }
            if (attacker.magicOnlyDef & damage.magic == damage.Final())
            {
                AddBuff<ArmorDown>(3);
                AddBuff<ResistanceUp>(3);
            }
            if (attacker.phyAndMagicDef & damage.physic > 0 & damage.magic > 0)
            {
                AddBuff<ArmorUp>(3);
                AddBuff<ResistanceUp>(3);
            }
        }

        private void _attrStartTurn()
        {
            if (startClear) RemoveBuffs(true);
            // Example: startAddHP 0.1 with maxHp 500 heals 50 before recoveryMore.
            if (startAddHP > 0f) AddHP(startAddHP * maxHp);
            if (startAddShd > 0f) AddPercentSHD(startAddShd);
        }

        protected virtual void _attrEndTurn()
        {
            if (endAddShd > 0f) AddPercentSHD(endAddShd);
            if (endDefUp)
            {
                AddBuff<ResistanceUp>();
                AddBuff<ArmorUp>();
            }
            if (endAtkUp)
            {
                AddBuff<AttackUp>();
                AddBuff<MagicPowerUp>();
            }
        }

        /// <summary>
        /// Active buffs; AddBuff keeps one entry per equalName by merging a same-named buff into
        /// the existing entry.
        /// </summary>
        protected List<BaseBuff> _buffs = new List<BaseBuff>();
        /// <summary>
        /// Returns a copy, so callers can iterate while buffs are added or removed.
        /// </summary>
        public List<BaseBuff> Buffs => new List<BaseBuff>(_buffs);

        /// <summary>
        /// An id of 0 means no buff. Unlike AddBuff&lt;T&gt;, this leaves layer and source at the
        /// instance defaults.
        /// </summary>
        public void AddBuff(int id)
        {
            if (id == 0) return;
            var buff = GameManager.Instance.GetBuff(id);
            var buffInstance = ScriptableObject.CreateInstance(buff.scriptName) as BaseBuff;
            buffInstance.id = buff.id;
            buffInstance.sname = buff.scriptName;
            buffInstance.bname = buff.name;
            buffInstance.desc = buff.desc;
            buffInstance.maxLayer = buff.layer;
            buffInstance.type = buff.type;
            // equalName falls back to scriptName; buffs that share it are merged into one entry.
            buffInstance.equalName = string.IsNullOrEmpty(buff.equalName) ? buff.scriptName : buff.equalName;
            buffInstance.turn = buff.turn;
            buffInstance.maxTurn = buff.turn;
            AddBuff(buffInstance);
        }

        /// <summary>
        /// The runtime type of obj wins over T, so the BaseBuff overload still catches Freeze and
        /// the other named types.
        /// </summary>
        public virtual bool CanAddBuff<T>(T obj = null) where T : BaseBuff
        {
            Type type = obj == null ? typeof(T) : obj.GetType();
            if (type == typeof(Freeze) && noFreeze) return false;
            if (type == typeof(Burn) && noBurn) return false;
            if (type == typeof(Poison) && noPoison) return false;
            if (type == typeof(Bleed) && noBleed) return false;
            if (type.IsSubclassOf(typeof(ControlBuff)) && noControlCount > 0) return false;
            if (type == typeof(Imprison) && noControlCount > 0) return false;
            int typeCode = -1;
            if (obj != null)
            {
                typeCode = obj.type;
            }
            else
            {
                // Without an instance, the type code comes from the buff table entry for T.
                var buff = GameManager.Instance.GetBuff<T>();
                typeCode = buff.type;
            }
            if (typeCode != 3 && noBuff) return false;
            if (typeCode == 1 && noDeBuffCount > 0) return false;
            return true;
        }

        /// <summary>
        /// Builds a fresh instance from the table entry for T; maxLayer is copied from the table
        /// and layer from the argument.
        /// </summary>
        public bool AddBuff<T>(int layer = 1, Organism source = null) where T : BaseBuff
        {
            var buff = GameManager.Instance.GetBuff<T>();
            var buffInstance = ScriptableObject.CreateInstance(buff.scriptName) as T;
            buffInstance.id = buff.id;
            buffInstance.source = source;
            buffInstance.sname = buff.scriptName;
            buffInstance.bname = buff.name;
            buffInstance.desc = buff.desc;
            buffInstance.maxLayer = buff.layer;
            buffInstance.layer = layer;
            buffInstance.type = buff.type;
            buffInstance.equalName = string.IsNullOrEmpty(buff.equalName) ? buff.scriptName : buff.equalName;
            buffInstance.turn = buff.turn;
            buffInstance.maxTurn = buff.turn;
            return AddBuff(buffInstance);
        }

        /// <summary>
        /// Returns false only when CanAddBuff rejects; a merge, a new entry and a debuff swallowed
        /// by isPrevent all return true.
        /// </summary>
        public bool AddBuff(BaseBuff buff)
        {
            if (!CanAddBuff(buff)) return false;
            if (buff.IsDebuff)
            {
                // isPrevent is read before OnDebuff runs, so a handler that changes it does not
                // affect this debuff; OnDebuff fires either way, so deBuffSHD pays even for a
                // prevented debuff.
                bool wasPrevented = isPrevent;
                OnDebuff?.Invoke(buff);
                if (wasPrevented) return true;
            }

            // The effect is created at once and its skeleton loads asynchronously; the this ==
            // null check stops the callback once the organism's GameObject has been destroyed. The
            // effect plays for merges too.
            var effect = Singleton<CombatController>.Instance.CreateEffect(transform.position);
            Singleton<BundleManager>.Instance.Load(BundleConfig.ANIMATION_BUFF + buff.id, delegate (AssetBundle bundle)
            {
                if (this == null) return;
                effect.SetDataAsset(bundle.LoadAsset<SkeletonDataAsset>("buff_SkeletonData"));
            });
            // Merge: an existing buff with the same equalName receives the new one through Deal
            // and the new instance is dropped; otherwise the new buff is attached with On and
            // stored.
            var first = _buffs.Find(x => x.equalName.Equals(buff.equalName));
            if (first != null)
            {
                first.Deal(buff);
            }
            else
            {
                buff.On(this);
                _buffs.Add(buff);
            }

            OnBuffChanged?.Invoke();
            return true;
        }

        /// <summary>
        /// is T also matches subclasses of T.
        /// </summary>
        public bool HasBuff<T>() where T : BaseBuff
        {
            for (int i = 0; i < _buffs.Count; i++)
            {
                var buff = _buffs[i];
                if (buff is T) return true;
            }
            return false;
        }

        public bool HasDeBuff()
        {
            foreach (BaseBuff buff in _buffs)
            {
                if (buff.IsDebuff) return true;
            }

            return false;
        }
        /// <summary>
        /// Buffs not in the list are ignored; here OnBuffChanged fires before UnDo, while
        /// RemoveBuff&lt;T&gt; calls UnDo first.
        /// </summary>
        public void RemoveBuff(BaseBuff buff)
        {
            if (_buffs.Remove(buff))
            {
                OnBuffChanged?.Invoke();
                buff.UnDo();
            }
        }

        /// <summary>
        /// Removes only the first buff of type T or a subclass of it.
        /// </summary>
        public bool RemoveBuff<T>() where T : BaseBuff
        {
            for (int i = 0; i < _buffs.Count; i++)
            {
                var buff = _buffs[i];
                if (buff is T)
                {
                    buff.UnDo();
                    _buffs.RemoveAt(i);
                    OnBuffChanged?.Invoke();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 移除所有buff或debuff
        /// </summary>
        /// <param name="isDebuff"></param>
        public void RemoveBuffs(bool isDebuff)
        {
            // i advances only when nothing is removed, because a removal shifts the next buff into
            // slot i. With isDebuff false, buffs that are neither IsDebuff nor IsGain stay.
            for (int i = 0; i < _buffs.Count;)
            {
                var buff = _buffs[i];
                if ((isDebuff && buff.IsDebuff) || (!isDebuff && buff.IsGain)) RemoveBuff(buff);
                else i++;
            }
        }

        public void RemoveAllBuffs()
        {
            // i stays 0, so each pass removes the current first buff until the list is empty.
            for (int i = 0; i < _buffs.Count;)
            {
                RemoveBuff(_buffs[i]);
            }
        }
        public string Id => id.ToString();
        [HideInInspector]
        public int id;
        [HideInInspector]
        public string cname = string.Empty;
        [HideInInspector]
        public int hp = 100;
        [HideInInspector]
        public int maxHp = 100;
        [HideInInspector]
        public int shd;
        [HideInInspector]
        public int maxShd = 100;

        [HideInInspector]
        public int atk;
        [HideInInspector]
        public int pow;
        [HideInInspector]
        public int arm;
        [HideInInspector]
        public int res;
        [HideInInspector]
        public int atkAdd;
        [HideInInspector]
        public int powAdd;
        [HideInInspector]
        public int armAdd;
        [HideInInspector]
        public int resAdd;
        [HideInInspector]
        public bool isDestroyed;

        /// <summary>
        /// Added to 1 in DamageScale: 0.2 makes outgoing damage 1.2 times larger.
        /// </summary>
        [HideInInspector]
        public float tempDamegeScale;
        [NonSerialized]
        public int atkR = 1;
        [NonSerialized]
        public int width = 1;
        [NonSerialized]
        public int height = 1;
        [HideInInspector]
        public DamageType damageType = DamageType.Physics;
        /// <summary>
        /// The float cast avoids integer division. IsRisk holds at 30% HP or less: 30 of 100
        /// counts, 31 does not.
        /// </summary>
        public float HpScale => (float)hp / maxHp;
        public float ShdScale => (float)shd / maxShd;
        public bool IsRisk => HpScale <= 0.3f;
        public int ATK => atk + atkAdd;
        public int POW => pow + powAdd;
        /// <summary>
        /// ARM and RES are base plus buff additions unless noARM or noRES force zero.
        /// </summary>
        public int ARM => noARM ? 0 : arm + armAdd;
        public int RES => noRES ? 0 : res + resAdd;
        public float DamageScale => 1f + tempDamegeScale;
        public int Status { get; set; }
        public bool IsEnemy => Status == (int)ItemStatus.Enemy;
        /// <summary>
        /// The opposing side: Army for an enemy and Enemy for any other status.
        /// </summary>
        public ItemStatus HostileStatus => Status == (int)ItemStatus.Enemy ? ItemStatus.Army : ItemStatus.Enemy;

        public abstract bool HasNeighbor(bool isEnemy = true);
        public virtual bool CanHitBack(_Vector posA, _Vector posB) { return false; }
        /// <summary>
        /// The base rule ignores the position: hit-back fails while the organism cannot act, is
        /// blind or has cantBack.
        /// </summary>
        public virtual bool CanHitBack(_Vector pos)
        {
            return !(cantActionCount > 0 || isBlind || cantBack > 0);
        }

        /// <summary>
        /// 技能上下文
        /// </summary>
        public SkillContext Context => new SkillContext
        {
            atk = ATK,
            pow = POW,
            maxHp = maxHp,
            hp = hp,
            es = shd,
            arm = ARM,
        };

        public abstract _Vector AttackAt(Organism target);
        public abstract _Vector HitBack(Organism organism);
        public abstract List<SkillData> GetSkillDatas();

        /// <summary>
        /// Dictionary.Add throws when a clip name is already present, so each clip name can be
        /// loaded only once per organism.
        /// </summary>
        protected void SetAnimationBundle(AssetBundle bundle)
        {
            var assets = bundle.LoadAllAssets();
            foreach (UnityEngine.Object item in assets)
            {
                if (item is SkeletonDataAsset)
                {
                    SetAnimationDataAsset(item as SkeletonDataAsset);
                }
                else if (item is AudioClip)
                {
                    sounds.Add(item.name, item as AudioClip);
                }
            }
        }

        /// <summary>
        /// Plays a one-shot fog effect at the organism while the skeleton is swapped.
        /// </summary>
        public void ChangeAnimation(SkeletonDataAsset dataAsset)
        {
            var effect = Singleton<CombatController>.Instance.CreateEffect(transform.position);
            effect.LoadAnimation(BundleConfig.ANIMATION_EFFECT + "fog", false);
            SetAnimationDataAsset(dataAsset);
        }

        /// <summary>
        /// Does nothing without both a data asset and a SkeletonAnimation. When any animation other
        /// than the two idles completes, looping idle is queued on track 0, so one-shot actions
        /// fall back to idle.
        /// </summary>
        public virtual void SetAnimationDataAsset(SkeletonDataAsset dataAsset)
        {
            if (dataAsset == null || skeletonAnimation == null) return;
            skeletonAnimation.skeletonDataAsset = dataAsset;
            skeletonAnimation.Initialize(true);
            skeletonAnimation.state.Complete += delegate (TrackEntry trackEntry)
            {
                if (trackEntry.animation.Name.Equals("idle") || trackEntry.animation.Name.Equals("basaka_idle")) return;
                skeletonAnimation.state.AddAnimation(0, "idle", true, 0);
            };
            skeletonAnimation.state.Event += delegate (TrackEntry trackEntry, Spine.Event e)
            {
                if (e.Data.Name.StartsWith("sound"))
                {
                    string str = e.Data.Name;
                    if (!sounds.TryGetValue(str, out AudioClip clip))
                    {
                        Debug.LogError(cname + "找不到音效" + str);
                        return;
                    }
                    // The event's Int is a volume percentage, with 0 read as full volume: 60 plays
                    // at 0.6.
                    float volume = e.Int == 0 ? 1f : e.Int / 100f;
                    AudioManager.Instance.PlaySound(clip, volume);
                }
            };
        }

        /// <summary>
        /// Resets slots to the setup pose and reapplies the current animation state to the
        /// skeleton.
        /// </summary>
        protected void RefreshSkeleton()
        {
            skeletonAnimation.Skeleton.SetSlotsToSetupPose();
            skeletonAnimation.AnimationState.Apply(skeletonAnimation.Skeleton);
        }

        /// <summary>
        /// Shield multiplier used by ShieldPhase: 1 while keepShdCount is positive, otherwise
        /// shdKeepScale.
        /// </summary>
        public float KeepSHD => keepShdCount > 0 ? 1f : shdKeepScale;


        #region 位移
        /// <summary>
        /// The base organism does not move; subclasses may return a position.
        /// </summary>
        public virtual _Vector RepelledAt(_Vector pos)
        {
            return null;
        }
        #endregion

        #region 伤害逻辑

        /// <summary>
        /// 正常攻击
        /// </summary>
        public virtual void Attack(Organism victim, Damage damage)
        {
            OnFight?.Invoke(victim, damage);
            if (OnAttack != null && !damage.isBack) OnAttack(victim, damage);
            if (victim.OnAttacked != null && !damage.isBack) victim.OnAttacked(this, damage);
            Hurt(victim, damage, true);
        }

        /// <summary>
        /// 造成伤害
        /// </summary>
        public virtual void Hurt(Organism victim, Damage damage, bool isAttack = false)
        {
            if (OnHurt != null) OnHurt(victim, damage);

            damage.SetScale(DamageScale);
            damage.SetScale(damageMore);
            damage.SetSingleScale(physicMore, magicMore);
            damage.SetScale(damage.isBack ? 0.6f : 1f);

            // Overwrites isCrit; crits marked in OnFight survive because CanCritHit ORs in
            // damage.isCrit, but the victim's noCrit cancels them all.
            damage.isCrit = CanCritHit(victim, damage);
            damage.SetScale(damage.isCrit ? critScale : notCritScale);
            damage.PhysicToMagic(physicToMagic);
            damage.ToChaos(physicToChaos, magicToChaos);
            damage.physic = notPhysic ? 0 : damage.physic;
            damage.magic = notMagic ? 0 : damage.magic;
            damage.chaos = notChaos ? 0 : damage.chaos;
            float dealtDamage = 0;
            if (isAttack)
            {
                // Each target in range takes victim.shareDamage of the damage, and the main hit is
                // reduced by the same fraction per target. Example: 0.2 with 3 targets leaves the
                // victim 1 - 0.6 = 0.4. It never drops below zero.
                if (victim.shareDamage > 0 && !damage.isBack)
                {
                    var targets = Singleton<MapController>.Instance.GetRangeTargets(damage.position, HostileStatus);
                    float originScale = 1;
                    foreach (var target in targets)
                    {
                        var shareDamage = damage.Clone();
                        shareDamage.SetScale(victim.shareDamage);
                        target.Damaged(shareDamage);
                        originScale -= victim.shareDamage;
                        dealtDamage += shareDamage.Final();
                    }
                    damage.SetScale(Mathf.Max(originScale, 0));

                }
                if (spurt > 0)
                {
                    var targets = Singleton<MapController>.Instance.GetRangeTargets(damage.position, HostileStatus);
                    foreach (var target in targets)
                    {
                        var shareDamage = damage.Clone();
                        shareDamage.IsAOE = true;
                        shareDamage.SetScale(spurt);
                        target.Damaged(shareDamage);
                        dealtDamage += shareDamage.Final();
                    }
                }
            }

            // Energy is granted before the victim's reductions, for non-attack Hurt calls too.
            Singleton<CombatController>.Instance.AddEnergy(victim.damagedEnergy);

            if (victim.BeforeHurted != null)
                victim.BeforeHurted(this, damage);
            victim.Damaged(damage);

            if (victim.AfterHurted != null) victim.AfterHurted(this, damage);
            // dealtDamage sums the splash and the main hit's Final() after the victim's Damaged,
            // so damage absorbed by shield counts toward DpsDelegates and leach.
            dealtDamage += damage.Final();
            if (DpsDelegates != null) DpsDelegates(dealtDamage);
            if (AfterHurt != null) AfterHurt(victim, damage);
            AddHP(dealtDamage * leach);
        }

        /// <summary>
        /// Changes damage by applying this organism's scales and armor and resistance, then returns
        /// the shield that would remain without changing shd. Physical damage comes off the shield
        /// first, then magic; chaos never touches it. Example: shield 50, physic 30 and magic 40
        /// leave 20 and then 0.
        /// </summary>
        public float Suffer(Damage damage)
        {
            damage.SetScale(isInvincible ? 0 : 1);
            damage.SetScale(damage.IsAOE ? lessAOE : 1);
            damage.SetScale(shdDgLess > 0f && shd > 0 ? shdDgLess : 1f);
            damage.SetScale(damagedMore);
            damage.SetSingleScale(physicDamagedLess, magicDamagedLess);
            damage.physic = noPhysic ? 0 : damage.physic;
            damage.magic = noMagic ? 0 : damage.magic;
            damage.chaos = noChaos ? 0 : damage.chaos;
            damage.Caculate(ARM, RES);
            float physicToShd = damage.physic;
            float magicToShd = damage.magic;
            float tempShd = shd;
            if (!shdNoUse && damage.canUseSHD)
            {
                tempShd = tempShd > physicToShd ? tempShd - physicToShd : 0;
                tempShd = tempShd > magicToShd ? tempShd - magicToShd : 0;
            }
            return tempShd;
        }
        /// <summary>
        /// HP loss is the final damage minus the shield used: final 70 with shield 50 and 0 left
        /// gives 20.
        /// </summary>
        public void Damaged(Damage damage)
        {
            OnDamaged?.Invoke(damage);

            float releaseShd = Suffer(damage);

            float selfDamage = damage.Final() - (shd - releaseShd);

            if (energyHP > 0)
            {
                // Example with 5 energy and energyHP 10: 30 damage leaves tempEnergy 20 and
                // removes 3 energy with no HP loss; 60 damage drains all 5 and passes 10 to HP.
                var tempEnergy = Singleton<CombatController>.Instance.Energy * energyHP - selfDamage;
                if (tempEnergy <= 0)
                {
                    Singleton<CombatController>.Instance.AddEnergy(-Singleton<CombatController>.Instance.Energy);
                    selfDamage = -tempEnergy;
                }
                else
                {
                    Singleton<CombatController>.Instance.AddEnergy(-(int)(selfDamage / energyHP));
                    selfDamage = 0;
                }
            }

            // Defend cancels a hit that would take all remaining HP: damage scales to 0, the
            // Defend buff is removed, 30% maxHp is healed, and with releaseShd set to 0 the shield
            // is emptied.
            if (isDefend && selfDamage >= hp)
            {
                damage.SetScale(0);
                RemoveBuff<Defend>();
                releaseShd = 0;
                selfDamage = 0;
                AddHP(maxHp * 0.3f);
            }

            // Shield and HP change only here, after every rule above has run.
            AddSHD(releaseShd - shd);
            AddHP(-selfDamage);

            if (AfterDamaged != null) AfterDamaged(damage);
        }

        /// <summary>
        /// Each damage type mixes both stats: physical is ATK + 0.5 POW, magic 0.5 ATK + POW, chaos
        /// half of each. ATK 100 and POW 40 give 120 physical.
        /// </summary>
        public Damage NormalDamage
        {
            get
            {
                Damage damage = new Damage();
                switch (damageType)
                {
                    case DamageType.Physics: damage.physic += ATK * 1f + POW * 0.5f; break;
                    case DamageType.Magic: damage.magic += (ATK) * 0.5f + POW * 1f; break;
                    case DamageType.Chaos: damage.chaos += ATK * 0.5f + POW * 0.5f; break;
                }
                return damage;
            }
        }

        /// <summary>
        /// True only when the estimated HP loss strictly exceeds target.hp, so an exact kill reads
        /// as false. Suffer changes only the local damage copy, not the target.
        /// </summary>
        public bool CanKill(Organism target)
        {
            Damage damage = NormalDamage;
            damage.SetScale(damage.isBack ? 0.6f : 1f);
            damage.SetScale(damage.isCrit ? critScale : notCritScale);
            damage.SetScale((fightShd && target.shd > 0) ? 2 : 1);
            damage.ToChaos(physicToChaos, magicToChaos);
            // This is the predicted remaining shield, which shadows the field. The final damage
            // minus the shield it uses up estimates HP loss, as in Damaged. The
            // prediction skips damageMore, the physic and magic multipliers, and crit state.
            float shd = target.Suffer(damage);
            return damage.Final() - (target.shd - shd) > target.hp;
        }

        /// <summary>
        /// A crit happens when critCount is positive or the damage is already marked, unless the
        /// victim has noCrit.
        /// </summary>
        bool CanCritHit(Organism victim, Damage damage)
        {
            if (victim.noCrit) return false;
            return critCount > 0 || damage.isCrit;
        }
        #endregion

        /// <summary>
        /// The amount is truncated toward zero before clamping to the range 0 to maxShd: 12.9 adds
        /// 12.
        /// </summary>
        public void AddSHD(float val) { shd = Mathf.Clamp(shd + (int)val, 0, maxShd); }
        public void AddPercentSHD(float percent) { AddSHD(maxShd * percent); }

        /// <summary>
        /// Positive values heal and negative ones damage; recoveryMore and the treat effect apply
        /// only to healing, and the effect plays even when hpToSHD redirects it.
        /// </summary>
        public void AddHP(float val)
        {
            if (isDying) return;
            if (val > 0)
            {
                int treat = (int)(val * recoveryMore);
                if (treat > 0)
                {
                    var effect = Singleton<CombatController>.Instance.CreateEffect(transform.position);
                    effect.LoadAnimation(BundleConfig.ANIMATION_EFFECT + "treat", false);
                }
                if (hpToSHD)
                {
                    AddSHD(val);
                    val = 0;
                }
                else
                {
                    hp += treat;
                    if (hp > maxHp)
                    {
                        OverflowTreat?.Invoke(hp - maxHp);
                        hp = maxHp;
                    }
                    if (Singleton<CombatController>.Instance.OnTreat != null && treat > 0) Singleton<CombatController>.Instance.OnTreat(this);
                }
            }
            else
            {
                // The (int) cast truncates toward zero, so -0.5 removes nothing.
                hp += (int)val;
                // At zero HP, OnDeadly runs once instead of Die; hp stays at 0 unless that hook
                // raises it.
                if (hp <= 0)
                {
                    hp = 0;
                    if (OnDeadly != null)
                    {
                        OnDeadly();
                        OnDeadly = null;
                    }
                    else
                    {
                        Die();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the value from shield first, then HP, and never drops HP below 1, so it cannot
        /// kill and runs no hooks. Shield 10 and value 25 leave shield 0 and HP down by 15.
        /// </summary>
        public void LostHealth(int value)
        {
            int lost = 0;
            lost = shd >= value ? value : shd;
            AddSHD(-lost);
            value -= lost;
            hp -= value;
            hp = Mathf.Max(1, hp);
        }

        public void Die()
        {
            if (OnFakeDie != null)
            {
                OnFakeDie();
                OnFakeDie = null;
            }
            else
            {
                SuddenDie();
            }
        }
        /// <summary>
        /// isDestroyed guards against a second death. The organism queues for its die animation,
        /// fires its own OnDie and the controller's, leaves the controller, and then loses all
        /// buffs.
        /// </summary>
        public virtual void SuddenDie()
        {
            if (isDestroyed)
            {
                Debug.LogWarning(GetType() + ":" + cname + "重复死亡");
                return;
            }
            isDestroyed = true;
            Singleton<CombatController>.Instance.DieAnimations.Add(this);
            if (OnDie != null) OnDie();
            if (Singleton<CombatController>.Instance.OnDie != null)
                Singleton<CombatController>.Instance.OnDie(this);
            Singleton<CombatController>.Instance.RemoveOrganism(this);
            RemoveAllBuffs();
        }

        /// <summary>
        /// Coroutine: timeScale is reset to 1 so the die animation plays at normal speed, and the
        /// GameObject is destroyed when it ends, or at once if the skeleton has no die animation.
        /// </summary>
        public System.Collections.IEnumerator _Destroy(bool isDied = true)
        {
            skeletonAnimation.timeScale = 1f;
            if (isDied)
            {
                var dieAnm = skeletonAnimation.Skeleton.Data.FindAnimation("die");
                if (dieAnm != null)
                {
                    TrackEntry entry = skeletonAnimation.state.SetAnimation(0, "die", false);
                    yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
                }
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// The kept shield is truncated: 55 at 0.5 becomes 27. shdOnce then refills it to maxShd
        /// once.
        /// </summary>
        public void ShieldPhase()
        {
            shd = (int)(shd * KeepSHD);
            if (shdOnce)
            {
                AddSHD(maxShd);
                shdOnce = false;
            }
        }

        /// <summary>
        /// Clears isActioned before the start-of-turn hooks run.
        /// </summary>
        public virtual void StartTurn()
        {
            isActioned = false;
            OnStartTurn?.Invoke();
        }

        /// <summary>
        /// Each buff's Effect runs first and a buff at turn 0 or below is removed right after; i
        /// advances only when the buff stays. OnEndTurn, including _attrEndTurn, runs after all
        /// buffs.
        /// </summary>
        public virtual void EndTurn()
        {
            for (int i = 0; i < _buffs.Count;)
            {
                BaseBuff buff = _buffs[i];
                buff.Effect();
                if (buff.turn <= 0)
                {
                    RemoveBuff(buff);
                }
                else
                {
                    i++;
                }
            }
            OnEndTurn?.Invoke();
        }
    }
}
