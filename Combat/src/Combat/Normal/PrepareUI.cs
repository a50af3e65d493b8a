/*
 * Drives the normal-mode battle preparation screen. Once the CombatController reports it is
 * initialized, it shows a first-visit tip, fetches warehouse equipment, fills the hero slots and
 * the hero list, and fetches the equipment pages. Hero picks arrive as NormalHeroOn events and go
 * to AddHero or RemoveHero, which tell both the server and the CombatController. Choosing an
 * equipment page is sent to the server and the page list is then rebuilt, which also refreshes the
 * box toggles outside Plot mode. StartGame posts the level id and box type, stores the returned
 * key on the controller and hides the screen.
 */
using Combat.Normal;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View;

namespace Combat.Normal
{
    /// <summary>
    /// 准备界面
    /// </summary>
    public class PrepareUI : BaseUI
    {
        /// <summary>
        /// Hidden while the hero details panel or the equipment editor is shown, and shown again
        /// when they close; PageItemClick ignores clicks while it is inactive.
        /// </summary>
        public Transform mainTr; //主视图
        public PrepareEquip equipTr; //装备
        public HeroDetails heroDetails; //英雄详细
        public EnemyLook enemyInfo; //敌人查看
        //英雄上场
        public HeroSelect[] heroSelects; //英雄组
        //英雄列表
        public Transform content; //内容物
        /// <summary>
        /// Cloned under content once for each entry of CombatController.PreHeroes in InitHeros.
        /// </summary>
        public PreHero heroPrefab; //英雄预制体
                                   //装备页
        public Transform equipPage; //装备页
        /// <summary>
        /// Template cloned for each server page in GetEquipPage; DeletePage removes the clones
        /// before each rebuild.
        /// </summary>
        public EquipPageItem pageItem;//装备页选项
        public Button openPage;//切换装备页
        public Text equipName;//装备页名
        /// <summary>
        /// EquipPageClick scales this to 0.8 while the page list is open and back to 1 when the
        /// list closes.
        /// </summary>
        public Transform arrow;//箭头
        public Button edit;//编辑装备
        public GameObject boxGo; //箱子父物体
        /// <summary>
        /// StartGame reads the two box toggles to pick the request type: 1 when box is on,
        /// otherwise 2.
        /// </summary>
        public Toggle box;//宝箱
        public Toggle highBox;//高级宝箱
        public Button openEnemy; //敌人查看
        public Button start;//开始
        public Button back;//返回
        public Transform tips;//提示物体
        public Toggle tipToggle; //说明

        /// <summary>
        /// Filled in step with allDatas, so an index into one list matches the other when hero
        /// details are opened.
        /// </summary>
        private List<PreHero> allHeroes = new List<PreHero>();//所有英雄
        private List<VHero> allDatas = new List<VHero>();//所有数据
        /// <summary>
        /// Each InitEquip reply replaces this list; it stays empty until that reply arrives.
        /// </summary>
        [HideInInspector] public List<VUserEquip> userEquips = new List<VUserEquip>();//仓库装备
        /// <summary>
        /// 当前展示的页面
        /// </summary>
        public EquipPageItem CurrentPageItem
        {
            // Set to the page the server marks with status 1. PageItemClick compares it by
            // reference to skip re-selecting the page already in use.
            get;
            private set;
        }

