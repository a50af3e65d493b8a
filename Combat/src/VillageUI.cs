/*
 * The hub for opening village panels. Most Open methods show the shared mask and then activate a
 * panel. Some also refresh user info with type 2 or call the server first. Start waits for
 * GameManager, requests plots with triggering on, starts red-dot polling and opens the notice
 * panel. HallUI's buttons call these methods.
 */
using Life;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using View;

public class VillageUI : Singleton<VillageUI>
{
    public DepotUI depotUI;
    public AhUI ahUI;
    public LabUI labUI;
    public MarketUI marketUI;
    public HeroUI heroUI;
    public BagUI bagUI;
    public EquipUI equipUI;
    public MissionUI missionUI;
    public MailUI mailUI;
    public BoxUI boxUI;
    public ShopUI shopUI;
    public OptionsUI optionsUI;
    public NoticeUI noticeUI;
    public HallUI hallUI;
    public UserUI userUI;

    public GameObject mask;

    private IEnumerator Start()
    {
        yield return new WaitUntil(() => GameManager.Initialized);

        VillageController.Instance.GetPlot(true);
        StartCoroutine(CountSeconds());
        OpenNotice();
    }

   

    /// <summary>
    /// Polls once at once, then every 10 s: redSec grows by one after each 1 s wait and triggers a
    /// poll when it reaches 10. The loop never exits, so it runs as long as the coroutine does.
    /// </summary>
    private IEnumerator CountSeconds()
    {
        GetRedPoint();
        var redSec = 0f;
        while (true)
        {
            if (redSec >= 10)
            {
                GetRedPoint();
                redSec = 0;
            }
            yield return new WaitForSeconds(1);
            redSec++;
        }
    }

    public void GetRedPoint()
    {
        HttpManager.PostBackground<UserFeature>(GameConfig.UserQueryFeature, feature =>
        {
            // The chapter flag drives the mission dot and the mail flag drives the mail dot.
            hallUI.SetMissionPoint(feature.chapter);
            hallUI.SetMailPoint(feature.mail);
        });
    }

   

    //NPC主动触发地图剧情
    public void TriggerNPC(NPC npc)
    {
        var plots = VillageController.Instance.VPlots;
        for (int i = 0; i < plots.Count; i++)
        {
            var plot = plots[i];
            if (plot.type == 3 || plot.type == 4)
            {
                if (plot.triggerId == npc.id)
                {
                    EventManager.Instance.QueueEvent(new PlotEvent(PlotEventType.PLAY, plot));
                    break;
                }
            }
        }
    }

    public void OpenMask(bool isOpen)
    {
        mask.SetActive(isOpen);
    }

    public void OpenHero()
    {
        OpenMask(true);
        heroUI.gameObject.SetActive(true);
    }

    public void OpenBag()
    {
        OpenMask(true);
        bagUI.gameObject.SetActive(true);
        VillageController.Instance.GetUserInfo(2);
    }

    public void OpenEquip()
    {
        OpenMask(true);
        equipUI.gameObject.SetActive(true);
    }

    public void OpenMission()
    {
        OpenMask(true);
        missionUI.gameObject.SetActive(true);
        // Type 2 is posted for the mission screen and type 1 for mail. Each dot clears only in its
        // request's callback.
        HttpManager.Post(GameConfig.UserViewFeature, new FeatureType() { type = 2 }, () =>
        {
            hallUI.SetMissionPoint(false);
        });
        //关闭红点
    }

    public void OpenMail()
    {
        OpenMask(true);
        mailUI.gameObject.SetActive(true);
        HttpManager.Post(GameConfig.UserViewFeature, new FeatureType() { type = 1 }, () =>
        {
            hallUI.SetMailPoint(false);
        });
        //关闭红点
    }

    public void OpenDepot()
    {
        OpenMask(true);
        depotUI.gameObject.SetActive(true);
        // The depot opens with the bag panel beside it, and user info is refreshed with type 2.
        bagUI.gameObject.SetActive(true);
        VillageController.Instance.GetUserInfo(2);
    }

    public void OpenAH()
    {
        GameManager.Instance.PlaySound("building-click");

        // The click sound plays before the lock check. A true result shows the closed note and
        // opens no panel.
        HttpManager.Get<bool>(GameConfig.AuctionGetLock, value => 
        {
            if (value)
            {
                TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_AUCTION_CLOSED"));
            }
            else
            {
                OpenMask(true);
                ahUI.gameObject.SetActive(true);
                bagUI.gameObject.SetActive(true);
                VillageController.Instance.GetUserInfo(2);
            }
        });
    }

    public void OpenLab()
    {
        OpenMask(true);
        labUI.gameObject.SetActive(true);
    }

    public void OpenShop()
    {
        OpenMask(true);
        shopUI.gameObject.SetActive(true);
    }

    public void OpenBox()
    {
        OpenMask(true);
        boxUI.gameObject.SetActive(true);
    }

    public void OpenUser()
    {
        OpenMask(true);
        userUI.gameObject.SetActive(true);
    }

    public void OpenOptions()
    {
        OpenMask(true);
        optionsUI.gameObject.SetActive(true);
    }

    public void OpenNotice()
    {
        OpenMask(true);
        noticeUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike the other openers, this one does not show the mask.
    /// </summary>
    public void OpenMarket()
    {
        marketUI.gameObject.SetActive(true);
    }

    public void OpenClooect()
    {
        // The collect button reuses the market panel and then switches it to its OpenRatUnion
        // view.
        OpenMarket();
        marketUI.OpenRatUnion();
    }
    
    public void OpenTrial()
    {
        UIProgress.Instance.LoadScene("Scenes/Trial/Main");
    }

    public void OpenTip()
    {
        TipsManager.Instance.ShowNote("施工中，近期开放。");
    }

    public void ExitGame()
    {
        // GameManager.Quit is passed to the confirm dialog as its callback.
        TipsManager.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_EXIT"), null, GameManager.Instance.Quit);
    }
}
