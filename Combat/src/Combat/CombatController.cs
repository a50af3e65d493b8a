/*
 * Runs one turn-based battle on a grid map. Awake loads the map, Start fetches the UI parts and
 * starts Initialize, which prepares the chosen combat mode and then builds map cells, monsters,
 * heroes and the boss. StartCombat applies the equipment and begins the player's turn.
 * StartYourTurn and EndHeroAction then call each other in a loop: allied monsters act, collage
 * leftovers are settled, enemies and the boss act, and the next round begins. Every kill, event
 * result or round limit ends in Win or Lose, which share the isEnd flag so that only the first
 * outcome is reported to the server and the result UI. Map events fired through DoEvent pause the
 * loop until Continue is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using View;
using Game.Network;
using Combat.HeroSkill;
using Combat.MonsterSkill;
using MapEditor;

namespace Combat
{
  /// <summary>
  /// A scene-wide singleton; other combat classes reach it through Instance and subscribe to its
  /// public delegates.
  /// </summary>
  public class CombatController : Singleton<CombatController>
  {
    public const int MAX_HERO = 4; // 战场最多的英雄个数
    /// <summary>
    /// Set only at the end of StartYourTurn, after the turn-start passives finish, and cleared in
    /// EndYourTurn.
    /// </summary>
    public bool IsYours { get; private set; } // 是否是玩家回合
    public bool HeroInAction { get; set; } //判断是否为英雄行动中
    /// <summary>
    /// Player input is accepted only during the player's turn and while no hero routine started
    /// through StartHero is still running.
    /// </summary>
    public bool CanAction
    {
      get{ return IsYours && !HeroInAction; }
    }

    #region ATk&Energ&Tech&Mode
    /// <summary>
    /// Energy gained per Scroll collage on a confirmed route, so three scrolls give 45 temporary
    /// energy at the default value; InitTrial raises it by the statue's arcane value.
    /// </summary>
    [NonSerialized]
    public int scrollEnergy = 15; //法术卷轴增加的能量

    /// <summary>
    /// 运营模式
    /// Deploy:准备
    /// Choose:待选
    /// Move:移动
    /// Reform:改造
    /// Boss: Boss形态
    /// </summary>
    [NonSerialized]
    public OpMode Mode = OpMode.Deploy;
    #endregion

    #region Data

    /// <summary>
    /// Base name of the map file; Awake appends ".eld" before loading.
    /// </summary>
    public string mapName = "default";
    public MapEditor.Map MapInfo { get; set; }
    public bool Initialized { get; set; }
    /// <summary>
    /// Incremented at the very start of StartYourTurn, so the first player turn is round 1.
    /// </summary>
    public int Round { get; private set; } //表示玩家发起的回合数
    /// <summary>
    /// Zero disables the round limit; otherwise the battle is won at the start of the player turn
    /// whose Round reaches this value.
    /// </summary>
    public int WinRound { get; set; } //回合结束时获胜
    public int LoseRound { get; set; } //回合结束时失败
    public View.EquipSuit Equipment { get; set; } //装备
    [NonSerialized]
    public float heartScale; //雾之药增加治疗比值
    [NonSerialized]
    public float swordScale = 0.15f; //攻击支援比值
    [NonSerialized]
    public float shieldScale = 0.25f; //护盾支援比值
    [NonSerialized]
    public bool shieldToSword;
    [NonSerialized]
    public bool randToHeart;

    //二阶
    public float _bossAbility = 1f;
    /// <summary>
    /// Stat multiplier for enemy monsters of level 20 in CreateMonster; _bossAbility plays the same
    /// role for the boss and its organs. InitTrial and InitPlot change these before the map is
    /// built.
    /// </summary>
    float _eliteAbility = 1f;

    /// <summary>
    /// Monster passive skill ids from the trial response; Initialize gives each one to every enemy
    /// monster.
    /// </summary>
    private List<int> skillIds;
    /// <summary>
    /// Called with the hero that released a skill; Apply adds one handler per equipment piece that
    /// carries attributes.
    /// </summary>
    public Action<Hero> SkillRelease; //释放技能后

    public Action<Organism> OnTreat; //治疗之后
    public Action<Organism> OnDie; //单位死亡

    #endregion

    #region Box&Drop

    [NonSerialized]
    public string pointKey = "00000000-0000-0000-0000-000000000000";
    /// <summary>
    /// Enemy drops sent with PointSuccess when a Normal, Plot or Boss battle is won.
    /// </summary>
    private List<EnemyDrop> drops = new List<EnemyDrop>();
    /// <summary>
    /// Box counts sent with the win request.
    /// </summary>
    BoxInfo box = new BoxInfo();

    /// <summary>
    /// Type 1, 2 and 3 raise the normal, middle and senior box counts; any other value is ignored.
    /// </summary>
    public void AddBox (int type)
    {
      switch (type) {
        case 1:
          box.normalBox++;
          break;
        case 2:
          box.middleBox++;
          break;
        case 3:
          box.seniorBox++;
          break;
      }
    }

    public void AddDrop (int id, int type)
    {
      drops.Add (new EnemyDrop (id, type));
    }
    #endregion

    #region PoolManager

    /// <summary>
    /// Looks up the spawn pool named "Combat" on every access.
    /// </summary>
    public static SpawnPool Pool {
      get { return PoolManager.Pools ["Combat"]; }
    }
    #endregion

    #region Unit
    /// <summary>
    /// A monster id whose death wins the battle; 0 means win once no enemy monsters remain.
    /// </summary>
    [NonSerialized]
    public int KillEnermy = -1; //杀死怪物
    /// <summary>
    /// A hero id whose death loses the battle; 0 means lose once no heroes remain.
    /// </summary>
    [NonSerialized]
    public int KilledHero = -1; //被击杀武将
    /// <summary>
    /// An allied monster id whose death loses the battle.
    /// </summary>
    [NonSerialized]
    public int KilledArmy = -1; //被击杀单位

    /// <summary>
    /// The boss kill wins only when the map condition asks for it, but the boss drop (type 3) is
    /// always recorded.
    /// </summary>
    public void BossDie ()
    {
      if (KillBoss) { //如果要求击败Boss
        Win ();
      }

      AddDrop (boss.id, 3);
    }

    #endregion

    #region UI

    /// <summary>
    /// Plays the round banner; Play(0, Round) starts the player turn and Play(1, Round) the enemy
    /// turn.
    /// </summary>
    private RoundUI roundUI; //回合UI

    public Transform normalCanvas;
    public Transform[] tutorialCanvas;
    public Transform trialCanvas;

    #endregion

    #region UIObject

    //人物集
    [HideInInspector]
    public List<Chartlet> chartlets = new List<Chartlet> ();
    #endregion

    #region Hero

    /// <summary>
    /// Heroes available before deployment, filled from the trial or hero query response.
    /// </summary>
    public List<THero> PreHeroes; //战斗前的武将

    /// <summary>
    /// Every hero on the field, including heroes placed by the map; onHeroes holds only those the
    /// player deployed and is the list shown in the result screen.
    /// </summary>
    List<Hero> heroes = new List<Hero>(); //战斗中武将
    private List<Hero> onHeroes = new List<Hero>(); //上阵武将

    // 玩家召唤英雄
    public void OnHero (THero hero)
    {
      // Deployment is allowed only in Deploy mode and while fewer than MAX_HERO heroes are on the
      // field.
      if (Mode != OpMode.Deploy)
      { //必须准备阶段
        return;
      }

      if (heroes.Count >= MAX_HERO)
      { //战场英雄最多不能超过4个
        return;
      }

      // Takes the first shown deployable cell with no body on it; if all are occupied the call
      // does nothing.
      var items = MapController.Instance.ShowItems;
      foreach (var item in items)
      { //城堡集合中去掉有人在的格子
        if (item.Body == null)
        { //寻找空位置
          // CreateHero already adds the hero to heroes; the hp from THero then replaces the
          // template hp so that saved damage carries over.
          Hero h = CreateHero (hero.id, item); //创建英雄
          h.hp = hero.hp;
          h.maxHp = hero.maxHp;
          onHeroes.Add (h); //加入上阵集合中
          return;
        }
      }
    }

    // 玩家取消武将
    public void OffHero (int heroId)
    {
      // Undoes OnHero: the hero leaves both lists, frees its cell and its object is destroyed at
      // once.
      if (Mode != OpMode.Deploy)
      {
        return;
      }

      Hero hero = GetHero (heroId);
      heroes.Remove (hero);
      onHeroes.Remove (hero);
      hero.SetItem (null);
      DestroyImmediate (hero.gameObject);
    }
    #endregion

    #region Animation

    /// <summary>
    /// Units whose death animation waits for AfterDamageAnimation.
    /// </summary>
    [NonSerialized]
    public List<Organism> DieAnimations = new List<Organism> ();
    [NonSerialized]
    public List<Hero> TurnPassiveAnima = new List<Hero>();
    [NonSerialized]
    public List<Hero> EndPassiveAnima = new List<Hero>();
    [NonSerialized]
    public List<Hero> DamagePassiveAnima = new List<Hero>();
    /// <summary>
    /// Plays the combined attack animations built in DoAttack.
    /// </summary>
    private AnimationScript animationScript;

    //所有表现
    public IEnumerator AfterDamageAnimation()
    {
      //1. 被动表现
      yield return DoPassive(DamagePassiveAnima);

      //2. 队尾单位死亡
      if(DieAnimations.Count <= 0)
        yield break;

      // All death routines start together and the list is cleared at once; one fixed second then
      // covers them, and no wait happens when nobody died.
      for(int i = 0; i < DieAnimations.Count; i++)
        StartCoroutine(DieAnimations[i]._Destroy(true));
      DieAnimations.Clear();
      yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Starts every queued passive animation in parallel, waits a fixed two seconds and then clears
    /// the list, so a passive queued during that wait is cleared without playing.
    /// </summary>
    public IEnumerator DoPassive(List<Hero> orgs)
    {
      if (orgs.Count <= 0)
        yield break;
      for (int i = 0; i < orgs.Count; i++)
      {
        StartCoroutine(orgs[i].skill.AnimationPassive());
      }
      yield return new WaitForSeconds(2f);
      orgs.Clear();
    }
    #endregion

    #region Enemy

    /// <summary>
    /// Base tech cost of a reform; ReformTech subtracts the equipment discount.
    /// </summary>
    private int reformTech = 100; //改造使用科技
    [HideInInspector]
    public int reduceTech; //降低科技
    [HideInInspector]
    public Boss boss;
    /// <summary>
    /// Enemy and allied monsters; AddEnemy keeps melee units in front so that StartAction moves
    /// them first.
    /// </summary>
    private List<Monster> eMonsters = new List<Monster> ();
    private List<Monster> aMonsters = new List<Monster>();
    private BackgroundUI backgroundUI;
    private ResultUI resultUI;
    public Hero Current { get; set; } //当前选择英雄
    public Chartlet Reform { get; set; }

    /// <summary>
    /// This and the next list properties return new lists, so callers may change them while the
    /// internal lists stay as they are.
    /// </summary>
    public List<Hero> Heroes
    {
      get
      {
        return new List<Hero>(heroes);
      }
    }

    public List<Hero> OnHeroes
    {
      get
      {
        return new List<Hero>(onHeroes);
      }
    }

    public List<Monster> EMonsters
    {
      get { return new List<Monster>(eMonsters); }
    }

    public List<Monster> AMonsters
    {
      get { return new List<Monster> (aMonsters); }
    }

    /// <summary>
    /// Enemy monsters first, then the boss if one exists; organs are not listed.
    /// </summary>
    public List<Organism> Enemies
    {
      get
      {
        List<Organism> rs = new List<Organism>();
        rs.AddRange(eMonsters.ToArray());
        if(boss!=null) 
          rs.Add(boss);
        return rs;
      }
    }

    /// <summary>
    /// Allied monsters first, then heroes.
    /// </summary>
    public List<Character> Armies
    {
      get
      {
        List<Character> rs = new List<Character>();
        rs.AddRange(aMonsters.ToArray());
        rs.AddRange(heroes.ToArray());
        return rs;
      }
    }

    /// <summary>
    /// Enemies followed by Armies; used where every living unit must be visited.
    /// </summary>
    public List<Organism> Organisms
    {
      get
      {
        List<Organism> rs = new List<Organism>();
        rs.AddRange(Enemies);
        rs.AddRange(Armies.ToArray());
        return rs;
      }
    }

    /// <summary>
    /// The enemy side returns only eMonsters, without the boss; the ally side returns the same list
    /// as Armies.
    /// </summary>
    public List<Character> GetOrganism(bool isEnemy) {
      if (isEnemy)
      {
        List<Character> rs = new List<Character>();
        rs.AddRange(eMonsters.ToArray());
        return rs;
      }
      return Armies;
    }

    //己方敌方物体对应格子
    public List<Item> GetOrganismItems(bool isEnemy)
    {
      // A boss adds every cell it covers, so the enemy list can be longer than the number of enemy
      // units.
      List<Item> rs = new List<Item>();
      if (isEnemy)
      {
        eMonsters.ForEach(e => rs.Add(e.Item));
        if (boss != null)
          rs.AddRange(boss.Items);
      }
      else
      {
        aMonsters.ForEach(a => rs.Add(a.Item));
        heroes.ForEach(h => rs.Add(h.Item));
      }
      return rs;
    }

    /// <summary>
    /// Adds one equipment piece's stats to a hero; id 0 means the slot is empty. In Trial mode hp
    /// and maxHp are not raised, only the other stats.
    /// </summary>
    private void ApplyToHero(Hero h, int equipId)
    {
      if (equipId == 0)
      {
        return;
      }
      VEquipment equip = GameManager.Instance.GetEquipment(equipId);
      EquipAttr attribute = equip.attr;

      // Trial heroes carry hp from earlier floors.
      if (this.CombatMode != CombatMode.Trial)
      {
        h.hp += equip.hp;
        h.maxHp += equip.hp;
      }
      h.maxShd += equip.shield;
      h.atk += equip.attack;
      h.pow += equip.magicPower;
      h.arm += equip.armor;
      h.res += equip.resistance;
      if (attribute != null)
      {
        h.SetAttribute(attribute);
      }
    }

    /// <summary>
    /// Applies one equipped piece to every hero on the field at that moment, then folds its
    /// attributes into the controller-wide flags and totals. Called once per slot by StartCombat,
    /// so heroes deployed later get none of it.
    /// </summary>
    private void Apply(int equipId)
    {
      if (equipId == 0)
      {
        return;
      }
      VEquipment equip = GameManager.Instance.GetEquipment(equipId);
      EquipAttr attribute = equip.attr;

      // ApplyToHero fetches the equipment again by the same id for each hero.
      foreach (var h in heroes)
      {
        ApplyToHero(h, equipId);
      }

      if (attribute == null)
      {
        return;
      }
      // Counters add up and flags combine with OR, so any equipment piece can switch a flag on and
      // none can switch it off.
      qinSound += attribute.qinSound;
      endRisk |= attribute.endRisk;
      dieBoom |= attribute.dieBoom;
      if (attribute.collageAdd != 0)
      {
        CollageController.Instance.AddBasicCollage(attribute.collageAdd);
      }
      CollageController.Instance.cantStore |= attribute.cantStore; // 是否可以储存
      shieldToSword |= attribute.shiledToSword; //护盾转剑
      randToHeart |= attribute.randToHeart;
      reduceTech += attribute.reduceTech;

      // The handler keeps this piece's attribute object; with skillAddHP 20 and maxHp 300, each
      // skill release heals 60.
      SkillRelease += hero =>
      {
        if(attribute.skillAddHP!=0)
          hero.Treat(hero, attribute.skillAddHP / 100f * hero.maxHp);
        if (attribute.skillMagicUp)
          hero.AddBuff<MagicPowerUp>(1);
      };
      // drugScaleHP is a percent, so 10 adds 0.1 to heartScale.
      heartScale += attribute.drugScaleHP / 100f;
    }

    /// <summary>
    /// Builds the boss on its anchor cell, copies template stats and scales them by _bossAbility,
    /// then builds each organ on its own cell.
    /// </summary>
    private void InitBoss(int id, Item item)
    {
      //创建Boss身体
      boss = backgroundUI.InstantiateBoss(item);
      // Stats are scaled after PropertyCopy, since copying afterwards would overwrite the scaled
      // values.
      VBoss mc = GameManager.Instance.GetBoss(id);
      boss.PropertyCopy(mc, item);
      AbilityAdjust(boss, _bossAbility);
      foreach (VBoss m in mc.organs)
      {
        // Organ position is the anchor plus (width-1, height-1); an organ with width 2 and height
        // 1 on a boss at (3,4) sits at (4,4).
        _Vector pos = item.position + new _Vector(m.width - 1, m.height - 1);
        Item it = MapController.Instance.GetItem(pos);
        Organ organ = backgroundUI.InstantiateOrgan(it);
        organ.SetBoss(boss);
        organ.PropertyCopy(m);
        AbilityAdjust(organ, _bossAbility);
        organ.SetItem(it);
      }
    }

    /// <summary>
    /// Instantiates the hero view on the cell, copies the template and adds it to heroes; callers
    /// such as OnHero adjust hp afterwards.
    /// </summary>
    public Hero CreateHero (int id, Item item)
    {
      var hero = backgroundUI.InstantiateHero(item);
      VHero mc = GameManager.Instance.GetHero(id);
      hero.PropertyCopy(mc);
      hero.SetItem(item);
      heroes.Add(hero);
      return hero;
    }

    /// <summary>
    /// Scales every combat stat and truncates toward zero: hp 105 at 0.6 gives 63, and atk 7 at 0.7
    /// gives 4.
    /// </summary>
    void AbilityAdjust(Organism organism, float scale) {
      organism.hp = (int)(organism.hp * scale);
      organism.maxHp = (int)(organism.maxHp * scale);

      organism.shd = (int)(organism.shd * scale);
      organism.maxShd = (int)(organism.maxShd * scale);

      organism.atk = (int)(organism.atk * scale);
      organism.pow = (int)(organism.pow * scale);
      organism.arm = (int)(organism.arm * scale);
      organism.res = (int)(organism.res * scale);
    }

    /// <summary>
    /// Status is set before PropertyCopy; elite scaling applies only to enemy monsters of level 20.
    /// AddEnemy runs before SetItem.
    /// </summary>
    public Monster CreateMonster (int id, Item item, bool isEnemy)
    {
      var monster = backgroundUI.InstantiateMonster(item);
      VMonster mc = GameManager.Instance.GetMonster(id);
      monster.Status = isEnemy ? (int)ItemStatus.Enemy : (int)ItemStatus.Army;
      monster.PropertyCopy(mc);
      if (isEnemy && mc.level == 20)
        AbilityAdjust(monster, _eliteAbility);
      AddEnemy(monster);
      monster.SetItem(item);
      return monster;
    }

    // 随机创建一个敌人
    public Monster CreateMonster (int id, bool isEnemy) 
    {
      // Picks random cells and drops each one that cannot hold this monster id, so every cell is
      // tried at most once; returns null if none fits.
      List<Item> items = MapController.Instance.GetAllItems();
      Monster monster = null;
      while (items.Count > 0) {
        int index = UnityEngine.Random.Range(0, items.Count);
        Item item = items [index];
        if (item.IsOccupiable (id)) {
          monster = CreateMonster (id, item, isEnemy);
          break;
        }
        items.RemoveAt (index);
      }
      return monster;
    }

    public Monster GetEMonster(int id)
    {
      foreach (Monster monster in eMonsters) {
        if (monster.id == id) {
          return monster;
        }
      }
      return null;
    }

    public void AddEnemy(Monster monster) {
      var enemies = monster.IsEnemy ? eMonsters : aMonsters;

      // 远程排队的地方
      int index = (monster.IsMelee ? 0 : enemies.Count);
      // Melee monsters are inserted at index 0 and ranged ones appended, so the newest melee unit
      // acts first and ranged units act last.
      enemies.Insert(index, monster);
    }

    public void RemoveMonster (Monster monster) {
      // The MonsterDie trigger fires before any win or lose check, so a map event can pause the
      // battle first.
      DoEvent(new MapEditor.Trigger(MapEditor.TriggerType.MonsterDie, monster.id));

      if (monster.IsEnemy)
      { // 怪物死亡
        // With KillEnermy 0 the battle is won once eMonsters is empty; with a positive id only
        // that monster's death wins. The type 1 drop is recorded in either case.
        eMonsters.Remove(monster);
        // 检查是否怪物全部死亡
        if (KillEnermy == monster.id || (KillEnermy==0 && KillEnermy == eMonsters.Count))
        {
          Win();
        }
        AddDrop(monster.id, 1);
      }
      else { // 单位死亡
        // An allied monster's death loses only when it matches KilledArmy.
        aMonsters.Remove(monster);
        if (KilledArmy == monster.id) {
          Lose();
        }
      }
    }

    /// <summary>
    /// Dispatches by runtime type; a boss or organ matches neither branch and is ignored here.
    /// </summary>
    public void RemoveOrganism(Organism organism)
    {
      if (organism is Hero)
      {
        RemoveHero(organism as Hero);
      }
      if (organism is Monster)
      {
        RemoveMonster(organism as Monster);
      }
    }

    public Hero GetHero (int id) 
    {
      foreach (Hero hero in heroes) {
        if (hero.id == id)
        {
          return hero;
        }
      }
      return null;
    }

    // 移除英雄
    public void RemoveHero (Hero hero, bool isDie=true, bool onlyRemove=false) {
      // onlyRemove takes the hero out of heroes with no lock change, trigger or condition check.
      heroes.Remove(hero);

      if (onlyRemove)
        return;

      // Every removal that goes on unlocks one collage slot; StartCombat locked one slot per empty
      // hero place.
      CollageController.Instance.InitLock(1);

      // 死亡
      if (isDie)
      {
        // Loses when LoseHeroDie is set, when the dead hero is the KilledHero target, or when
        // KilledHero equals the remaining hero count (0 means none left). A non-death removal wins
        // only when HeroLeave is set and the last hero has left.
        DoEvent(new MapEditor.Trigger(MapEditor.TriggerType.HeroDie, hero.id));

        // 英雄死亡，失败条件
        if ( (LoseHeroDie && isDie) || // 所有英雄死亡
          (KilledHero == hero.id || KilledHero == heroes.Count)) // 特定英雄死亡 或者 所有英雄死亡
        {
          Lose();
        }
      }
      else if (HeroLeave && heroes.Count == 0)
      { // 英雄全部逃离，胜利
        Win();
      }
    }
    #endregion

    #region Pass

    [NonSerialized]
    public bool KillBoss = false; //击败Boss达成条件
    [NonSerialized]
    public bool HeroLeave = false; //英雄逃离
    [NonSerialized]
    public bool LoseHeroDie = false; //单位死亡

    //法术之章增加法术能量的初始化值
    [NonSerialized]
    public int qinSound = 0;

    //扩展集锦
    [NonSerialized]
    public int extraCollage = 0;

    //损失一个单位结束回合
    [NonSerialized]
    public bool endRisk = false;

    //死亡爆炸
    [NonSerialized]
    public bool dieBoom = false;

    #endregion

    private bool isPause;
    private bool isEnd; //是否有意外结束战斗的情况

    [NonSerialized]
    public List<MapEditor.MapEvent> events;

    #region Queue

    #region variable
    public Func<Organism, Organism, IEnumerator> Attack;

    public Func<IEnumerator> EndAttack;

    public Action OnTurnEndable;
    #endregion


    //英雄行动
    public Coroutine StartHero(IEnumerator routine)
    {
      // HeroInAction stays true for the whole routine, which blocks CanAction and EndYourTurn.
      return StartCoroutine(_HeroAction(routine));
    }

    private IEnumerator _HeroAction(IEnumerator routine)
    {
      HeroInAction = true;
      yield return routine;
      HeroInAction = false;
      // When no hero can act any more, OnTurnEndable is called so that the turn can be offered for
      // ending.
      int remain = heroes.Where(h => h.CanAction).Count();
      if (remain == 0 && OnTurnEndable != null)
      {
        OnTurnEndable();
      }
    }

    //有伤害的战斗
    public IEnumerator DoAttack (CombatData combat)
    {
      // Applies all damage at once, records it in one AnimationData, waits for the animation, runs
      // the Attack listeners and fires the attack trigger. The contents list holds the attacker's
      // hit first, then any hit back, then the attacker's answer to it.
      VictimData victimData = combat.victim;
      Organism attacker = combat.attacker;

			//辅助战斗和BOSS战
			HashSet<Organism> addedVictims = new HashSet<Organism>();
			// addedVictims maps each organ to its boss, so a boss appears once in the animation
			// however many of its organs are hit.
			Damage bossDamage = null;

      AnimationData anmData = new AnimationData();
      anmData.attacker = attacker;
      Content sponsorContent = new Content();
      sponsorContent.isAttacker = true;
      sponsorContent.name = combat.animationName;
      anmData.contents.Add(sponsorContent);
      if (victimData != null)
      {
        Organism target = victimData.target;
        Damage damage = victimData.damage;
        sponsorContent.damages.Add(damage);
        anmData.affecters.Add(target);
				// An organ target records its boss, not the organ itself.
				if (target is Organ) {
					addedVictims.Add((target as Organ).Boss);
				} else {
					addedVictims.Add (target);
				}
				
        attacker.Attack(target, victimData.damage);

				//测试性buff
				if(attacker.BeforeBacked != null) {
					// Runs right after the main hit and before any hit back.
					attacker.BeforeBacked(target, victimData.damage);
				}
        
        //反伤
        _Vector backPos = target.HitBack(attacker);
        // A hit back needs a position from HitBack, a damage that allows it, and a target still
        // alive after the main hit.
        bool isBack = backPos != null && damage.canHitBack;
        if (isBack && !target.isDestroyed)
        {
          Damage backDamage = target.NormalDamage;
          backDamage.isBack = true;
          backDamage.position = backPos;
          target.Attack(attacker, backDamage);

          //反伤是独立攻击者，是victim反击attacker，动画结束才结算
          Content backContent = new Content();
          backContent.isAttacker = false;
          backContent.damages.Add(backDamage);
          anmData.contents.Add(backContent);
          //原方追加伤害
          if (attacker.backToBack && !attacker.isDestroyed)
          {
            // Only after the target hit back, and only if the attacker has backToBack and is still
            // alive, does the attacker strike again from the same position.
            Damage attackerBackDamage = attacker.NormalDamage;
            attackerBackDamage.isBack = true;
            attackerBackDamage.position = backPos;
            attacker.Attack(target, attackerBackDamage);

            //结算
            Content backToBackContent = new Content();
            backToBackContent.isAttacker = true;
            backToBackContent.damages.Add(attackerBackDamage);
            anmData.contents.Add(backToBackContent);
          }
        }

      }
      if (combat.affects != null)
      {
        //检查是否攻击了Boss
        if (victimData != null)
        {
          // bossDamage becomes the damage entry that later absorbs every extra hit on the same
          // boss.
          if (victimData.target is Boss || victimData.target is Organ)
          {
            bossDamage = victimData.damage;
          }
        }
        //辅助单位多次伤害
        List<Damage> addDamages = new List<Damage>();
        // Every side target takes its damage at once; only the animation bookkeeping below is
        // filtered.
        foreach (VictimData vt in combat.affects) {
          Organism target = vt.target;
          attacker.Hurt(target, vt.damage, false);

          // With more than 8 side targets, monster targets are hurt but not animated, which
          // shortens large group actions.
          if(combat.affects.Count > 8 && target is Monster) //过多的战斗，朋方行动减少表现时间
            continue;

          if (target is Organ)
          {
            Boss targetBoss = (target as Organ).Boss;
            if (addedVictims.Contains(targetBoss))
            { //当多个Organ属于同一个Boss，仅仅感谢不同，会执行多次表现
              // A further organ of a boss already shown is folded into bossDamage instead of
              // getting its own entry.
              addDamages.Add(vt.damage);
              continue;
            }
            else
            {
              addedVictims.Add(targetBoss);
            }
          }
          if (!addedVictims.Contains(target))
          {
            anmData.affecters.Add(target);
            addedVictims.Add(target);

            if (target is Boss || target is Organ)
            {
              bossDamage = vt.damage;
            }
          }
          else if (target is Boss)
          {
            addDamages.Add(vt.damage);
            continue;
          }
          sponsorContent.damages.Add(vt.damage);
        }
        // Each folded hit adds its physic, magic and chaos parts to the one boss damage entry.
        foreach (var item in addDamages)
        {
          bossDamage.AddSingleDamage(item.physic, item.magic, item.chaos);
        }
      }

      // Damage numbers are already applied; this only waits for the visuals.
      yield return animationScript.Show(anmData);

      //当攻击者有攻击监听(诅咒等效果)，才会触发回调
      if (Attack != null && victimData != null)
      {
        // Each listener runs in turn with a half-second pause before it; its returned routine is
        // yielded so the next waits for it to finish.
        var invocationList = Attack.GetInvocationList();
        foreach (var d in invocationList)
        {
          yield return new WaitForSeconds(0.5f);
          yield return d.DynamicInvoke(attacker, victimData.target);
        }
      }

      //行动完毕，触发Trigger.ATTACK
      DoEvent(new MapEditor.Trigger(attacker is Hero ? MapEditor.TriggerType.HeroMonster : MapEditor.TriggerType.MonsterHero, attacker.id));
    }
    #endregion

    #region 我方阶段

    public IEnumerator StartYourTurn ()
    {
      // 回合数自增
      Round++;
      // Waits while a map event is open before showing the new round.
      yield return new WaitWhile(() => isPause);

      //播放开始UI
      yield return roundUI.Play(0, Round);

      // Round limits are checked after the banner and before shields or turn start; with LoseRound
      // 5 the battle is lost when round 5 begins.
      if (LoseRound != 0 && Round >= LoseRound)
      { // 失败条件，当回合数大于等于玩家回合数，失败
        Lose();
        yield break;
      }
      if (WinRound != 0 && Round >= WinRound)
      { // 胜利条件，当回合数大于等于胜利回合数，胜利
        Win();
        yield break;
      }

      //回合开始
      Armies.ForEach(a => a.ShieldPhase());
      // Shields are refreshed first, then the collages, then each ally's StartTurn, and the queued
      // turn-start passives play last.
      CollageController.Instance.Refresh();
      Armies.ForEach(a => a.StartTurn());
      yield return DoPassive(TurnPassiveAnima);

			//所有死亡表现完后才轮到玩家
      IsYours = true;
    }

    /// <summary>
    /// ExitMode runs even when ending is refused, so clicking End always cancels the current
    /// selection.
    /// </summary>
    public void EndYourTurn () {
      ExitMode();

      //玩家操作和正在行动中不能结束回合
      if (!IsYours || HeroInAction)
      {
        return;
      }

      IsYours = false;
      if (!isEnd)
      {
        StartCoroutine(EndHeroAction());
      }
    }

    public IEnumerator EndHeroAction()
    {
      // Allied monsters act first, then end-of-turn damage listeners run one by one.
      yield return StartAction(aMonsters);

      if (EndAttack != null)
      {
        var invocationList = EndAttack.GetInvocationList();
        foreach (var d in invocationList)
          yield return d.DynamicInvoke(); // 回合结束伤害
      }

      //剩余集锦处理
      int remain = CollageController.Instance.Count;
      CollageController.Instance.Consume(remain);
      // 法术之章处理
      if (remain > 0 && qinSound > 0)
      {
        AddEnergy(qinSound);
      }
      //处理科技
      AddTech(25 * remain);

      // Ally turn-end effects run, then deaths and end passives play; a battle that ended by then
      // stops before the enemy phase.
      Armies.ForEach(a => a.EndTurn()); // 我方回合结束
      //我方结束攻击动画：队尾死亡、坐标轴他人死亡
      yield return AfterDamageAnimation();
      //我方结束被动
      yield return DoPassive(EndPassiveAnima);
      if (isEnd)
        yield break;

      //播放回合
      yield return roundUI.Play(1, Round);

      // 开始敌方回合
      Enemies.ForEach(e => e.ShieldPhase());
      // Enemies, including the boss, refresh shields and start their turn, then enemy monsters act
      // in list order and the boss acts last.
      Enemies.ForEach(e => e.StartTurn());
      //敌方行动
      yield return StartAction(eMonsters); //怪物行为在StartAction
      // The coroutine recurses into StartYourTurn, so each full round stays inside this one chain.
      if (boss != null)
      { //BOSS行为
        yield return boss.DoAction();
      }

      Enemies.ForEach(e => e.EndTurn()); // 敌方行动结束
      yield return AfterDamageAnimation();
      //开始我方回合
      yield return StartYourTurn();
    }

    /// <summary>
    /// Walks the live list passed in, waiting for open events before each unit and stopping at once
    /// when the battle has ended.
    /// </summary>
    private IEnumerator StartAction (List<Monster> monsters)
    {
      int i = 0;
      while (i < monsters.Count) {
        Monster monster = monsters [i];

        yield return new WaitUntil(() => !isPause);
        if (isEnd)
        {
          break;
        }
        if (monster.CanAction && monster.atkR > 0)
        { //检查怪物能否行动
          //行动
          AIReturn rt = GeneralAI.DoAction (monster);
          // Only units that can act and have an attack range above 0 act; the AI picks a path and
          // target, and death animations follow each action.
          yield return monster.DoAction (rt.path, rt.target);
          //表现
          yield return AfterDamageAnimation();
        }
        // A destroyed unit does not advance the index, so that once it is gone from this live list
        // the next unit, now at slot i, is not skipped.
        i += monster.isDestroyed ? 0 : 1; //处理当怪物队列中已有单位已被销毁时，怪物队列变化
      }
    }
    #endregion

    #region Init
    // 初始化指令集合
    void Awake ()
    {
      // Loads the default map by name and starts the level music; Initialize may replace MapInfo
      // later, as InitTrial does.
      Initialized = false; //设置为未初始化
      CombatMode = GameManager.Instance.CombatMode;//设置战斗模式

      //初始化地图
      MapInfo = GameManager.Instance.LoadMap(mapName+ ".eld", false); //关卡地图已由LoadCheckpoint读取
      // Events come from the loaded map; InitTrial reassigns them after loading its own map.
      events = MapInfo.events;

      int pointMusic = GameManager.Instance.GetPointMusic();
      BundleManager.Instance.Load<AudioClip>(BundleConfig.AUDIO_MUSIC + pointMusic, delegate (AudioClip music)
      {
        AudioManager.Instance.PlayMusic(music);
      });

      // Centres the camera on the screen in pixel units.
      SetCamera();
    }

    void Start ()
    {
      // UI parts are looked up here, so Initialize and the turn routines may use them from this
      // point on.
      animationScript = UIManager.Instance.Get<AnimationScript>();
      backgroundUI = UIManager.Instance.Get<BackgroundUI>();
      resultUI = UIManager.Instance.Get<ResultUI>();
      roundUI = UIManager.Instance.Get<RoundUI>();
      StartCoroutine(Initialize());
    }

    [NonSerialized]
    public CombatMode CombatMode; //关卡类型

    void SetCamera() {
      Camera cam = Camera.main;
      // An orthographic size of half the screen height in pixels makes one world unit one pixel;
      // both values use integer division.
      cam.orthographicSize = Screen.height / 2;
      cam.transform.position = new Vector3(Screen.width / 2, Screen.height / 2);
    }

    /// <summary>
    /// The mode setup runs first because it can replace MapInfo, then the background, cells and
    /// units are built, then skills, boss and conditions follow; Initialized is set last.
    /// </summary>
    IEnumerator Initialize() {
      switch (CombatMode)
      {
        case CombatMode.Trial:
          yield return InitTrial();
          break;
        case CombatMode.Plot:
          yield return InitPlot();
          break;
        case CombatMode.Normal:
        case CombatMode.Boss:
          yield return InitNormal();
          break;
        case CombatMode.Tutorial:
          InitTutorial();
          break;
        default:
          break;
      }

      //基础背景初始化
      animationScript.LoadImage(MapInfo.id);
      // Waits for the background before cells are read from MapController.
      yield return backgroundUI.Init();
      Debug.Log("地图初始化完成");
      // 初始化地图item
      InitMapItem();
      Debug.Log("地图元素初始化完成");

      // Runs after InitMapItem, so only enemy monsters placed by the map get these skills; each
      // monster gets its own instance found by class name in the Combat.MonsterSkill namespace.
      if (skillIds != null) {
        skillIds.ForEach(skillId => {
          MonsterPassiveSkill passiveSkill = GameManager.Instance.GetPassiveSkill(skillId);
          // An unknown class name throws and stops Initialize before Initialized is set.
          Type mType = Type.GetType("Combat.MonsterSkill." + passiveSkill.scriptName);

          // 没有本技能
          if (mType == null)
          {
            throw new Exception("找不到怪物被动:" + passiveSkill.scriptName);
          }

          // 给所有怪物赋予该技能
          foreach (var monster in eMonsters)
          {
            var skill = Activator.CreateInstance(mType) as MonsterSkill.BaseSkill;
            skill.id = passiveSkill.id;
            skill.val = passiveSkill.val;
            skill.name = passiveSkill.name;
            skill.desc = passiveSkill.desc;
            skill.OwnTo(monster);
          }
        });
      }

      // The boss is created after the skill loop, so it gets no monster passive skill.
      if (MapInfo.boss != null)
      {  //创建Boss
        MapEditor.Boss bossInfo = MapInfo.boss;
        Item item = MapController.Instance.GetItem(bossInfo.x, bossInfo.y);
        InitBoss(bossInfo.id, item);
      }

      // Without a map condition the defaults stay: no round limits, KillBoss false, and the -1
      // unit targets.
      if (MapInfo.condition != null)
      {
        SetCondition(MapInfo.condition);
      }

      Initialized = true;

      Debug.Log("初始化结束");
    }

    IEnumerator InitTrial()
    {
      // Trial flow: fetch the run, set equipment and heroes, scale enemies by floor, pick or load
      // the map, then set the win and loss conditions.
      Transform canvas = Instantiate<Transform>(trialCanvas);
      canvas.name = "OverlayCanvas";
      //发送天命挑战请求
      var operation = HttpManager.AsyncPost<VUserTrial>(GameConfig.TrialQuery, null);
      // Waits for the server reply; the response must carry card data, since it is read without a
      // check.
      yield return operation;
      //读取返回数据
      VUserTrial ut = operation.Get();

      //初始化装备
      Equipment = ut.equip;
      //初始化武将
      PreHeroes = ut.hero;
      //初始化统治力转化打出支持率
      VStatue statue = ut.statue;
      // Statue levels add to the support ratios; war 3 raises swordScale from 0.15 to 0.27.
      if (statue != null)
      {
        swordScale += statue.war*0.04f;
        shieldScale += statue.guard*0.05f;
        heartScale += statue.cure*0.02f;
        scrollEnergy += statue.arcane;
      }

      #region 层数对应参数
      // Integer division groups floors by ten; floor 25 gives grade 2, so bosses get 0.6 and
      // elites 1.4.
      int grade = ut.floor / 10;
      _bossAbility = 0.2f + grade * 0.2f; //20% 40% 60% 80% 100%
      _eliteAbility += grade*0.2f; //100% 120% 140% 160% 180%
      #endregion

      //初始化胜利失败条件
      MapEditor.Condition condition = new MapEditor.Condition
      {
        killedHero = 0
      };

      //初始化集锦
      VCardContent cardContent = ut.card;
      // The card content also sets the base collage count.
      CollageController.Instance.AddBasicCollage(cardContent.collage);

      //读取地图
      Card select = cardContent.select;
      //怪物或精英怪
      if(select == Card.Normal || select == Card.Elite)
      {
        // Normal and elite cards fill a random trial map with the listed monsters.
        int[] monsterIds = cardContent.monsterIds;

        //读取地图
        MapInfo = GameManager.Instance.RandomMap("Trial/Normal");
        //据ID添加怪物
        MapEditor.Item[][] items = MapInfo.items;
        // Monster cells are collected row by row and get the listed ids in that order; cells
        // beyond the list are cleared to 0.
        List<MapEditor.Item> monsters = new List<MapEditor.Item>();
        foreach(MapEditor.Item[] itemRows in items)
          foreach(MapEditor.Item it in itemRows)
            if(it.monsterID!=0)
              monsters.Add(it);
        for (int i = 0; i < monsters.Count; i++)
          monsters[i].monsterID = i<monsterIds.Length?monsterIds[i]:0;

        // Win when every enemy monster dies; killedHero 0 loses when no hero is left.
        condition.killEnermy = 0;
      }
      else
      {//boss
        // Boss cards load a named map and win on the boss kill.
        string fileName = cardContent.eld;
        MapInfo = MapUtil.Read("Trial/Boss/", fileName);

        condition.killBoss = true;
      }
      // This condition replaces any one stored in the map file.
      MapInfo.condition = condition;
      events = MapInfo.events;
      // Scatters random chartlets on the plain empty cells of the chosen map.
      RandomChartlet(MapInfo);

      //初始化技能
      if (ut.skill != null)
      {
        // Passive skill ids for Initialize to give to enemy monsters.
        skillIds = ut.skill.current;
      }
    }

    IEnumerator InitNormal()
    {
      // Requests the player's heroes and turns each into a THero with full template hp; status 3
      // is stored as state 1.
      Transform canvas = Instantiate<Transform>(normalCanvas);
      canvas.name = "OverlayCanvas";
      //发送武将请求
      var operation = HttpManager.AsyncPost<List<VUserHero>>(GameConfig.HeroQuery, new HeroQuery());
      yield return operation;
      //读取返回数据
      List<VUserHero> heroes = operation.Get();
      PreHeroes = new List<THero>();
      foreach (var hero in heroes)
      {
        VHero mc = GameManager.Instance.GetHero(hero.heroId);
        // Only the status value 3 is mapped; every other status becomes 0.
        int state = hero.status == 3 ? 1 : 0; //3表示死亡
        var h = new THero(hero.heroId, mc.hp, state);
        h.maxHp = h.hp;
        PreHeroes.Add(h);
      }

      // Checkpoints of type 1 keep only four random enemy monsters of the map.
      int pointId = GameManager.Instance.PointId;
      Checkpoint cp = GameManager.Instance.GetCheckpoint(pointId);
      if(cp.type == 1)
      {//竞技场随机怪物
        // With 7 enemy cells, 3 random ones are cleared; with 4 or fewer the loop does not run.
        int reserve = 4;
        List<MapEditor.Item> mItems = new List<MapEditor.Item>();
        foreach (MapEditor.Item[] itemRows in MapInfo.items)
          foreach (MapEditor.Item item in itemRows)
            if (item.monsterID != 0 && item.isEnemy)
              mItems.Add(item);
        // The list shrinks with each pick, so every cleared cell is a different one.
        int remove = mItems.Count - reserve;
        for(int i = 0; i < remove; i++)
        {
          int pos = UnityEngine.Random.Range(0, mItems.Count);
          mItems[pos].monsterID = 0;
          mItems.RemoveAt(pos);
        }
      }
    }

    /// <summary>
    /// Plot maps load heroes like Normal mode, then set a fixed boss scale for some boss ids; other
    /// bosses keep the default of 1.
    /// </summary>
    IEnumerator InitPlot() {
      yield return InitNormal ();
      // A map without a boss keeps _bossAbility unchanged.
      if (MapInfo.boss == null) {
        yield break;
      }
      // The checks are separate ifs; each id matches at most one of them.
      int _bossId = MapInfo.boss.id;
      //70 80 100 3选1
      if (_bossId == 9 || _bossId == 18)
      {
        _bossAbility = 0.6f;
      }
      //90 110 130 3选1
      if (_bossId == 1 || _bossId == 12 || _bossId == 20) {
        _bossAbility = 0.7f;
      }
      //120
      if (_bossId == 14) {
        _bossAbility = 0.4f;
      }
      //150
      if (_bossId == 5) {
        _bossAbility = 0.5f;
      }
    }

    /// <summary>
    /// Copies the tutorial canvas whose object name equals the current point id, if any, and sets a
    /// fixed equipment suit.
    /// </summary>
    void InitTutorial()
    {
      foreach(Transform canvas in tutorialCanvas)
      {
        if(canvas.name.Equals(GameManager.Instance.PointId.ToString()))
        {
          Transform newCanvas = Instantiate<Transform>(canvas);
          newCanvas.name = "OverlayCanvas";
          break;
        }
      }
      // Tutorial heroes always get this one set of equipment ids.
      Equipment = new EquipSuit
      {
        weaponId = 1101,
        armorId = 4101,
        drugId = 3101,
        decorationId1 = 5119,
        decorationId2 = 5120
      };
    }

    /// <summary>
    /// Places between 3 and 10 chartlets, since Random.Range with integers excludes the upper
    /// bound, on random empty plain cells outside the boss area.
    /// </summary>
    void RandomChartlet(MapEditor.Map map)
    {
      int count = UnityEngine.Random.Range(3, 11);
      MapEditor.Boss bossInfo = map.boss;
      MapEditor.Item[][] items = map.items;
      List<MapEditor.Item> emptyItems = new List<MapEditor.Item>();
      for (int i = 0; i < items.Length; i++)
        for (int j = 0; j < items[i].Length; j++)
        {
          MapEditor.Item item = items[i][j];
          bool occupyByBoss = false;
          if (bossInfo != null)
          {
            // The boss template is fetched again for each cell.
            VBoss mc = GameManager.Instance.GetBoss(bossInfo.id);
            // The boss area counts rows y to y+height and columns x to x+width, both ends
            // included.
            occupyByBoss = i >= bossInfo.y && i <= (bossInfo.y + mc.height);
            occupyByBoss &= j >= bossInfo.x && j <= (bossInfo.x + mc.width);
          }
          // Cells used for deployment, monsters, existing elements or non-plain terrain are
          // skipped.
          if (item.isDeployable || item.monsterID != 0 || item.element != null || item.attr != MapEditor.TerrainAttr.Plain || occupyByBoss)
            continue;
          emptyItems.Add(item);
        }
      // Stops early when fewer empty cells than the count exist; each pick is removed so no cell
      // gets two chartlets.
      while (count > 0 && emptyItems.Count > 0)
      {
        int index = UnityEngine.Random.Range(0, emptyItems.Count);
        MapEditor.Item item = emptyItems[index];
        item.element = new MapEditor.Chartlet
        {
          id = GameManager.Instance.RandomChartlet()
        };
        count--;
        emptyItems.RemoveAt(index);
      }
    }

    // 初始化地图格子
    void InitMapItem()
    {
      // Copies terrain for every cell, then builds at most one thing: an element first, else a
      // monster, else a hero, else the deploy marker.
      MapEditor.Item[][] items = MapInfo.items;
      int rows = items.Length;
      // The column count comes from the first row and is used for every row.
      int cols = items[0].Length;
      for (int y = 0; y < rows; y++)
        for (int x = 0; x < cols; x++)
        {
          MapEditor.Item info = items[y][x];
          Item item = MapController.Instance.GetItem(x, y);
          item.attribute = info.attr;
          if (info.element != null)
            SetItemElement(info.element, item);
          else if (info.monsterID != 0)
            CreateMonster(info.monsterID, item, info.isEnemy);
          else if (info.heroID != 0)
            CreateHero(info.heroID, item);
          else if (info.isDeployable)
            MapController.Instance.ShowItem(item, 0);
        }
    }

    /// <summary>
    /// Called when the player confirms deployment; in Tutorial mode it also asks the server for the
    /// point key without waiting for it.
    /// </summary>
    public bool StartCombat() {
      if (CombatMode == CombatMode.Tutorial) {
        StartPoint sp = new StartPoint
        {
          id = GameManager.Instance.PointId
        };
        // pointKey stays at its default until the reply arrives.
        HttpManager.Post<String>(GameConfig.StartCombat, sp, key =>
        {
          pointKey = key;
        });
      }

      // One collage slot stays locked for each empty hero place; with 3 heroes one slot is locked.
      // RemoveHero unlocks one slot per hero that dies or leaves.
      CollageController.Instance.InitLock(MAX_HERO - heroes.Count);
      CollageController.Instance.LockStore(1);

      //退出模式(点击移动后直接准备)
      ExitMode();

      // Hero passives start before the equipment is applied.
      heroes.ForEach(h => h.skill.DoPassive());

      // Each slot is applied in turn; an empty slot has id 0 and is skipped.
      EquipSuit eq = Equipment;
      Apply(eq.weaponId);
      Apply(eq.armorId);
      Apply(eq.decorationId1);
      Apply(eq.decorationId2);
      Apply(eq.drugId);

      // The ENTER trigger can open an event, which StartYourTurn waits for.
      DoEvent(MapEditor.Trigger.ENTER);

      StartCoroutine(StartYourTurn());
      return true;
    }
    #endregion

    /// <summary>
    /// Places a pooled or new effect object at the given position and returns its Effect component.
    /// </summary>
    public Effect CreateEffect(Vector3 pos)
    {
      Transform trans = backgroundUI.InstantiateEffect();
      trans.position = pos;
      return trans.GetComponent<Effect>();
    }

    #region Chartlet

    /// <summary>
    /// Creates a trigger object on the cell and adds the component that matches the element's
    /// runtime type.
    /// </summary>
    private void SetItemElement(MapEditor.Element element, Item item)
    {
      Transform trans = backgroundUI.InstantiateTrigger();
      //添加背景图
      if (element.imageBytes != null)
      {
        // The 1×1 size is a placeholder; LoadImage resizes the texture to the stored image.
        Texture2D tex = new Texture2D(1, 1);
        tex.LoadImage(element.imageBytes);
        trans.GetComponent<RawImage>().texture = tex;
      }
      else
      {
        trans.GetComponent<RawImage>().color = Color.clear;
      }

      // A chartlet copies name, block, repeat and buff flags from its template and loads its
      // sprite by id.
      if (element is MapEditor.Chartlet)
      {
        MapEditor.Chartlet chartlet = element as MapEditor.Chartlet;
        VChartlet vChartlet = GameManager.Instance.GetChartlet(chartlet.id);
        Chartlet co = trans.gameObject.AddComponent<Chartlet>();
        co.cname = vChartlet.name;
        co.isBlock = vChartlet.block;
        co.isRepeat = vChartlet.repeat;
        co.buffID = vChartlet.buffId;
        item.Trigger = co;

        //图片
        RawImage rawImage = trans.GetComponent<RawImage>();
        // Makes the image visible again after the clear colour set above for elements without
        // image bytes.
        rawImage.color = Color.white;
        BundleManager.Instance.LoadImage(BundleConfig.SPRITE_CHARTLET, chartlet.id.ToString(), rawImage);

        // Registered so that EnterReform can show every chartlet.
        chartlets.Add(co);
      }
      else if (element is MapEditor.EscapePoint)
      {
        EscapePoint point = trans.gameObject.AddComponent<EscapePoint>();
        item.Trigger = point;
      }
      else if (element is MapEditor.TreasureBox)
      {
        MapEditor.TreasureBox box = element as MapEditor.TreasureBox;
        TreasureBox co = trans.gameObject.AddComponent<TreasureBox>();
        co.itemId = box.itemId;
        item.Trigger = co;
      }
      else if (element is MapEditor.EventPoint)
      {
        MapEditor.EventPoint ep = element as MapEditor.EventPoint;
        EventPoint eventPoint = trans.gameObject.AddComponent<EventPoint>();
        eventPoint.id = ep.id;
        item.Trigger = eventPoint;
      }
    }
    #endregion

    #region Test
    /// <summary>
    /// Tech accumulates from leftover collages and pays for reforms.
    /// </summary>
    [HideInInspector]
    public int Tech;//科技树  
    [HideInInspector]
    public int ReformTech {
      get
      {
        // reduceTech adds up the discounts of every equipment piece in Apply.
        return reformTech - reduceTech;
      }
    }
    /// <summary>
    /// Temporary energy comes from the currently shown route; trueEnergy is banked energy. Energy
    /// sums both.
    /// </summary>
    [HideInInspector]
    public int tempEnergy;
    [HideInInspector]
    public int trueEnergy;
    /// <summary>
    /// Banked energy and tech are capped at these values.
    /// </summary>
    public const int MAX_ENERGY = 100;
    public const int MAX_TECH = 100;
    public int Energy
    {
      get{return tempEnergy+trueEnergy;}
    }
    /// <summary>
    /// Receives the total Energy after every change.
    /// </summary>
    public Action<int> EnergyChange;
    public Action<float> ReformDelegates;
    /// <summary>
    /// A reform needs tech at least equal to the discounted cost.
    /// </summary>
    public bool CanReform
    {
      get { return Tech >= ReformTech; }
    }

    // 增加临时能量，计算的时候加上trueEnergy
    public void AddTempEnergy (int value)
    {
      // The cap leaves room only up to the banked amount: with trueEnergy 80 and 30 added,
      // tempEnergy becomes 20 and Energy reads 100.
      tempEnergy += value;
      //最多只能100
      tempEnergy = Mathf.Clamp(tempEnergy, 0, MAX_ENERGY-trueEnergy);

      if (EnergyChange != null)
      {
        EnergyChange(Energy);
      }
    }
    //清空临时能量
    public void ClearTempEnergy()
    {
      // Used when a move selection is cancelled in ExitMode.
      tempEnergy = 0;
      if (EnergyChange != null)
      {
        EnergyChange(Energy);
      }
    }

    //增加能量
    public void AddEnergy (int value)
    {
      // Banked energy is clamped to 0 through MAX_ENERGY, so negative values spend energy without
      // going below zero.
      trueEnergy = Mathf.Clamp(trueEnergy + value, 0, MAX_ENERGY);

      if (EnergyChange != null)
      {
        EnergyChange(Energy);
      }
    }

    /// <summary>
    /// Pays the current reform cost; it does not check CanReform, and AddTech keeps the result at
    /// or above 0.
    /// </summary>
    public void ReformConsume ()
    {
      AddTech(-ReformTech);
    }

    //增加科技，临界
    public void AddTech (int value)
    {
      // ReformDelegates gets the fill ratio; Tech 75 reports 0.75.
      Tech = Mathf.Clamp(Tech + value, 0, MAX_TECH);

      if (ReformDelegates != null)
      {
        ReformDelegates(Tech * 1.0f / MAX_TECH);
      }
    }
    #endregion

    #region Operation

    // 显示能量技能和按钮
    public void ShowEneryButton() {
      // The energy button appears only when the selected hero has an energy skill that can
      // activate now.
      if (Current != null && Current.skill is EnergySkill)
      {
        EnergySkill energySkill = Current.skill as EnergySkill;
        if (energySkill.CanActive())
        {
          EventManager.Instance.QueueEvent(new EnergyButton(true));
        }
      }
    }

    // 选择路径，判断路径是否有效
    public void ConfirmRoute (Item item)
    {
      // The shown route sets the step count, which decides how many collages are taken and how
      // many textures are shown.
      MapController.Instance.ShowRoute(item);
      int steps = MapController.Instance.Route.Count;
      List<Collage> collages = CollageController.Instance.GetCollages(steps);

      // Heroes that can move and attack see their attack range around the route end.
      if (Current.canMoveAtk)
      {
        MapController.Instance.ShowEdge(item.position, Current.atkR);
      }
      else
      {
        MapController.Instance.HideEdge();
      }

      // One texture is shown on each route cell in route order.
      Texture[] picks = CollageController.Instance.Flash(steps);
      int i = 0;
      // 显示当前路径的格子贴图
      foreach (var routeItem in MapController.Instance.Route)
      {
        routeItem.ShowCollage(picks[i]);
        ++i;
      }

      // Scroll collages on the route turn into temporary energy at scrollEnergy each.
      int scrolls = collages.Where(co => co == Collage.Scroll).Count();
      tempEnergy = 0; // only the route chosen last counts
      AddTempEnergy(scrolls * scrollEnergy);

      //如果是集锦英雄，那么直接使用技能,否则开启能量释放
      if (Current.skill is CollageSkill)
      {
        // Collage skills fire as soon as the route is confirmed; other skills wait for the energy
        // button.
        Current.skill.Active(item);
      }
      else
      {
        ShowEneryButton();
      }
    }

    //可改造点击
    public void EnterReform ()
    {
      // Reform mode opens only from Normal mode during the player's turn, and every chartlet is
      // asked to show itself.
      if (Mode != OpMode.Normal || !IsYours)
      {
        return;
      }
      Mode = OpMode.Reform;
      // 改造物体
      foreach (var item in chartlets)
      {
        item.ReformShow();
      }
    }

    /// <summary>
    /// Cancels the current mode and always returns to Normal, also after Deploy, which is how
    /// StartCombat leaves deployment.
    /// </summary>
    public void ExitMode() {
      switch (Mode)
      {
        case OpMode.Reform:
          // 取消改造
          if (Reform != null)
          {
            Reform.ScaleTo(1);
            Reform = null;
          }
          break;
        case OpMode.Move:
          // 取消选中，移动和能量调整到默认状态
          Current = null;
          CollageController.Instance.CancelFlash();
          EventManager.Instance.QueueEvent(new EnergyButton(false));
          ClearTempEnergy();
          break;
        default:
          break;
      }
      // Move and cell highlights are cleared for every mode.
      MapController.Instance.CancelMove();
      MapController.Instance.CancelShowItems();
      Mode = OpMode.Normal;
    }
    #endregion

    #region ActContral
    /// <summary>
    /// Copies the map condition; LoseHeroDie is set when HeroLeave is on, or when no round limit
    /// and no hero or ally target is given, so then any hero death loses.
    /// </summary>
    public void SetCondition(MapEditor.Condition condition)
    {
      LoseRound = condition.loseRound;
      WinRound = condition.winRound;
      HeroLeave = condition.heroLeave;
      KillEnermy = condition.killEnermy;
      KillBoss = condition.killBoss;
      KilledHero = condition.killedHero;
      KilledArmy = condition.killedArmy;
      if(HeroLeave|| (LoseRound==0&&KilledHero == -1 && KilledArmy == -1))
      {
        LoseHeroDie = true;
      }
    }

    /// <summary>
    /// The first Win or Lose sets isEnd; later calls return at once.
    /// </summary>
    public void Lose ()
    {
      if (isEnd)
      {
        return;
      }
      // isEnd is set right after the result routine starts, and StartAction and EndHeroAction stop
      // on it.
      StartCoroutine(WaitContinue(false));
      isEnd = true;
    }

    /// <summary>
    /// Waits until no hero action runs, fires the WIN or LOSE trigger, waits for any event it
    /// opened, then reports the result.
    /// </summary>
    public IEnumerator WaitContinue (bool isWin)
    {
      //战斗正在进行
      yield return new WaitWhile(()=>HeroInAction);

      //Event
      if (isWin)
        DoEvent(MapEditor.Trigger.WIN);
      else
        DoEvent(MapEditor.Trigger.LOSE);
      // The trigger above can pause the battle with an event dialog.
      yield return new WaitUntil(() => !isPause);

      if (isWin)
      {
        #region Win
        // Normal, Plot and Boss wins send the point key with boxes and drops; the result UI is
        // filled in the callback.
        int pointId = GameManager.Instance.PointId;
        switch (CombatMode)
        {
          case CombatMode.Normal:
          case CombatMode.Plot:
          case CombatMode.Boss:
            PointSuccess success = new PointSuccess(pointId, pointKey);
            success.box = box;
            success.drops = drops;
            HttpManager.Post<Reward>(GameConfig.CPSuccess, success, reward =>
            {
              resultUI.SetData(new ResultEvent(this.onHeroes, true, reward));
            });
            break;
          case CombatMode.Trial:
            // Trial wins send each surviving hero's hp and maxHp so the run can carry damage on.
            TrialPass pass = new TrialPass(pointKey);
            foreach (Hero hero in heroes)
            {
              pass.AddHero(hero.id, hero.hp, hero.maxHp);
            }
            HttpManager.Post<int>(GameConfig.TrialPass, pass, gold => {
              Reward reward = new Reward();
              reward.gold = gold;
              resultUI.SetData(new ResultEvent(this.onHeroes, true, reward));
            });
            break;
          case CombatMode.Tutorial:
            //抽取集锦
            HttpManager.Post<Reward>(GameConfig.CPSuccess, new PointSuccess(pointId, pointKey), reward =>
            {
              resultUI.SetData(new ResultEvent(this.onHeroes, true, reward));
            });
            break;        
        }
        #endregion
      }
      else
        resultUI.SetData(new ResultEvent(this.onHeroes, false, null));
    }

    /// <summary>
    /// Mirrors Lose with a winning result.
    /// </summary>
    public void Win ()
    {
      if (isEnd)
      {
        return;
      }
      StartCoroutine(WaitContinue(true));
      isEnd = true;
    }

    //触发器触发
    public void DoEvent (MapEditor.Trigger trigger)
    {
      // Every event whose trigger equals this one pauses the battle, queues its dialog and is
      // removed after Continue, so each map event fires once.
      if (events == null)
        return;
      events.ForEach(evt =>
      {
        if (trigger.Equals(evt.trigger))
        {
          isPause = true;
          StartCoroutine(DeleteEvent(evt));
          EventManager.Instance.QueueEvent(new CombatEvent(evt));
        }
      });
    }

    /// <summary>
    /// Removal waits for Continue rather than happening inside DoEvent's ForEach, so the events
    /// list is not changed while it is being iterated.
    /// </summary>
    private IEnumerator DeleteEvent (MapEditor.MapEvent _event)
    {
      //完成事件后再删除
      yield return new WaitUntil(() => !isPause);
      events.Remove(_event);
    }

    /// <summary>
    /// Called when an event dialog closes; it releases every routine waiting on isPause.
    /// </summary>
    public void Continue ()
    {
      isPause = false;
    }

    //结果处理触发
    public void DoEventResults (List<MapEditor.EventResult> results)
    {
      // Applies each result in order; a null list does nothing.
      if (results != null)
        foreach (MapEditor.EventResult evtRs in results)
        {
          Debug.Log(evtRs.type);
          DoEventResult(evtRs);
        }
    }

    /// <summary>
    /// first and second mean different things per type: hero id and hp for HeroHP, buff id for
    /// AllBuff, monster id for EnemyLeave.
    /// </summary>
    private void DoEventResult (MapEditor.EventResult result)
    {
      MapEditor.Result type = result.type;
      int first = result.first;
      int second = result.second;

      switch (type)
      {
        case MapEditor.Result.HeroHP:
          Hero hero = GetHero(first);
          if (hero != null)
            hero.AddHP(second);
          break;
        case MapEditor.Result.AllBuff:
          foreach (Character c in this.Armies)
          {
            c.AddBuff(first);
          }
          break;
        case MapEditor.Result.EnemyLeave:
          // A missing monster or hero id is ignored.
          Monster monster = GetEMonster(first);
          if (monster != null)
            monster.Die();
          break;
        case MapEditor.Result.Win:
          Win();
          break;
        case MapEditor.Result.Lose:
          Lose();
          break;
      }
    }
    #endregion
  }
}