        /// <summary>
        /// Buttons and event listeners are set up here, before the Start coroutine begins waiting
        /// on the controller.
        /// </summary>
        private void Awake()
        {
            openEnemy.onClick.AddListener(() =>
            {
                enemyInfo.SetData();
            });
            openPage.onClick.AddListener(() =>
            {
                // Passing 1 lets EquipPageClick open or close the page list, depending on its
                // current scale.
                EquipPageClick(1);
            });
            edit.onClick.AddListener(() =>
            {
                OpenEquip(true);
            });
            start.onClick.AddListener(StartGame);
            back.onClick.AddListener(Back);
            // The tips panel scales between 0 and 1 over 0.2 seconds; closing it also removes the
            // UI tip highlight.
            tipToggle.onValueChanged.AddListener((bool isOpen) =>
            {
                tips.DOScale(isOpen ? 1 : 0, 0.2f);
                if (!isOpen)
                {
                    Singleton<TipsManager>.Instance.RemoveUITip();
                }
            });
            Singleton<EventManager>.Instance.AddListener<PageItemClick>(PageItemClick, true);
            Singleton<EventManager>.Instance.AddListener<HeroInfoEvent>(OpenHero, true);
            Singleton<EventManager>.Instance.AddListener<HeroDetailsEvent>(ListenHeroDetailsEvent, true);
            // IsShow true puts the hero into the first free slot; false takes it out.
            Singleton<EventManager>.Instance.AddListener<NormalHeroOn>((NormalHeroOn normalHero) =>
            {
                if (normalHero.IsShow)
                {
                    AddHero(normalHero.Hero);
                }
                else
                {
                    RemoveHero(normalHero.Hero);
                }
            }, true);
        }
        /// <summary>
        /// Runs as a coroutine so that setup waits for CombatController.Initialized, because
        /// InitHeros reads the controller's Heroes and PreHeroes lists.
        /// </summary>
        private System.Collections.IEnumerator Start()
        {
            yield return new WaitUntil(() =>
            {
                return Singleton<CombatController>.Instance.Initialized;
            });
            UIFirstData data = GameManager.Instance.ReadData<UIFirstData>("ReadyFirst");

            // On the first visit, turning the toggle on also fires its listener, which scales the
            // tips panel in. Saving the flag as false makes later visits skip this.
            if (data.isFirst)
            {
                tipToggle.isOn = true;
                Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
                GameManager.Instance.SaveData("ReadyFirst", new UIFirstData(false));
            }
            // InitEquip and GetEquipPage only send requests and finish when their replies arrive;
            // InitHeros does its work immediately.
            InitEquip();
            InitHeros();
            GetEquipPage();
        }
        /// <summary>
        /// 初始化装备列表
        /// </summary>
        public void InitEquip()
        {
            HttpManager.Post<List<VUserEquip>>(GameConfig.EquipQuery, (List<VUserEquip> equips) =>
            {
                userEquips = equips;
            });
        }

        /// <summary>
        /// 初始英雄
        /// </summary>
        public void InitHeros()
        {
            //先初始已经上阵的英雄
            List<Hero> preHeroes = Singleton<CombatController>.Instance.Heroes;

            // Ids of heroes already on the controller's roster. These are forced into slots and
            // marked with ForceOn in the list below.
            List<int> preOnHeroes = new List<int>();

            for (int i = 0; i < preHeroes.Count; i++)
            {
                preOnHeroes.Add(preHeroes[i].id);
            }

            // Each forced hero takes the first slot whose IsHave is false, so three forced heroes
            // fill slots 0, 1 and 2 in order.
            for (int i = 0; i < preOnHeroes.Count; i++)
            {
                for (int j = 0; j < heroSelects.Length; j++)
                {
                    HeroSelect heroSelect = heroSelects[j];
                    //如果槽位没满 则上阵
                    if (!heroSelect.IsHave)
                    {
                        heroSelect.ForceOn(preOnHeroes[i]);
                        break;
                    }
                }
            }
            //禁用多余的槽位
            int forceHeroCount = Singleton<MapController>.Instance.ShowItems.Count;

            // Free slots beyond the ShowItems count are banned from the end. Example: with
            // MAX_HERO 5, two forced heroes and one ShowItems entry, surplusCount is 3, num is 2,
            // and the last two slots are banned.
            int surplusCount = CombatController.MAX_HERO - preOnHeroes.Count;
            if (forceHeroCount < surplusCount)
            {
                int num = surplusCount - forceHeroCount;
                int lastIndex = heroSelects.Length - 1;
                for (int i = 0; i < num; i++)
                {
                    heroSelects[lastIndex - i].Ban();
                }
            }

            //初始总英雄列表
            List<THero> allTHeroes = Singleton<CombatController>.Instance.PreHeroes;
            // Every PreHeroes entry gets a list item. Forced heroes are marked with ForceOn;
            // heroes with status 1 go through AddHero, which also posts to the server.
            for (int i = 0; i < allTHeroes.Count; i++)
            {
                THero hero = allTHeroes[i];
                PreHero ui_Hero = Instantiate(heroPrefab, content);
                ui_Hero.SetData(hero);
                allHeroes.Add(ui_Hero);
                allDatas.Add(ui_Hero.Info);

                if (preOnHeroes.Contains(hero.id))//强制上阵英雄
                {
                    ui_Hero.ForceOn();
                }
                else if (hero.status == 1)//默认上阵英雄
                {
                    AddHero(ui_Hero);
                }
            }
        }
        /// <summary>
        /// 添加至槽位
        /// </summary>
        /// <param name="hero"></param>
        public void AddHero(PreHero hero)
        {
            // Takes the first slot that allows a hero (CanOn) and is empty. If no slot qualifies,
            // nothing is posted and the hero stays off. The UI and controller update right away,
            // without waiting for a reply.
            for (int i = 0; i < heroSelects.Length; i++)
            {
                HeroSelect heroSelect = heroSelects[i];
                if (heroSelect.CanOn && !heroSelect.IsHave)
                {
                    HttpManager.Post(GameConfig.HeroShow, new VHeroShow(hero.Hero.id, true));
                    hero.HeroShow(heroSelect);
                    Singleton<CombatController>.Instance.OnHero(hero.Hero);
                    break;
                }
            }
        }
        /// <summary>
        /// 移除槽位
        /// </summary>
        /// <param name="hero"></param>
        public void RemoveHero(PreHero hero)
        {
            // Unlike AddHero, the slot is cleared and the controller updated only inside the
            // callback of the server post.
            HttpManager.Post(GameConfig.HeroShow, new VHeroShow(hero.Hero.id, false), () =>
             {
                 hero.HeroLeave();
                 Singleton<CombatController>.Instance.OffHero(hero.Hero.id);
             });
        }

