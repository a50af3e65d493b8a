/*
 * Runs the armor panel: it shows two armor root items with the equipment derived from them, the
 * leather facility level, and one selected item in the compound view. Ownership and level are
 * fetched over HTTP each time the panel is enabled, and again when an armor refresh or leather
 * level-up event arrives. The unLock list is shared state: PostArmor rebuilds it and SetChild
 * reads it. CurrentChoose holds the selection and is cleared when the panel is disabled.
 */
using View;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ArmorUI : BaseUI
{
    public Transform levelImage;
    public Transform levelText;
    public FacilityLevelUp levelUp;
    public Button up;

    public MarketEquipItem[] armorItem;

    public Image armorNormal;
    public Image armorFull;

    public Transform tips;
    public Toggle tipToggle;

    public EquipCompound compound;
    public Button close;

    /// <summary>
    /// Root equipment ids of the two armor items; PostArmor fills armorItem[0] and armorItem[1]
    /// from these in order, so both arrays must line up.
    /// </summary>
    int[] armorID = new int[] { 4101, 4102 };
    int armorLevel;
    /// <summary>
    /// Equipment ids the player owns, rebuilt on every equip query; an item is lit only if its id
    /// is in here.
    /// </summary>
    List<int> unLock = new List<int>();
    MarketEquipItem CurrentChoose;

    private void Awake()
    {
        compound.Type = EquipType.Armor;
        levelUp.Type = FacilityType.leather;
        up.onClick.AddListener(GetLevelUpItems);
        close.onClick.AddListener(Close);

        // Opening the toggle scales the tips up over 0.2 s; closing scales them to zero and
        // removes the UI tip added on first open.
        tipToggle.onValueChanged.AddListener((bool isOpen) =>
        {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });

        Singleton<EventManager>.Instance.AddListener<EquipRefreshEvent>(PostArmor, true);
        Singleton<EventManager>.Instance.AddListener<LevelUpEvent>(LevelUp, true);
        Singleton<EventManager>.Instance.AddListener<CompoundEvent>(ShowCompound, true);
    }

    private void Start()
    {
        UIFirstData data = GameManager.Instance.ReadData<UIFirstData>("ArmorFirst");
        // On the first open the tips are shown and highlighted, and the flag is saved as false so
        // later opens skip this.
        if (data.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData("ArmorFirst", new UIFirstData(false));
        }
    }

    private void OnEnable()
    {
        // Runs on every enable, so ownership and level are re-read from the server each time the
        // panel is shown.
        PostArmor(new EquipRefreshEvent(View.EquipType.Armor));
        PostLevel();
    }

    public void PostArmor(EquipRefreshEvent equipRefresh)
    {
        if (equipRefresh.Type != EquipType.Armor)
        {
            return;
        }
        HttpManager.Post<List<VUserEquip>>(GameConfig.EquipQuery, (equips) =>
        {
            unLock.Clear();
            for (int i = 0; i < equips.Count; i++)
            {
                unLock.Add(equips[i].equipId);
            }

            armorItem[0].SetData(GameManager.Instance.GetEquipment(armorID[0]));
            armorItem[0].IsLight = unLock.Contains(armorID[0]);
            // SetChild reads unLock, so it must run after the list is rebuilt above.
            SetChild(armorItem[0], GameManager.EquipRelations);
            armorItem[1].SetData(GameManager.Instance.GetEquipment(armorID[1]));
            armorItem[1].IsLight = unLock.Contains(armorID[1]);
            SetChild(armorItem[1], GameManager.EquipRelations);
        });
    }

    public void SetChild(MarketEquipItem Item, Dictionary<int, List<int>> relations)
    {

        // Fills the "Child" slots of Item from relations and recurses into each filled slot.
        // Without a relations entry, every slot is hidden. Otherwise slot i shows the i-th related
        // id, and the slots past the list are hidden.
        Transform child = Item.transform.Find("Child");
        int childCount = child.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform item = child.GetChild(i);

            if (!relations.ContainsKey(Item.Equip.id))
            {

                item.gameObject.SetActive(false);
            }
            else
            {
                if (i < relations[Item.Equip.id].Count)
                {
                    MarketEquipItem next = item.GetComponent<MarketEquipItem>();
                    int id = relations[Item.Equip.id][i];
                    next.SetData(GameManager.Instance.GetEquipment(id));
                    next.IsLight = unLock.Contains(id);
                    // Recurses so the filled item's own Child slots show the next step of the
                    // chain.
                    SetChild(next, relations);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    public void PostLevel()
    {
        HttpManager.Post(GameConfig.FacilityQuery, (VUFacility value) =>
        {
            armorLevel = value.leather;
            for (int j = 0; j < levelImage.childCount; j++)
            {
                GameObject levelObj = levelImage.GetChild(j).gameObject;
                // Only the image for the current level is shown: at level 3, child 2 is active and
                // the rest are hidden.
                levelObj.SetActive(j == (armorLevel - 1));

                Text levelT = levelText.GetChild(j).GetComponent<Text>();
                // Texts up to the current level are black and later ones grey; at level 3,
                // children 0 to 2 are black. Each label's level word is looked up by its
                // GameObject name.
                levelT.color = j <= (armorLevel - 1) ? Color.black : Color.grey;
                levelT.text = string.Format(Localizer.GetText("PANEL_ARMOR_LEVEL"), Localizer.GetText("PANEL_LEVEL_" + levelT.name));
            }

            // Grows by 0.17 per level above 1: level 1 gives 0, level 4 gives 0.51; Unity clamps
            // fillAmount to 1, which level 7 passes at 1.02.
            armorNormal.fillAmount = 0.17f * (armorLevel - 1);
            armorFull.fillAmount = armorLevel == 7 ? 1 : 0;
        });
    }

    public void GetLevelUpItems()
    {
        // Asks for the cost of the next leather level; success hands the current level and reply
        // to the level-up panel, the top level shows a note, other codes do nothing.
        HttpManager.PostWithResp(GameConfig.FacilityUpQuery, new VType(FacilityType.leather), (Response<VFacilityLevel> resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    levelUp.SetData(armorLevel, resp.content);
                    break;
                case Code.top_of_level:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_TOP_OF_LEVEL"));
                    break;
                default:
                    break;
            }
        });
    }

    public void LevelUp(LevelUpEvent levelUpEvent)
    {
        if (levelUpEvent.Type != FacilityType.leather)
        {
            return;
        }
        // Sends the upgrade itself; success closes the panel and re-queries the level so images
        // and bars refresh.
        HttpManager.PostWithResp(GameConfig.FacilityLevelUp, new View.VType(FacilityType.leather), (Response resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    levelUp.Close();
                    PostLevel();
                    break;
                case Code.lack_of_gold:
                    // The note key is built from the code name, giving GLOBAL_CODE_LACK_OF_GOLD.
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;
                default:
                    break;
            }
        });
    }

    public void ShowCompound(CompoundEvent compoundEvent)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        MarketEquipItem equipItem = compoundEvent.EquipItem;
        // A first pick selects, picking the selected item again deselects and clears the compound
        // view, and picking another moves the selection.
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
        this.gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        if (CurrentChoose != null)
        {
            CurrentChoose.IsChoose = false;
            CurrentChoose = null;
        }
        compound.ResetData();
        // Turning the toggle off fires its listener when it was on, which shrinks the tips and
        // removes the UI tip.
        tipToggle.isOn = false;
    }
}
