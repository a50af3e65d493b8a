/*
 * Drives the drug facility panel. Each time it is enabled it asks the server which equipment the
 * user has unlocked and fills a tree of MarketEquipItem slots rooted at drugID. It also asks for
 * the facility's gold level and uses it to draw the level markers and fill bars. Levelling up
 * takes two steps: the up button fetches the requirements and opens FacilityLevelUp, and that
 * panel's confirm raises a LevelUpEvent that LevelUp here turns into the actual upgrade request.
 * Item clicks arrive as CompoundEvents and keep one selected item shown in the compound view, and
 * disabling the panel clears that selection and the tip toggle.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using View;
using Newtonsoft.Json;

public class DrugUI : BaseUI
{
    public Transform levelImage;
    public Transform levelText;
    public FacilityLevelUp levelUp;
    public Button up;

    public MarketEquipItem drugItem;

    public Image drugNormal;
    public Image drugFull;
    public Transform tips;
    public Toggle tipToggle;

    public EquipCompound compound;

    public Button close;
    private int drugID = 3101;
    private int drugLevel;
    /// <summary>
    /// Ids the server reported as owned in the last equipment query; rebuilt on every PostDrug
    /// reply and read by SetChild to decide which items are lit.
    /// </summary>
    List<int> unLock = new List<int>();
    /// <summary>
    /// The single item currently selected for compounding, or null; ShowCompound and OnDisable keep
    /// its IsChoose flag in step with this field.
    /// </summary>
    private MarketEquipItem CurrentChoose;

    private void Awake()
    {
        // These types tag the events the child views raise; LevelUp only reacts to gold-type
        // events, so levelUp must carry gold here for its confirm to reach this panel.
        compound.Type = View.EquipType.Drug;
        levelUp.Type = View.FacilityType.gold;

        up.onClick.AddListener(GetLevelUpItems);
        close.onClick.AddListener(Close);
        // Turning the toggle off also removes the on-screen tip, so setting isOn to false in
        // OnDisable closes both the tips panel and the tip.
        tipToggle.onValueChanged.AddListener(delegate (bool isOpen)
       {
           tips.DOScale(isOpen ? 1 : 0, 0.2f);
           if (!isOpen)
           {
               Singleton<TipsManager>.Instance.RemoveUITip();
           }
       });
        Singleton<EventManager>.Instance.AddListener<EquipRefreshEvent>(PostDrug);
        Singleton<EventManager>.Instance.AddListener<LevelUpEvent>(LevelUp);
        Singleton<EventManager>.Instance.AddListener<CompoundEvent>(ShowCompound);
    }

    void Start()
    {
        // First-open hint: the saved flag is written as false right after the tip is shown, so the
        // tip only appears on the first Start for this key.
        var firstData = GameManager.Instance.ReadData<UIFirstData>(key: "DrugFirst");
        if (firstData.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData(key: "DrugFirst", new UIFirstData(false));
        }
    }

    void OnEnable()
    {
        // Runs on every open, not once, so the item tree and level reflect changes made while the
        // panel was hidden.
        PostDrug(new EquipRefreshEvent(View.EquipType.Drug));
        PostLevel();
    }

    public void PostDrug(EquipRefreshEvent equipRefresh)
    {
        // Refreshes for other equipment types are ignored.
        if (equipRefresh.Type != View.EquipType.Drug)
        {
            return;
        }
        HttpManager.Post<List<VUserEquip>>(GameConfig.EquipQuery, equips =>
       {
           // Cleared before refilling so ids from an earlier reply don't keep items lit.
           unLock.Clear();
           for (int i = 0; i < equips.Count; i++)
           {
               unLock.Add(equips[i].equipId);
           }
           drugItem.SetData(GameManager.Instance.GetEquipment(drugID));
           drugItem.IsLight = unLock.Contains(drugID);
           SetChild(drugItem, GameManager.EquipRelations);
       });
    }

    /// <summary>
    /// Depth-first fill of the item tree: slot i under Item's Child transform shows the i-th id
    /// listed for Item.Equip.id in relations and then recurses into that slot. Slots with no
    /// matching id are hidden. For example, with relations {3101: [a, b]} and three slots, slots 0
    /// and 1 show a and b and slot 2 is hidden. Every item reached needs a child named Child,
    /// because the result of Find is used without a check.
    /// </summary>
    public void SetChild(MarketEquipItem Item, Dictionary<int, List<int>> relations)
    {
        Transform child = Item.transform.Find("Child");
        for (int i = 0, count = child.childCount; i < count; i++)
        {
            Transform trans = child.GetChild(i);
            if (!relations.ContainsKey(Item.Equip.id))
            {
                trans.gameObject.SetActive(false);
                continue;
            }

            if (i >= relations[Item.Equip.id].Count)
            {
                trans.gameObject.SetActive(false);
                continue;
            }

            MarketEquipItem marketEquip = trans.GetComponent<MarketEquipItem>();
            int childID = relations[Item.Equip.id][i];

            marketEquip.SetData(GameManager.Instance.GetEquipment(childID));
            marketEquip.IsLight = unLock.Contains(childID);
            SetChild(marketEquip, relations);
        }
    }

    public void PostLevel()
    {
        HttpManager.Post<VUFacility>(GameConfig.FacilityQuery, value =>
        {
            // Example with level 3: only marker 2 is active, labels 0–2 are black and the rest
            // grey, drugNormal fills to 0.5, and drugFull stays at 0 because the level is not
            // above 3.
            drugLevel = value.gold;
            for (int i = 0; i < levelImage.childCount; i++)
            {
                GameObject go = levelImage.GetChild(i).gameObject;
                go.SetActive(i == drugLevel - 1);
                Text text = levelText.GetChild(i).GetComponent<Text>();
                text.color = i <= drugLevel - 1 ? Color.black : Color.grey;
                // Each label is localized from its own GameObject name, so the names of the label
                // objects pick their level strings.
                text.text = string.Format(Localizer.GetText("PANEL_DRUG_LEVEL"), Localizer.GetText("PANEL_LEVEL_" + text.name));
            }

            drugNormal.fillAmount = 0.25f * (drugLevel - 1);
            drugFull.fillAmount = drugLevel > 3 ? 1 : 0;
        });
    }

    public void GetLevelUpItems()
    {
        // 7 is the cap checked locally before any request is sent; the server can still answer
        // top_of_level.
        if (drugLevel >= 7)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_TOP_OF_LEVEL"));
            return;
        }
        HttpManager.PostWithResp<VFacilityLevel>(GameConfig.FacilityUpQuery, new VType(View.FacilityType.gold), resp =>
        {
            // Reply codes other than these two produce no feedback.
            switch (resp.code)
            {
                case Code.success:
                    // Opens the requirements panel; its confirm button leads back to LevelUp
                    // through a LevelUpEvent.
                    levelUp.SetData(drugLevel, resp.content);
                    break;
                case Code.top_of_level:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_TOP_OF_LEVEL"));
                    break;
            }
        });
    }

    /// <summary>
    /// Sends the upgrade after FacilityLevelUp has checked that every required item is present.
    /// </summary>
    public void LevelUp(LevelUpEvent levelUpEvent)
    {
        if (levelUpEvent.Type != View.FacilityType.gold)
        {
            return;
        }
        HttpManager.PostWithResp(GameConfig.FacilityLevelUp, new VType(View.FacilityType.gold), resp =>
       {
           switch (resp.code)
           {
               case Code.success:
                   // On success the panel closes and PostLevel reloads the level, which redraws
                   // the markers and bars.
                   levelUp.Close();
                   PostLevel();
                   break;
               case Code.lack_of_gold:
                   Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                   break;
           }
       });
    }

    /// <summary>
    /// Selection toggle: a first click selects the item, clicking the selected item again deselects
    /// it and resets compound, and clicking another item moves the selection to it. Events that
    /// arrive while this panel is hidden are ignored.
    /// </summary>
    public void ShowCompound(CompoundEvent compoundEvent)
    {
        if (!gameObject.activeSelf)
            return;
        MarketEquipItem equipItem = compoundEvent.EquipItem;

        if (CurrentChoose == null)
        {
            CurrentChoose = equipItem;
            equipItem.IsChoose = true;
            compound.SetData(equipItem);
        }
        else if (CurrentChoose == equipItem)
        {
            equipItem.IsChoose = false;
            CurrentChoose = null;
            compound.ResetData();
        }
        else
        {
            CurrentChoose.IsChoose = false;
            CurrentChoose = equipItem;
            equipItem.IsChoose = true;
            compound.SetData(equipItem);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves no item marked as chosen and an empty compound view for the next open; setting the
    /// toggle off also runs its listener, which shrinks tips and removes the tip.
    /// </summary>
    public void OnDisable()
    {
        if (CurrentChoose != null)
        {
            CurrentChoose.IsChoose = false;
            CurrentChoose = null;
        }
        compound.ResetData();
        tipToggle.isOn = false;
    }

}