        /// <summary>
        /// 打开英雄具体面板
        /// </summary>
        /// <param name="infoEvent"></param>
        public void OpenHero(HeroInfoEvent infoEvent)
        {
            PreHero preHero = infoEvent.Hero;
            mainTr.gameObject.SetActive(false);
            // allHeroes and allDatas are appended together in InitHeros, so this index also points
            // into allDatas.
            heroDetails.SetShow(allDatas, allHeroes.IndexOf(preHero));
        }
        /// <summary>
        /// 监听英雄面板事件
        /// </summary>
        /// <param name="detailsEvent"></param>
        public void ListenHeroDetailsEvent(HeroDetailsEvent detailsEvent)
        {
            // Ignored while this screen is inactive. Type 0 shows the main view again; other types
            // do nothing here.
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (detailsEvent.type == 0)
            {
                mainTr.gameObject.SetActive(true);
            }
        }
        /*装备页*/
        /// <summary>
        /// 获取装备页列表
        /// </summary>
        public void GetEquipPage()
        {
            // Each reply rebuilds the page list from scratch and updates the chosen page and the
            // controller's Equipment. Called at start, after a page switch and when the equipment
            // editor closes.
            HttpManager.Post<List<VEquipPage>>(GameConfig.EquipQueryPage, (List<VEquipPage> pages) =>
            {
                DeletePage();
                for (int i = 0; i < pages.Count; i++)
                {
                    VEquipPage page = pages[i];
                    EquipPageItem item = Instantiate(pageItem, equipPage);
                    item.SetData(page);
                    // If several pages have status 1, the last one wins. If none does,
                    // CurrentPageItem and Equipment keep their earlier values.
                    if (page.status == 1)
                    {
                        CurrentPageItem = item;
                        item.IsChoose = true;
                        equipName.text = item.EquipPage.name;
                        //设置当前默认装备页
                        Singleton<CombatController>.Instance.Equipment = item.EquipPage;
                    }
                }
                // Plot mode hides the boxes and skips fetching them; other modes refresh the box
                // counts after every page rebuild.
                if (Singleton<CombatController>.Instance.CombatMode == CombatMode.Plot)
                {
                    boxGo.SetActive(false);
                }
                else
                {
                    boxGo.SetActive(true);
                    GetBox();
                }
            });
        }
        /// <summary>
        /// 拿到宝箱数据
        /// </summary>
        public void GetBox()
        {
            // Reads the first two entries of the reply, so it must hold at least two items: the
            // first drives box and the second drives highBox.
            HttpManager.Post<List<UItem>>(GameConfig.CPQueryInfo, new VId(GameManager.Instance.PointId), (List<UItem> info) =>
            {
                int boxCount = info[0].have;
                int boxNeed = info[0].num;
                int highBoxCount = info[1].have;
                int highBoxNeed = info[1].num;

                Text boxText = box.GetComponentInChildren<Text>();
                boxText.text = string.Format("{0}/{1}", boxCount, boxNeed);
                // A box can be used when have reaches num. For example, 3/5 shows red and disables
                // the toggle, while 5/5 shows white and enables it.
                boxText.color = boxCount >= boxNeed ? Color.white : Color.red;
                box.interactable = boxCount >= boxNeed ? true : false;

                Text highBoxText = highBox.GetComponentInChildren<Text>();
                highBoxText.text = string.Format("{0}/{1}", highBoxCount, highBoxNeed);
                highBoxText.color = highBoxCount >= highBoxNeed ? Color.white : Color.red;
                highBox.interactable = highBoxCount >= highBoxNeed ? true : false;

                // Preselects the normal box when it is affordable, otherwise the high box,
                // otherwise turns both off, which makes StartGame refuse to start.
                if (boxCount >= boxNeed)
                {
                    box.isOn = true;
                }
                else if (highBoxCount >= highBoxNeed)
                {
                    highBox.isOn = true;
                }
                else
                {
                    box.isOn = highBox.isOn = false;
                }
            });
        }
        /// <summary>
        /// 清除装备页
        /// </summary>
        public void DeletePage()
        {
            // Each page item found under equipPage removes itself through its own Delete method.
            EquipPageItem[] pages = equipPage.GetComponentsInChildren<EquipPageItem>();
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].Delete();
            }
        }

        /// <summary>
        /// 切换装备页
        /// </summary>
        /// <param name="pageItemClick"></param>
        public void PageItemClick(PageItemClick pageItemClick)
        {
            // Clicks are ignored while the main view is hidden, such as during hero details or
            // equipment editing.
            if (!mainTr.gameObject.activeSelf)
            {
                return;
            }
            EquipPageItem page = pageItemClick.EquipPage;
            // The list closes before the same-page check, so clicking the current page still
            // collapses it.
            EquipPageClick();//关闭装备界面
            if (CurrentPageItem == page)//切换装备页，相同页面 不切换
            {
                return;
            }
            // After the server sets the new default page, the list is fetched again so status and
            // Equipment match the change.
            HttpManager.Post(GameConfig.EquipSetDefautPage, new VId(page.EquipPage.id), () =>
            {
                GetEquipPage();
            });
        }
        /// <summary>
        /// 装备页点击
        /// </summary>
        /// <param name="type">0 全部关闭  其他  根据状态自行决定</param>
        public void EquipPageClick(int type = 0)
        {
            // Type 0 always collapses the list. Any other type opens it when fully collapsed
            // (scale y 0), closes it when fully open (scale y 1), and does nothing while a tween
            // is midway.
            if (type == 0)
            {
                equipPage.DOScale(new Vector3(1, 0, 1), 0.2f);
                arrow.DOScale(Vector3.one, 0.1f);
            }
            else if (equipPage.localScale.y <= 0)
            {
                equipPage.DOScale(1f, 0.2f);
                arrow.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f);
            }
            else if (equipPage.localScale.y >= 1)
            {
                equipPage.DOScale(new Vector3(1, 0, 1), 0.2f);
                arrow.DOScale(Vector3.one, 0.1f);
            }
        }
        /// <summary>
        /// 切换装备界面
        /// </summary>
        /// <param name="isOpen"></param>
        public void OpenEquip(bool isOpen)
        {
            // Swaps the main view and the equipment editor. Closing the editor fetches the pages
            // again so the shown selection matches the server.
            mainTr.gameObject.SetActive(!isOpen);
            equipTr.gameObject.SetActive(isOpen);
            if (!isOpen)
            {
                GetEquipPage();
            }
        }
        /// <summary>
        /// 开始战斗
        /// </summary>
        public void StartGame()
        {
            // At least one hero must be on the controller's roster.
            if (Singleton<CombatController>.Instance.Heroes.Count <= 0)
            {
                Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSEHERO"));
                return;
            }
            CombatMode mode = Singleton<CombatController>.Instance.CombatMode;
            StartPoint start = new StartPoint()
            {
                id = GameManager.Instance.PointId
            };
            // Outside Plot mode a box must be chosen, and the type is 1 for box and 2 for highBox.
            // Plot mode leaves type unset.
            if (mode != CombatMode.Plot)
            {
                if (!box.isOn && !highBox.isOn)
                {
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSEFOOD"));
                    return;
                }
                start.type = box.isOn ? 1 : 2;
            }
            // The screen stays open until the reply arrives; the returned key is then stored as
            // pointKey.
            HttpManager.Post<string>(GameConfig.StartCombat, start, (string key) =>
             {
                 Singleton<CombatController>.Instance.pointKey = key;
                 gameObject.SetActive(false);
             });
        }
        /// <summary>
        /// 返回
        /// </summary>
        public void Back()
        {
            // After confirmation, CombatBackPos 1 returns to Village and any other value goes to
            // Map.
            Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_CONFIRMQUIT"), null, () =>
            {
                if (GameManager.Instance.CombatBackPos == 1)
                {
                    Singleton<UIProgress>.Instance.LoadScene("Village");
                }
                else
                {
                    Singleton<UIProgress>.Instance.LoadScene("Map");
                }
            });
        }
    }
}
