/*
 * Trial-mode battle preparation built from three components. PreHero is one hero in the list: left
 * clicks queue TrialHeroOn to add or remove it, right clicks queue HeroInfoEvent, and hovering
 * toggles HeroAttrEvent. PrepareUI handles TrialHeroOn by moving the hero into the first empty
 * HeroSelect slot or back out, keeping the CombatController roster in step; a left click on a
 * filled slot queues the same removal event. Setup waits for the controller, loads the five
 * equipment slots, builds the list, and StartGame posts the chosen hero ids.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;
namespace Combat.Trial
{
    /// <summary>
    /// 养成战斗英雄上场槽
    /// </summary>
    public class HeroSelect : MonoBehaviour, IPointerClickHandler
    {
        public RawImage icon; //头像
        public PreHero PHero { get; private set; }

        public RawImage collage;
        void Start()
        {
        }

        public void ChooseHero(PreHero onHero)
        {
            this.PHero = onHero;
            icon.enabled = true;
            // The head image comes from a bundle named per hero id; the frame comes from the
            // collage bundle, keyed by the hero's collage value.
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + PHero.Info.id, "head", icon);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, PHero.Info.collage.ToString(), collage);
        }

        public void RemoveHero()
        {
            PHero = null;
            icon.enabled = false;
            // Clearing resets the frame to GameManager's initial texture instead of disabling it.
            collage.texture = GameManager.Instance.initTex;
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            // Only a left click on a filled slot does anything. Removal goes through the event, so
            // PrepareUI clears the slot and updates the controller together.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                //点击头像移除英雄
                if (PHero != null)
                {
                    Singleton<EventManager>.Instance.QueueEvent(new TrialHeroOn(false, PHero));
                }
            }
        }
    }
    /// <summary>
    /// 养成战斗备选英雄
    /// </summary>
    public class PreHero : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public RawImage icon; //头像
        public Image select; //已选择
        public Image Lock; //被锁
        public RawImage collage; //拼图
        /// <summary>
        /// SetData sets Info by looking up the hero id in GameManager.
        /// </summary>
        public THero Hero { get; set; }
        public VHero Info { get; private set; }

        public HeroSelect HeroSelect { get; set; }

        /// <summary>
        /// A hero counts as on exactly while it holds a slot reference.
        /// </summary>
        public bool IsOn => HeroSelect != null;
        private void Start()
        {

        }
        public void SetData(THero hero)
        {
            this.Hero = hero;
            Info = GameManager.Instance.GetHero(hero.id);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + hero.id, "head", icon);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, Info.collage.ToString(), collage);
            //这里验证死亡状态 用hp 不要用status
            this.Lock.enabled = hero.hp <= 0 ? true : false;
        }

        /// <summary>
        /// Links both ways: this entry keeps the slot, and the slot shows this hero. Off undoes
        /// both and needs a slot to be set.
        /// </summary>
        public void On(HeroSelect hero)
        {
            HeroSelect = hero;
            hero.ChooseHero(this);
            select.enabled = true;
        }

        public void Off()
        {
            HeroSelect.RemoveHero();
            HeroSelect = null;
            select.enabled = false;
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            //左键选择英雄
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                //死亡不能使用
                if (Lock.enabled) { return; }

                // Dead heroes (hp at or below zero) were already rejected above. The event carries
                // the opposite of the current state, so each click toggles the hero.
                if (IsOn)
                {
                    Singleton<EventManager>.Instance.QueueEvent(new TrialHeroOn(false, this));
                }
                else
                {
                    Singleton<EventManager>.Instance.QueueEvent(new TrialHeroOn(true, this));
                }
            }
            //右键查看英雄属性
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                //关闭属性面板
                Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(false, null));
                //查看英雄页面
                Singleton<EventManager>.Instance.QueueEvent(new HeroInfoEvent(this));
            }
        }

        /// <summary>
        /// Hovering shows this hero's attributes; leaving hides them with a null payload.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(true, Info));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(false, null));
        }
    }
    /// <summary>
    /// 养成战斗准备界面
    /// </summary>
    public class PrepareUI : BaseUI
    {
        public Transform mainTr; //主界面
        public HeroDetails heroDetails; //英雄详细
        public Button openEnemy; //查看敌人
        public EnemyLook enemyLook; //敌人查看
        public Transform content; //内容物
        public PreHero heroPrefab;//英雄预制体
        public HeroSelect[] heroSelects;//英雄上场槽
        /// <summary>
        /// Five slots are expected, in the order weapon, armor, drug and two decorations, matching
        /// the suit fields read in InitPrepare.
        /// </summary>
        public EquipSelect[] equipSelects;//装备选择

        public Button start; //开始
        public Button back; //返回

        private List<PreHero> allHeroes = new List<PreHero>();
        private List<VHero> allDatas = new List<VHero>();

        private void Awake()
        {
            // Types are set by index, so the inspector order of equipSelects must match.
            equipSelects[0].Type = EquipType.Weapon;
            equipSelects[1].Type = EquipType.Armor;
            equipSelects[2].Type = EquipType.Drug;
            equipSelects[3].Type = EquipType.Decoration;
            equipSelects[4].Type = EquipType.Decoration;
            openEnemy.onClick.AddListener(() =>
            {
                enemyLook.SetData();
            });
            start.onClick.AddListener(StartGame);
            back.onClick.AddListener(Back);
            Singleton<EventManager>.Instance.AddListener<HeroInfoEvent>(OpenHero, true);
            Singleton<EventManager>.Instance.AddListener<HeroDetailsEvent>(ListenHeroDetailsEvent, true);
            Singleton<EventManager>.Instance.AddListener<TrialHeroOn>((TrialHeroOn trialHero) =>
            {
                if (trialHero.IsShow)//加入
                {
                    OnHero(trialHero.Hero);
                }
                else //移除
                {
                    OffHero(trialHero.Hero);
                }
            }, true);
        }
        /// <summary>
        /// Waits for CombatController.Initialized because InitPrepare reads Equipment and
        /// PreHeroes.
        /// </summary>
        private System.Collections.IEnumerator Start()
        {
            //等待数据拉取完毕
            yield return new WaitUntil(() =>
            {
                return Singleton<CombatController>.Instance.Initialized;
            });
            InitPrepare();
        }
        /// <summary>
        /// 初始化准备
        /// </summary>
        void InitPrepare()
        {
            EquipSuit suit = Singleton<CombatController>.Instance.Equipment;
            equipSelects[0].SetEquip(suit.weaponId);
            equipSelects[1].SetEquip(suit.armorId);
            equipSelects[2].SetEquip(suit.drugId);
            equipSelects[3].SetEquip(suit.decorationId1);
            equipSelects[4].SetEquip(suit.decorationId2);
            //初始总英雄列表
            List<THero> allTHeroes = Singleton<CombatController>.Instance.PreHeroes;
            // Unlike normal mode, no hero is placed in a slot here; every hero starts off.
            for (int i = 0; i < allTHeroes.Count; i++)
            {
                THero hero = allTHeroes[i];
                PreHero ui_Hero = Instantiate(heroPrefab, content);
                ui_Hero.SetData(hero);
                allHeroes.Add(ui_Hero);
                allDatas.Add(ui_Hero.Info);
            }
        }
        /// <summary>
        /// 英雄上场
        /// </summary>
        /// <param name="preHero"></param>
        public void OnHero(PreHero preHero)
        {
            //遍历所有阵位 找空位
            for (int i = 0; i < heroSelects.Length; i++)
            {
                // Takes the first slot with no hero; when all slots are full the request does
                // nothing.
                HeroSelect heroSelect = heroSelects[i];
                //如果槽位没满 则上阵
                if (heroSelect.PHero == null)
                {
                    preHero.On(heroSelect);
                    Singleton<CombatController>.Instance.OnHero(preHero.Hero);
                    break;
                }
            }
        }

        public void OffHero(PreHero preHero)
        {
            // The controller is updated before the slot is cleared; Off expects the hero to hold a
            // slot.
            Singleton<CombatController>.Instance.OffHero(preHero.Hero.id);
            preHero.Off();
        }

        /// <summary>
        /// 打开英雄具体面板
        /// </summary>
        /// <param name="infoEvent"></param>
        public void OpenHero(HeroInfoEvent infoEvent)
        {
            PreHero preHero = infoEvent.Hero;
            mainTr.gameObject.SetActive(false);
            // allHeroes and allDatas are filled together in InitPrepare, so the index matches
            // both.
            heroDetails.SetShow(allDatas, allHeroes.IndexOf(preHero));
        }
        /// <summary>
        /// 监听英雄面板事件
        /// </summary>
        /// <param name="detailsEvent"></param>
        public void ListenHeroDetailsEvent(HeroDetailsEvent detailsEvent)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (detailsEvent.type == 0)
            {
                mainTr.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Checks the controller's Heroes count, then sends the ids of OnHeroes, collected with
        /// LINQ, as the trial combat request.
        /// </summary>
        private void StartGame()
        {
            if (Singleton<CombatController>.Instance.Heroes.Count <= 0)
            {
                Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSEHERO"));
                return;
            }
            //上场英雄
            List<int> onHeroIds = Singleton<CombatController>.Instance.OnHeroes.Select(h => h.id).ToList();
            //开始培养
            HttpManager.Post<string>(GameConfig.TrialCombat, new View.Request.TrialCombat(onHeroIds), (string key) =>
            {
                // The server's key is stored on the controller, then the screen hides.
                Singleton<CombatController>.Instance.pointKey = key;
                gameObject.SetActive(false);
            });
        }
        /// <summary>
        /// 返回
        /// </summary>
        public void Back()
        {
            // After confirmation the trial main scene loads.
            Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("TRIAL_TIP_EXITFIGHT"), null, () =>
            {
                Singleton<UIProgress>.Instance.LoadScene("Scenes/Trial/Main");
            });
        }
    }
}
