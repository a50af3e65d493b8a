/*
 * Runs the hall screen of a city. It wires each button to a VillageUI opener, shows NPC icons and
 * child-city buttons, and slides a collapsible top bar. Awake registers the click handlers and the
 * event listeners. Start waits for GameManager.Initialized before it reads city data, places the
 * top bar, shows the server time and shows the first-visit guide. Each VPlotEvent reaches two
 * handlers: SetPlot rebuilds the NPC list and LoadCityChild rebuilds the child-city buttons. Both
 * clear their old content first, so repeated events do not stack. Child-city and back clicks go
 * through LoadScene, which stores the target CityId before it loads the Village scene, or loads
 * Map instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Life;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class HallUI : MonoBehaviour
{
    public Button depot;//仓位
    public Button transmit;//传送
    public Button ah;//拍卖行
    public Button arena;//竞技场
    public Button lab;//试验室
    public Button market;//交易市场
    public Button team;//任务组队
    public Button signIn;//签到
    public Button change;//替身转换
    public Button notice;//公告
    public Button events;//活动
    public Button set;//设置
    public Button exit;//退出
    public Button hero;//英雄界面(包括我的)
    public Button bag;//武器箱
    public Button equip;//装备
    public Button mission;//任务
    public Button mail;//邮件
    public Button box;//保险箱
    public Button collect;//工会
    public Button shop;
    public Button union;//联盟
    public Button level;//升级按钮
    public Image missionPoint;
    public Image mailPoint;
    public Transform npcItem;
    public Transform npcContent;
    public SpecialNpc specialNpc;
    public Button back;
    public RawImage plotChange;
    public RawImage cityBottom;
    public Button[] childCities;
    public Button userInfo;
    public Text timeShow;
    /// <summary>
    /// Awake overwrites this with localized text before it registers the ServerTimeEvent listener,
    /// so SetServerTime never reads this default.
    /// </summary>
    private string timePre = "服务器时间：（GMT+8）";

    public Transform topTr;
    public Toggle openTop;
    /// <summary>
    /// InitTopPos sets startX, endX and offsetX, and OpenTop reads them: startX is the closed x of
    /// the bar, endX the open x, and offsetX the gap that keeps the toggle just left of the bar.
    /// </summary>
    float startX;
    float endX;
    float offsetX;

    public Transform tips;
    public Toggle tipToggle;

    /// <summary>
    /// Every handler here calls a method on VillageUI.Instance, so that singleton must be reachable
    /// when this Awake runs.
    /// </summary>
    void Awake()
    {
        depot.onClick.AddListener(VillageUI.Instance.OpenDepot);//仓位
        transmit.onClick.AddListener(VillageUI.Instance.OpenTrial);//传送
        ah.onClick.AddListener(VillageUI.Instance.OpenAH);//拍卖行
        lab.onClick.AddListener(VillageUI.Instance.OpenLab);//实验室
        market.onClick.AddListener(VillageUI.Instance.OpenMarket);//交易市场

        hero.onClick.AddListener(VillageUI.Instance.OpenHero);//英雄
        bag.onClick.AddListener(VillageUI.Instance.OpenBag);//背包
        equip.onClick.AddListener(VillageUI.Instance.OpenEquip);//装备
        mission.onClick.AddListener(VillageUI.Instance.OpenMission);//任务
        mail.onClick.AddListener(VillageUI.Instance.OpenMail);//邮件
        box.onClick.AddListener(VillageUI.Instance.OpenBox);//保险箱
        collect.onClick.AddListener(VillageUI.Instance.OpenClooect);//采集
        shop.onClick.AddListener(VillageUI.Instance.OpenShop);//商店
        notice.onClick.AddListener(VillageUI.Instance.OpenNotice);//公告
        set.onClick.AddListener(VillageUI.Instance.OpenOptions);//设置
        exit.onClick.AddListener(VillageUI.Instance.ExitGame);//退出
        userInfo.onClick.AddListener(VillageUI.Instance.OpenUser);//个人信息看板
        // These seven buttons share one handler that only shows a placeholder note.
        foreach (Button b in new[] { arena, team, signIn, change, events, union, level })
            b.onClick.AddListener(VillageUI.Instance.OpenTip);//施工中
        // The tips panel scales between full size and zero over 0.2 s. Switching the toggle off
        // also removes the UI tip highlight that ShowGuide adds to the toggle.
        tipToggle.onValueChanged.AddListener(isOpen => {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
            {
                TipsManager.Instance.RemoveUITip();
            }
        });
        timePre = StringExtends.ParseLine(Localizer.GetText("GLOBAL_TIME_SERVER"));

        // SetPlot and LoadCityChild both listen to VPlotEvent, so a single
        // VillageController.GetPlot response refreshes both the NPC list and the child-city
        // buttons.
        EventManager.Instance.AddListener<PlotBottomChangeEvent>(ChangePlotBottom,true);
        EventManager.Instance.AddListener<VPlotEvent>(SetPlot,true);
        EventManager.Instance.AddListener<VPlotEvent>(LoadCityChild,true);
        EventManager.Instance.AddListener<ServerTimeEvent>(time => SetServerTime(),true);

        // The guide toggle stays hidden until ShowGuide decides that the current city shows it.
        cityBottom.enabled = true;
        tipToggle.gameObject.SetActive(false);
    }

    private IEnumerator Start()
    {
        // CityId, GetCity and ServerTime are only read after GameManager reports it is
        // initialized.
        yield return new WaitUntil(() => GameManager.Initialized);
        LoadCityBottom();
        BackListen();

        InitTopPos();

        SetServerTime();

        ShowGuide();
    }

    /// <summary>
    /// Only city id 10 shows the guide toggle. The "CityFirst" record decides whether the tips open
    /// by themselves. On the first visit it opens them, highlights the toggle and saves false, so
    /// later visits show the toggle closed.
    /// </summary>
    public void ShowGuide()
    {
        if (GameManager.Instance.CityId != 10)
        {
            return;
        }

        tipToggle.gameObject.SetActive(true);
        var first = GameManager.Instance.ReadData<UIFirstData>("CityFirst");
        if (first.isFirst)
        {
            tipToggle.isOn = true;
            TipsManager.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData("CityFirst", new UIFirstData(false));
        }
    }

    public void SetServerTime()
    {
        // The time is shown to the minute and refreshed on every ServerTimeEvent, as well as once
        // from Start.
        timeShow.text = timePre + GameManager.Instance.ServerTime.ToString("yyyy-MM-dd HH:mm");
    }

    /// <summary>
    /// In city 10 the background image is disabled. In other cities it is loaded from the bundle
    /// named by the city's bgId.
    /// </summary>
    public void LoadCityBottom()
    {
        if (GameManager.Instance.CityId == 10)
        {
            cityBottom.enabled = false;
            return;
        }
        City city = GameManager.Instance.GetCity(GameManager.Instance.CityId);
        BundleManager.Instance.LoadImage(BundleConfig.SPRITE_BACKGROUND + city.bgId, cityBottom);//地图背景图片
    }
    
    /// <summary>
    /// Marks which child cities have pending plots. Types 1 and 2 add their triggerId as a city id.
    /// Types 3 and 4 add the city of the NPC whose id is the triggerId. Example: plots {type 1,
    /// triggerId 5} and {type 3, triggerId 7}, with NPC 7 in city 6, give ids {5, 6}. Each
    /// child-city button then shows its city name and plays its Spine animation only when that
    /// city's id is in the set.
    /// </summary>
    public void LoadCityChild(VPlotEvent plotEvent)
    {
        // Both button slots are hidden first, so a city without child cities ends with none
        // showing.
        childCities[0].gameObject.SetActive(false);
        childCities[1].gameObject.SetActive(false);

        var cities = GameManager.Instance.GetChildCities();
        if (cities == null || cities.Count <= 0)
        {
            return;
        }
        
        var plots = plotEvent.VPlots;
        var ids = new List<int>();
        for (int i = 0; i < plots.Count; i++)
        {
            var p = plots[i];
            if (p.type == 1 || p.type == 2)
            {
                if (ids.Contains(p.triggerId))
                {
                    continue;
                }
                ids.Add(p.triggerId);
            }
            else if(p.type == 3 || p.type == 4)
            {
                var npc = GameManager.Instance.GetNPC(p.triggerId);
                if (ids.Contains(npc.cityId))
                {
                    continue;
                }
                ids.Add(npc.cityId);
            }
        }

        for (int i = 0; i < cities.Count; i++)
        {
            // Each iteration captures its own city, so each listener loads the city of its own
            // button.
            var index = i;
            var btn = childCities[index];
            var city = cities[index];
            btn.gameObject.SetActive(true);
            // Passing true lets the search find the Text and SkeletonGraphic even while they are
            // inactive.
            btn.GetComponentInChildren<Text>(true).text = city.name;
            btn.GetComponentInChildren<Spine.Unity.SkeletonGraphic>(true).enabled = ids.Contains(city.id);
            // The listener of an earlier VPlotEvent goes first, so one click loads the scene once.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => LoadScene(city.id));
        }
    }
    
    /// <summary>
    /// Does the same work as LoadCityChild, but fetches the plot list itself through PlotQuery
    /// instead of receiving a VPlotEvent. The buttons stay hidden until the response arrives.
    /// </summary>
    public void LoadCityCenter()
    {
        childCities[0].gameObject.SetActive(false);
        childCities[1].gameObject.SetActive(false);
        
        var cities = GameManager.Instance.GetChildCities();
        if (cities == null || cities.Count <= 0)
        {
            return;
        }
        
        HttpManager.Post<List<VPlot>>(GameConfig.PlotQuery, plots =>
        {
            var ids = new List<int>();
            for (int i = 0; i < plots.Count; i++)
            {
                var p = plots[i];
                if (p.type == 1 || p.type == 2)
                {
                    if (ids.Contains(p.triggerId))
                    {
                        continue;
                    }
                    ids.Add(p.triggerId);
                }
                else if(p.type == 3 || p.type == 4)
                {
                    var npc = GameManager.Instance.GetNPC(p.triggerId);
                    if (ids.Contains(npc.cityId))
                    {
                        continue;
                    }
                    ids.Add(npc.cityId);
                }
            }

            for (int i = 0; i < cities.Count; i++)
            {
                var index = i;
                var btn = childCities[index];
                var city = cities[index];
                btn.gameObject.SetActive(true);
                // Without the includeInactive argument, only active children are searched here.
                btn.GetComponentInChildren<Text>().text = city.name;
                btn.GetComponentInChildren<Spine.Unity.SkeletonGraphic>().enabled = ids.Contains(city.id);
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => LoadScene(city.id));
            }
        });
    }

    /// <summary>
    /// Picks the sprite "Image/BackPos/0" when the parent cityId is 0 and "Image/BackPos/1"
    /// otherwise. A click passes that parent id to LoadScene: 0 loads Map, any positive id loads
    /// Village with that city.
    /// </summary>
    public void BackListen()
    {
        var city = GameManager.Instance.GetCity(GameManager.Instance.CityId);
        var image = back.GetComponent<Image>();
        image.sprite = Resources.Load<Sprite>("Image/BackPos/" + (city.cityId == 0 ? 0 : 1));

        back.onClick.AddListener(() => {
            LoadScene(city.cityId);
        });
    }
    
    /// <summary>
    /// CityId is set before the Village scene loads so that the new scene reads the chosen city. An
    /// id of 0 or below goes to the Map scene instead.
    /// </summary>
    public void LoadScene(int id = 0)
    {
        if (id > 0)
        {
            GameManager.Instance.CityId = id;
            UIProgress.Instance.LoadScene("Village");
        }
        else
        {
            UIProgress.Instance.LoadScene("Map");
        }

    }
    /// <summary>
    /// isChange both shows or hides the overlay and decides whether a new image is loaded. When
    /// isChange is false the overlay is only hidden.
    /// </summary>
    public void ChangePlotBottom(PlotBottomChangeEvent plotBottom)
    {
        plotChange.enabled =plotBottom.isChange;
        if (plotBottom.isChange)
        {
            BundleManager.Instance.LoadImage(BundleConfig.SPRITE_BACKGROUND + plotBottom.id, plotChange);
        }
    }
    

    /// <summary>
    /// Example: the bar sits at x = -400 with width 500 and the toggle's rect height is 40. Then
    /// offsetX = 20 and endX = -400 + 500 - 40 = 60. The listener is added before isOn is set, so
    /// if the toggle starts off, the change fires OpenTop(true) and slides the bar open.
    /// </summary>
    public void InitTopPos()
    {
        startX = topTr.localPosition.x;
        // OpenTop turns the toggle to ±90 degrees, so its rect height lies along x.
        offsetX = (openTop.transform as RectTransform).rect.height / 2f;
        endX = startX + (topTr as RectTransform).rect.width - offsetX * 2f;

        openTop.onValueChanged.AddListener(OpenTop);
        openTop.isOn = true;
    }

    /// <summary>
    /// The bar and the toggle move together, linearly, over 0.2 s, with the toggle kept offsetX to
    /// the left of the bar. The arrow turns only after its move ends: -90 when open, 90 when
    /// closed.
    /// </summary>
    public void OpenTop(bool isOpen)
    {
        if (isOpen)
        {
            topTr.DOLocalMoveX(endX,0.2f).SetEase(Ease.Linear);
            openTop.transform.DOLocalMoveX(endX - offsetX, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                openTop.transform.eulerAngles = new Vector3(0, 0, -90);
            });
        }
        else
        {
            topTr.DOLocalMoveX(startX, 0.2f).SetEase(Ease.Linear);
            openTop.transform.DOLocalMoveX(startX - offsetX, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                openTop.transform.eulerAngles = new Vector3(0, 0, 90);
            });
        }
    }

    /// <summary>
    /// Returns every current NpcItem to the pool, then groups the type 3 and 4 plots by NPC id. It
    /// spawns an item for each NPC that has such a plot or whose own type is 1. When IsTrigger is
    /// set, it also plays the first type 1 or 2 plot whose triggerId equals the current CityId.
    /// </summary>
    public void SetPlot(VPlotEvent plotEvent)
    {
        var plots = plotEvent.VPlots;
        var items = npcContent.GetComponentsInChildren<NpcItem>();

        for (int i = 0; i < items.Length; i++)
        {
            items[i].Delete();
        }

        //计算开启的npc
        //当地图数据未加载时可能会导致部分npc开启或关闭，需要重新进入城市刷新
        var plotsByNpc = plots.Where(p => p.type == 3 || p.type == 4).GroupBy(p => p.triggerId).ToDictionary(x => x.Key, x => x.ToList());
        foreach (var npc in GameManager.Instance.GetNPCs())
        {
            if (plotsByNpc.TryGetValue(npc.id, out var plot) || npc.type == 1)
            {
                var item = VillageController.Pool.Spawn(npcItem, npcContent).GetComponent<NpcItem>();
                // When TryGetValue fails, plot is null and the item gets no plot. An NPC shown
                // only for type 1 therefore gets no dot.
                item.SetNPC(npc, plot?[0]);
            }
        }

        // The special NPC appears only in city 10.
        specialNpc.gameObject.SetActive(GameManager.Instance.CityId == 10 ? true : false);
        
        if (!plotEvent.IsTrigger) return;
        
        //进入城镇触发地图剧情
        foreach (var plot in plots)
        {
            //1=地图剧情 2=大厅剧情
            if (plot.type == 1 || plot.type == 2)
            {
                // The break queues at most one plot each time a city is entered.
                if (plot.triggerId == GameManager.Instance.CityId)
                {
                    EventManager.Instance.QueueEvent(new PlotEvent(PlotEventType.PLAY, plot));
                    break;
                }
            }
        }
    }
    //有任务可接
    public void SetMissionPoint(bool mission)
    {
        // VillageUI sets this from its periodic feature poll and clears it after the mission
        // screen is opened.
        missionPoint.enabled = mission;
    }
    //有邮件可以领取
    public void SetMailPoint(bool mail)
    {
        mailPoint.enabled = mail;
    }
}
