/*
 * Hiring panel that lists heroes as pooled EmployItem cards, from hireable and locked lists that
 * WineUI fills before opening it. Enabling the panel fetches the ticket count and rebuilds the
 * list, and the search button rebuilds it from the name box and the type toggles. Each rebuild
 * despawns the old cards first. Showing details hides the main view until a HeroDetailsEvent of
 * type 0 brings it back. Closing queues a CloseEvent for listeners.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;
using Life;

public class EmployUI : BaseUI
{
    public Transform main;
    public HeroDetails heroDetails;
    public EmployPay employPay;

    public Transform content;
    public Transform employ;
    public Transform Null;

    public InputField nameInput;
    public Button search;

    public ToggleGroup typeT;
    public Toggle[] types;

    public Text ticketNum;
    public Button close;
    [HideInInspector]
    public List<VHero> lockList = new List<VHero>();
    [HideInInspector]
    public List<VHero> heroList = new List<VHero>();
    /// <summary>
    /// Kept parallel to allDatas: entry i of both belongs to the same card, and HeroShow relies on
    /// this.
    /// </summary>
    private List<EmployItem> allHeroes = new List<EmployItem>();
    private List<VHero> allDatas = new List<VHero>();

    public Transform tips;
    public Toggle tipToggle;

    void Awake()
    {
        search.onClick.AddListener(SelectHero);
        close.onClick.AddListener(Close);
        // Scales the tip panel in over 0.2 seconds when the toggle turns on and out when it turns
        // off. Turning it off also removes the UI tip that Start registered.
        tipToggle.onValueChanged.AddListener((isOpen) =>
        {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        }
        );
        Singleton<EventManager>.Instance.AddListener<HeroDetailsEvent>(ListenHeroDetailsEvent, true);
    }
    private void Start()
    {
        var uiFirstData = GameManager.Instance.ReadData<UIFirstData>("EmployFirst");
        if (uiFirstData.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);

            // Saves the flag as false, so later runs read false and skip the automatic tip.
            GameManager.Instance.SaveData("EmployFirst", new UIFirstData(false));
        }
    }
    private void OnEnable()
    {
        GetHeroTickets();
        InitDefult();
    }
    public void InitDefult()
    {
        var heros = new List<VHero>(heroList);
        var locks = new List<VHero>(lockList);
        InitHero(heros, locks);
    }
    public void GetHeroTickets()
    {
        // Asks the server for the count of the item with Constants.heroID. The text changes only
        // when the reply's callback runs.
        HttpManager.Post(GameConfig.ItemSum, new VId(Constants.heroID), (int have) =>
        {
            ticketNum.text = have.ToString();
        });
    }

    public void SelectHero()
    {
        var index = GetToggleIndex();
        var name = nameInput.text;
        // No name and no type restores the full lists. Otherwise a hero is kept when its name
        // matches exactly, when its main or secondary type equals the selected type, or when both
        // hold.
        if (name == string.Empty)
        {
            if (index == 0)
            {
                InitDefult();
            }
            else
            {
                // The toggle index is used directly as the enum value. For example, the second
                // toggle gives 2 and keeps heroes whose mainType or secType is (CharacterType)2.
                var type = (CharacterType)index;
                var heros = new List<VHero>(heroList);
                var locks = new List<VHero>(lockList);
                heros = heros.Where(h => h.mainType == type || h.secType == type).ToList();
                locks = locks.Where(h => h.mainType == type || h.secType == type).ToList();
                InitHero(heros, locks);
            }
        }
        else
        {
            if (index == 0)
            {
                var heros = new List<VHero>(heroList);
                var locks = new List<VHero>(lockList);
                heros = heros.Where(h => h.name == name).ToList();
                locks = locks.Where(h => h.name == name).ToList();
                InitHero(heros, locks);
            }
            else
            {
                var type = (CharacterType)index;
                var heros = new List<VHero>(heroList);
                var locks = new List<VHero>(lockList);
                heros = heros.Where(h => h.name == name)
                    .Where(h => h.mainType == type || h.secType == type)
                    .ToList();
                locks = locks.Where(h => h.name == name)
                    .Where(h => h.mainType == type || h.secType == type)
                    .ToList();
                InitHero(heros, locks);
            }
        }
    }
    public void InitHero(List<VHero> unLocks, List<VHero> locks)
    {
        Delete();
        // Hireable cards come first, then locked ones. Each group is ordered by ticket cost, with
        // ties broken by id: costs 3, 1, 1 with ids 9, 5, 2 give the order 2, 5, 9.
        unLocks = unLocks.OrderBy(h => h.ticket).ThenBy(h => h.id).ToList();
        for (int i = 0; i < unLocks.Count; i++)
        {
            var itemTr = VillageController.Pool.Spawn(employ, content);
            var employItem = itemTr.GetComponent<EmployItem>();

            employItem.SetData(unLocks[i]);
            allHeroes.Add(employItem);
            allDatas.Add(employItem.VHero);
        }
        locks = locks.OrderBy(h => h.ticket).ThenBy(h => h.id).ToList();
        for (int i = 0; i < locks.Count; i++)
        {
            var itemTr = VillageController.Pool.Spawn(employ, content);
            var employItem = itemTr.GetComponent<EmployItem>();

            employItem.SetData(locks[i], true);
            allHeroes.Add(employItem);
            allDatas.Add(employItem.VHero);
        }
        // The empty-result placeholder shows only when neither list produced a card.
        Null.gameObject.SetActive(allHeroes.Count > 0 ? false : true);
    }
    public int GetToggleIndex()
    {
        // Returns the first active toggle's sibling index plus one, so 0 means no type is selected
        // and does not mean the first toggle.
        foreach (var item in typeT.ActiveToggles())
        {
            return item.transform.GetSiblingIndex() + 1;
        }
        return 0;
    }
    public void HeroShow(EmployItem item)
    {
        main.gameObject.SetActive(false);
        // The card's index in allHeroes is also its hero's index in allDatas, which the detail
        // view receives whole.
        heroDetails.SetShow(allDatas, allHeroes.IndexOf(item));
    }
    public void EmployHero(EmployItem item)
    {
        employPay.gameObject.SetActive(true);
        employPay.SetData(item);
    }
    public void ListenHeroDetailsEvent(HeroDetailsEvent detailsEvent)
    {
        // Ignores the event while this panel is inactive. Only type 0 restores the list view that
        // HeroShow hid.
        if (!gameObject.activeSelf) return;
        if (detailsEvent.type == 0)
        {
            main.gameObject.SetActive(true);
        }
    }

    public void Delete()
    {
        for (int i = 0; i < allHeroes.Count; i++)
        {
            allHeroes[i].Delete();
        }
        allHeroes.Clear();
        allDatas.Clear();
    }
    private void OnDisable()
    {
        for (int i = 0; i < allHeroes.Count; i++)
        {
            allHeroes[i].Delete();
        }
        allHeroes.Clear();
        allDatas.Clear();
        for (int i = 0; i < types.Length; i++)
        {
            types[i].isOn = false;
        }
        tipToggle.isOn = false;
    }
    public void Close()
    {
        gameObject.SetActive(false);
        Singleton<EventManager>.Instance.QueueEvent(new CloseEvent(this));
    }
}
