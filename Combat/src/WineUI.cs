/*
 * Tavern dialog that uses one text box and one sure/cancel pair for three flows: daily sign-in,
 * hiring and leaving. Each flow hides the sign, employ and leave buttons, clears the listeners on
 * sure and rewires it. Cancel always calls Back, which restores the welcome text and the three
 * choices. Hiring sorts the server's hero list into hireable and locked lists, hands them to
 * EmployUI and opens it. When EmployUI closes, its CloseEvent brings this dialog back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View;

public class WineUI : BaseUI
{
    public GameObject dialogGo;
    public Text dialog;
    public GameObject selects;
    public Button sign;
    public Button employ;
    public Button leave;

    public Button sure;
    private Text sureT;
    public Button cancel;
    private Text cancelT;

    public EmployUI employUI;
    //欢迎语
    private string welcomeS = "欢迎你，我的朋友。有什么我可以效劳的？";
    //签到成功语
    private string signYesS = "谢谢你的慷慨，英雄们都喝的非常尽兴。作为感谢，他们给了你一些小礼物。";
    //签到失败语
    private string signNoS = "你带够钱了吗？我这里概不赊账。";
    //重复签到语
    private string signAgainS = "一天请一次就够了，我可不希望看到酒馆里全是醉鬼。";
    //签到前跳转文本
    private string signAfterS = "查看送我的小礼物";
    //聘用成功语
    private string employYesS = "我看看，目前适合你的帮手有这些。";
    //聘用失败语
    private string employNoS = "你的人手已经足够了，我没有其他人选可以推荐给你。";
    //聘用前跳转文本
    private string employAfterS = "查看我可以招募的英雄";
    //离开语
    private string leaveS = "旅途平安，朋友。";
    //按钮交互
    private string knowS = "我知道了";
    private string nextS = "下次再见";
    private string continueS = "再聊一会儿";
    private string backS = "返回";
    void Awake()
    {
        // Every dialog string is overwritten here with localized text.
        welcomeS = Localizer.GetText("PANEL_WINE_WELCOME");
        signYesS = Localizer.GetText("PANEL_WINE_SIGNYES");
        signNoS = Localizer.GetText("PANEL_WINE_SIGNNO");
        signAgainS = Localizer.GetText("PANEL_WINE_SIGNAGAIN");
        signAfterS = Localizer.GetText("PANEL_WINE_SIGNAFTER");
        employYesS = Localizer.GetText("PANEL_WINE_EMPLOYYES");
        employNoS = Localizer.GetText("PANEL_WINE_EMPLOYNO");
        employAfterS = Localizer.GetText("PANEL_WINE_EMPLOYAFTER");
        leaveS = Localizer.GetText("PANEL_WINE_LEAVEAFTER");
        knowS = Localizer.GetText("PANEL_WINE_KNOW");
        nextS = Localizer.GetText("PANEL_WINE_NEXT");
        continueS = Localizer.GetText("PANEL_WINE_CONTINUE");
        backS = Localizer.GetText("GLOBAL_LABEL_BACK");

        sign.onClick.AddListener(GetSign);
        employ.onClick.AddListener(GetEmploy);
        leave.onClick.AddListener(Leave);

        sureT = sure.GetComponentInChildren<Text>();
        cancelT = cancel.GetComponentInChildren<Text>();
        // Cancel is wired only here. The flows change just its label, and Back both resets it and
        // serves as its action.
        cancel.onClick.AddListener(Back);

        Singleton<EventManager>.Instance.AddListener<CloseEvent>(CloseEvent, true);
    }
    private void Start()
    {
    }
    public void OnEnable()
    {
        // Each time the panel is shown, it starts in the welcome state with the three choices.
        Back();
    }
    public void GetSign()
    {
        HttpManager.PostWithResp<RItem>(GameConfig.UserSign, null, (Response<RItem> resp) =>
               {
                   // Codes other than these three have no case, so the dialog stays as it was.
                   switch (resp.code)
                   {
                       case global::Code.success:
                           SignAfter(1, resp.content);//签到成功
                           break;
                       case global::Code.sign_duplicate:
                           SignAfter(2, null);//已签到
                           break;
                       case global::Code.lack_of_gold:
                           SignAfter(3, null);//没钱
                           break;
                   }
               });
    }
    public void GetEmploy()
    {
        HttpManager.Post(GameConfig.HeroQuery, (List<VUserHero> heroes) =>
        {
            // Every hero starts out locked. Each hero in the reply is removed from the locked
            // list, and only status 1 makes it hireable, so a hero with any other status ends up
            // in neither list.
            var lockedHeroes = GameManager.Heroes;
            var hireableHeroes = new List<VHero>();
            for (int i = 0; i < heroes.Count; i++)
            {
                var hero = GameManager.Instance.GetHero(heroes[i].heroId);
                lockedHeroes.Remove(hero);
                if (heroes[i].status == 1)
                    hireableHeroes.Add(hero);
            }
            OpenButton(false);
            // Clearing first stops actions from earlier flows from piling up on sure.
            sure.onClick.RemoveAllListeners();
            // The refusal text shows only when no hero is hireable and none is locked.
            if (lockedHeroes.Count <= 0 && hireableHeroes.Count <= 0)
            {
                dialog.text = employNoS;
                sureT.text = knowS;
                sure.onClick.AddListener(Back);
            }
            else
            {
                employUI.lockList = lockedHeroes;
                employUI.heroList = hireableHeroes;
                dialog.text = employYesS;
                sureT.text = employAfterS;
                sure.onClick.AddListener(() =>
                {
                    employUI.gameObject.SetActive(true);
                    dialogGo.SetActive(false);
                });
            }
        });
    }
    public void Leave()
    {
        OpenButton(false);
        sure.onClick.RemoveAllListeners();
        dialog.text = leaveS;
        sureT.text = nextS;
        sure.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });
        cancelT.text = continueS;
        // Sure moves to the end of its parent here, while Back moves cancel there, so the two
        // buttons swap places in sibling order between flows.
        sure.transform.SetAsLastSibling();
    }
    /// <summary>
    /// True shows the three choices and hides sure and cancel; false does the reverse.
    /// </summary>
    public void OpenButton(bool isOpen)
    {
        sign.gameObject.SetActive(isOpen);
        employ.gameObject.SetActive(isOpen);
        leave.gameObject.SetActive(isOpen);
        sure.gameObject.SetActive(!isOpen);
        cancel.gameObject.SetActive(!isOpen);
    }
    public void SignAfter(int signType, RItem rItem)
    {
        OpenButton(false);
        sure.onClick.RemoveAllListeners();
        if (signType == 1)
        {
            dialog.text = signYesS;
            sureT.text = signAfterS;
            sure.onClick.AddListener(() =>
            {
                var reItems = new List<RItem>();
                reItems.Add(rItem);
                // The reward is shown through an AwardEvent that carries the single item, with
                // Back passed as its final argument.
                Singleton<EventManager>.Instance.QueueEvent(new AwardEvent(0, reItems, null, null, null, Back));
            });
        }
        else if (signType == 2)
        {
            dialog.text = signAgainS;
            sureT.text = knowS;
            sure.onClick.AddListener(Back);
        }
        else if (signType == 3)
        {
            dialog.text = signNoS;
            sureT.text = knowS;
            sure.onClick.AddListener(Back);
        }
    }
    public void Back()
    {
        dialog.text = welcomeS;
        cancelT.text = backS;
        OpenButton(true);
        cancel.transform.SetAsLastSibling();
    }
    public void CloseEvent(CloseEvent closeEvent)
    {
        // Reacts only while this dialog is active and only when the hiring panel closes. It then
        // shows the dialog that was hidden when EmployUI opened.
        if (!gameObject.activeSelf) return;

        if (closeEvent.UI == employUI)
        {
            dialogGo.SetActive(true);
            Back();
        }
    }
}
