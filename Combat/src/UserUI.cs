/*
 * Player profile panel that fills itself from UserInfoEvent. Each OnEnable asks VillageController
 * for user info, and the resulting event reaches SetData. SetData fills the name, prestige, medal
 * and money texts from the event and sends six more server requests. One request counts heroes;
 * the other five each count one item type and fill its text when the reply comes. The panel also
 * opens the rename dialog, toggles the avatar picker and can switch to the hero screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Life;
using View;
using System.Collections.Generic;

public class UserUI : MonoBehaviour, IPointerClickHandler
{
    public Button close;
    public RawImage head;
    public Button changeHead;
    public Transform headView;
    public Transform content;

    public Text nickName;
    public Button reName;
    public UserModifyName modifyName;
    public Text oran;
    public Text zanty;
    public Text parliament;
    public Text elf;
    public Text heroNum;
    public Button lookHero;

    public Text goldMoney;
    public Text diamondMoney;
    public Text boxMoney;
    public Text highBoxMoney;
    public Text heroMoney;
    public Text ratMoney;
    public Text ticketMoney;

    public Text jewelMedal;
    public Text goldMedal;
    public Text silverMedal;
    public Text copperMedal;

    void Awake()
    {
        Singleton<EventManager>.Instance.AddListener<UserInfoEvent>(SetData);
    }

    void Start()
    {
        changeHead.onClick.AddListener(ChangeHeadClick);
        lookHero.onClick.AddListener(LookHero);
        reName.onClick.AddListener(ReName);
        close.onClick.AddListener(Close);
    }

    private void OnEnable()
    {
        Singleton<VillageController>.Instance.GetUserInfo();
    }

    public void SetData(UserInfoEvent playerInfo)
    {
        // Other components also request user info and raise the same event, so this skips filling
        // the panel while it is hidden.
        if (!gameObject.activeSelf)
            return;

        UserInfo user = playerInfo.UserInfo;
        nickName.text = GameManager.Instance.User.nickName;
        oran.text = GetPrestige(user.oran);
        zanty.text = GetPrestige(user.zanty);
        parliament.text = GetPrestige(user.parliament);
        elf.text = GetPrestige(user.elf);
        GetHeroNum();

        goldMoney.text = user.gold.ToString();
        diamondMoney.text = user.diamond.ToString();
        // Each count request is independent and fills its text whenever its reply arrives, in any
        // order.
        HttpManager.Post<int>(GameConfig.ItemSum, new VId(Constants.boxID), (have) => { boxMoney.text = have.ToString(); });
        HttpManager.Post<int>(GameConfig.ItemSum, new VId(Constants.highBoxID), (have) => { highBoxMoney.text = have.ToString(); });
        HttpManager.Post<int>(GameConfig.ItemSum, new VId(Constants.heroID), (have) => { heroMoney.text = have.ToString(); });
        HttpManager.Post<int>(GameConfig.ItemSum, new VId(Constants.ratID), (have) => { ratMoney.text = have.ToString(); });
        HttpManager.Post<int>(GameConfig.ItemSum, new VId(Constants.ticketID), (have) => { ticketMoney.text = have.ToString(); });

        // Jewel shows diamondMedal and copper shows bronzeMedal.
        jewelMedal.text = user.diamondMedal.ToString();
        goldMedal.text = user.goldMedal.ToString();
        silverMedal.text = user.silverMedal.ToString();
        copperMedal.text = user.bronzeMedal.ToString();
    }

    /// <summary>
    /// Appends a level label to the raw number, with bounds taken as exclusive upper limits. For
    /// example, 4999 gets the amity text, 5000 the respect text, and 10000 or more the esteem text.
    /// Any value under 2000, negatives included, gets the apathy text.
    /// </summary>
    public string GetPrestige(int num)
    {
        if (num < 2000)
        {
            return num + Localizer.GetText("GLOBAL_PRESTIGELEVEL_APATHY");
        }
        else if (num < 5000)
        {
            return num + Localizer.GetText("GLOBAL_PRESTIGELEVEL_AMITY");
        }
        else if (num < 10000)
        {
            return num + Localizer.GetText("GLOBAL_PRESTIGELEVEL_RESPECT");
        }
        else
        {
            return num + Localizer.GetText("GLOBAL_PRESTIGELEVEL_ESTEEM");
        }
    }

    public void GetHeroNum()
    {
        // The total is read before the request, so the text shows owned heroes over this count,
        // such as "12/40".
        int all = GameManager.Instance.HeroCount;
        HttpManager.Post<List<VUserHero>>(GameConfig.HeroQuery, new HeroQuery(), (heroes) =>
        {
            heroNum.text = string.Format("{0}/{1}", heroes.Count, all);
        });
    }

    public void ReName()
    {
        modifyName.gameObject.SetActive(true);
    }

    public void ChangeHeadClick()
    {
        if (headView.gameObject.activeSelf)
        {
            headView.gameObject.SetActive(false);
        }
        else
        {
            headView.gameObject.SetActive(true);
        }
    }

    public void LookHero()
    {
        // Hides the avatar picker so it isn't open the next time the panel opens.
        headView.gameObject.SetActive(false);
        Close();
        Singleton<VillageUI>.Instance.OpenHero();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // Also removes the village mask that sits behind the panel.
        Singleton<VillageUI>.Instance.OpenMask(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A left click on the panel closes the avatar picker.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            headView.gameObject.SetActive(false);
        }
    }
}
