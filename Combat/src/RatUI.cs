/*
 * Hosts the rat collection screen: three facility tabs, a detail panel and a rat item for each
 * facility. Enabling the screen or switching tabs calls PostRatUnion, which queries the server.
 * PostRatUnion updates the rat counts, passes the current tab's facility data to content.SetShow,
 * and shows a rat item only for facilities with status 2. Level-up, buy and collection actions
 * post to the server and reload the screen through PostRatUnion on success. OnDisable resets the
 * tabs, and OnEnable resets CurrentType to match.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Collections.Generic;

public class RatUI : BaseUI
{
    public Toggle[] types;

    // 详情窗体
    public RatContent content;

    // 升级
    public FacilityLevelUp levelUp;

    // 卡片
    public PickCard pickCard;

    public FeedRat feedRat;

    // 所有鼠对象
    public RatItem[] ratItems;
    public Text ratNum;
    public Button buyRat;
    public Button close;

    public Transform tips;
    public Toggle tipToggle;

    /// <summary>
    /// allNum is the total number of rats owned. RatNum is the number still free, which caps the
    /// count choices in RatContent.
    /// </summary>
    private int allNum;
    public int RatNum { get; private set; }

    public int CurrentType { get; private set; }

    void Awake()
    {
        for (int i = 0; i < types.Length; i++)
        {
            int idx = i;
            types[i].onValueChanged.AddListener((bool isOpen) => 
            {
                // OnDisable sets the tabs while the object is inactive. This check keeps those
                // changes from sending server queries.
                if (!gameObject.activeInHierarchy)
                    return;
                if (isOpen)
                {
                    CurrentType = idx;
                    PostRatUnion(); 
                } 
            });
        }

        buyRat.onClick.AddListener(BuyRat);
        close.onClick.AddListener(Close);

        tipToggle.onValueChanged.AddListener((bool isOpen) => {
            // The float overload scales all axes, so the tip panel grows from zero or shrinks back
            // to zero.
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
                TipsManager.Instance.RemoveUITip();
        });

        EventManager.Instance.AddListener<LevelUpEvent>(LevelUp, true);
    }

    void Start()
    {
        // The tip is opened once on first use. The saved flag then stops it from opening again.
        UIFirstData firstData = GameManager.Instance.ReadData<UIFirstData>("RatFirst");
        if (firstData.isFirst)
        {
            tipToggle.isOn = true;
            TipsManager.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData("RatFirst", new UIFirstData(false));
        }
    }

    void OnEnable()
    {
        // CurrentType returns to the first tab, the same tab OnDisable switched on.
        CurrentType = 0;
        PostRatUnion();
    }

    /// <summary>
    /// 请求总界面
    /// </summary>
    public void PostRatUnion(bool isStart = false, View.FacilityType type = View.FacilityType.farm)
    {
        // The isStart and type parameters are used only for the rat items. The detail panel always
        // follows CurrentType.
        HttpManager.Post<View.RatUnion>(GameConfig.RatUnionQuery, (union) =>
        {
            allNum = union.totalNum;
            RatNum = union.leftNum;
            ratNum.text = string.Format("{0}/{1}", RatNum, allNum);

            // 详情面板
            switch (CurrentType)
            {
                case 0:
                    content.SetShow(union.farm, View.FacilityType.farm);
                    break;
                case 1:
                    content.SetShow(union.mine, View.FacilityType.mine);
                    break;
                case 2:
                    content.SetShow(union.fish, View.FacilityType.fish);
                    break;
            }

            // All rat items are hidden first, and then only facilities with status 2 are shown
            // again. This way a finished collection's rat disappears.
            HideRats();

            // 农场
            View.VCollect farm = union.farm;
            if (farm.status == 2)
            {
                RatItem ratFarm = ratItems[0];
                if (isStart)
                    ratFarm.SetRat(farm, View.FacilityType.farm, type == View.FacilityType.farm);
                else
                    ratFarm.SetRat(farm, View.FacilityType.farm, false);
            }

            // 矿场
            View.VCollect mine = union.mine;
            if (mine.status == 2)
            {
                RatItem ratMine = ratItems[1];
                if (isStart)
                    ratMine.SetRat(mine, View.FacilityType.mine, type == View.FacilityType.mine);
                else
                    ratMine.SetRat(mine, View.FacilityType.mine, false);
            }

            // 渔场
            View.VCollect fish = union.fish;
            if (fish.status == 2)
            {
                RatItem ratFish = ratItems[2];
                if (isStart)
                    ratFish.SetRat(fish, View.FacilityType.fish, type == View.FacilityType.fish);
                else
                    ratFish.SetRat(fish, View.FacilityType.fish, false);
            }
        });
    }

    /// <summary>
    /// 隐藏所有鼠
    /// </summary>
    public void HideRats()
    {
        for (int i = 0; i < ratItems.Length; i++)
        {
            ratItems[i].Hide();
        }
    }

    public void GetLevelUpItems(View.VCollect collect, View.FacilityType type)
    {
        HttpManager.PostWithResp<View.VFacilityLevel>(GameConfig.FacilityUpQuery, new View.VType(type), resp =>
        {
            switch (resp.code)
            {
                case Code.success:
                    levelUp.Type = type;
                    levelUp.SetData(collect.level, resp.content);
                    break;
                case Code.top_of_level:
                    TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_TOP_OF_LEVEL"));
                    break;
            }
        });
    }

    public void LevelUp(LevelUpEvent levelUpEvent)
    {
        // The event is ignored for facilities other than these three.
        if (levelUpEvent.Type != View.FacilityType.farm && levelUpEvent.Type != View.FacilityType.mine && levelUpEvent.Type != View.FacilityType.fish)
            return;
        HttpManager.PostWithResp(GameConfig.FacilityLevelUp, new View.VType(levelUpEvent.Type), resp =>
        {
            switch (resp.code)
            {
                case Code.success:
                    levelUp.Close();
                    PostRatUnion();
                    break;
                case Code.lack_of_gold:
                    // The message key is built from the code name, so lack_of_gold becomes
                    // "GLOBAL_CODE_LACK_OF_GOLD".
                    TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;
            }
        });
    }

    public void GetCard(List<View.RItem> items)
    {
        pickCard.SetCard(items);
    }

    public void FeedRat(RatItem ratItem)
    {
        feedRat.GetFood(ratItem);
    }

    public void BuyRat()
    {
        // 20 rats is the cap. At 20 the purchase is refused without contacting the server.
        if (allNum == 20)
        {
            TipsManager.Instance.ShowNote(Localizer.GetText("PANEL_RAT_RATFULL"));
            return;
        }
        HttpManager.Post<int>(GameConfig.ItemSum, new View.VId(99991), have =>
        {
            // The price grows with the rats owned. For example, 10 rats give 5 × 10 − 20 = 30. The
            // item amount returned is shown with it in the confirmation.
            int num = 5 * allNum - 20;
            string confirmTxt = string.Format(StringExtends.ParseLine(Localizer.GetText("PANEL_RAT_BUYRAT")), num, have);
            TipsManager.Instance.ShowConfirm(confirmTxt, null, () => 
            {
                HttpManager.PostWithResp(GameConfig.FacilityBuyRat, null, (resp) => 
                {
                    switch (resp.code)
                    {
                        case Code.success:
                            PostRatUnion();
                            break;
                        case Code.top_of_level:
                        case Code.lack_of_num:
                            TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                            break;
                    }
                });
            });
        });
    }

    void OnDisable()
    {
        // This restores the first tab and closes the tip, so the next opening starts in the same
        // state that OnEnable sets.
        types[0].isOn = true;
        types[1].isOn = false;
        types[2].isOn = false;
        tipToggle.isOn = false;
    }

    public void Close()
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(2));
        gameObject.SetActive(false);
    }
}
