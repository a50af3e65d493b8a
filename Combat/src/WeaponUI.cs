/*
 * Smithy weapon panel showing two equipment trees, wood and iron, plus the smithy level. Each time
 * the panel is enabled it asks the server for owned equipment and the facility level. PostWeapon
 * fills each root item and, through SetChild, every descendant listed in
 * GameManager.EquipRelations, lighting owned ones. Level-up runs in two steps: the up button
 * fetches requirements into levelUp, then a smithy LevelUpEvent posts the upgrade and re-queries
 * the level. CompoundEvent keeps at most one chosen item feeding EquipCompound, and OnDisable
 * clears that choice and resets the toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using View;
using System.Collections.Generic;
using DG.Tweening;

public class WeaponUI : BaseUI
{
    public Transform levelImage;
    public Transform levelText;
    public Button up;
    public FacilityLevelUp levelUp;
    public Transform wood;
    public Toggle changeWood;
    public MarketEquipItem woodItem;
    public Image woodNormal;
    public Image woodFull;
    public Transform iron;
    public Toggle changeIron;
    public MarketEquipItem ironItem;
    public Image ironNormal;
    public Image ironFull;
    public Toggle tipToggle;
    public Transform tips;
    public EquipCompound compound;
    public Button close;

    /// <summary>
    /// Item whose recipe is currently shown in compound; null when nothing is chosen.
    /// </summary>
    private MarketEquipItem CurrentChoose;
    /// <summary>
    /// Equipment ids used as the roots of the wood and iron trees.
    /// </summary>
    private int woodID = 1101;
    private int ironID = 2101;
    /// <summary>
    /// Ids the server reports as owned, rebuilt on every PostWeapon and read to set IsLight.
    /// </summary>
    private List<int> unLock = new List<int>();
    /// <summary>
    /// Smithy level from the last PostLevel reply, handed to levelUp when requirements arrive.
    /// </summary>
    private int weaponLevel;

    private void Awake()
    {
        changeWood.onValueChanged.AddListener((isOpen) =>
        {
            wood.gameObject.SetActive(isOpen);
        });
        changeIron.onValueChanged.AddListener((isOpen) =>
        {
            iron.gameObject.SetActive(isOpen);
        });
        tipToggle.onValueChanged.AddListener((isOpen) =>
        {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });
        compound.Type = EquipType.Weapon;
        levelUp.Type = FacilityType.smithy;
        up.onClick.AddListener(GetLevelUpItems);
        close.onClick.AddListener(Close);
        // Listeners are added once in Awake, so they stay registered while the panel is hidden;
        // ShowCompound guards against that itself.
        Singleton<EventManager>.Instance.AddListener<EquipRefreshEvent>(PostWeapon, true);
        Singleton<EventManager>.Instance.AddListener<LevelUpEvent>(LevelUp, true);
        Singleton<EventManager>.Instance.AddListener<CompoundEvent>(ShowCompound, true);
    }

    private void Start()
    {
        UIFirstData firstData = GameManager.Instance.ReadData<UIFirstData>("WeaponFirst");
        // Only on the first open the tips are expanded and highlighted, and the flag is saved as
        // false so later opens skip this.
        if(firstData.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData<UIFirstData>("WeaponFirst", new UIFirstData(false)); 
        }
    }

    private void OnEnable()
    {
        PostWeapon(new EquipRefreshEvent(EquipType.Weapon));
        PostLevel();
    }

    public void PostWeapon(EquipRefreshEvent equipRefresh)
    {
        // Refresh events for other equipment types are ignored.
        if (equipRefresh.Type != EquipType.Weapon)
        {
            return;
        }
        HttpManager.Post<List<VUserEquip>>(GameConfig.EquipQuery, (List<VUserEquip> equips) =>
        {
            // Cleared before refilling so an id no longer returned does not stay lit.
            unLock.Clear();
            for (int i = 0; i < equips.Count; i++)
            {
                unLock.Add(equips[i].equipId);
            }
            woodItem.SetData(GameManager.Instance.GetEquipment(woodID));
            woodItem.IsLight = unLock.Contains(woodID);
            SetChild(woodItem, GameManager.EquipRelations);

            ironItem.SetData(GameManager.Instance.GetEquipment(ironID));
            ironItem.IsLight = unLock.Contains(ironID);
            SetChild(ironItem, GameManager.EquipRelations);
        });
    }

    /// <summary>
    /// Fills the slots under Item's "Child" transform with the ids listed for Item's equip id and
    /// recurses into each filled slot, so the whole tree below the root is drawn. Slots past the
    /// end of the list are hidden, and all slots are hidden when the id has no entry, which ends
    /// the recursion. For example, with 3 slots and a list of 2 ids, slots 0 and 1 are filled and
    /// slot 2 is hidden.
    /// </summary>
    public void SetChild(MarketEquipItem Item, Dictionary<int, List<int>> relations)
    {
        Transform child = Item.transform.Find("Child");
        for (int i = 0, curChildCount = child.childCount; i < curChildCount; i++)
        {
            Transform childChild = child.GetChild(i);
            if (!relations.ContainsKey(Item.Equip.id))
            {
                childChild.gameObject.SetActive(false);
            }
            else
            {
                if (i >= relations[Item.Equip.id].Count)
                {
                    childChild.gameObject.SetActive(false);
                    continue;
                }

                MarketEquipItem childItem = childChild.GetComponent<MarketEquipItem>();
                int curEquipId = relations[Item.Equip.id][i];
                childItem.SetData(GameManager.Instance.GetEquipment(curEquipId));
                childItem.IsLight = unLock.Contains(curEquipId);
                SetChild(childItem, relations);
            }
        }
    }

    public void PostLevel()
    {
        HttpManager.Post<VUFacility>(GameConfig.FacilityQuery, (VUFacility value) =>
        {
            weaponLevel = value.smithy;
            for (int i = 0; i < levelImage.childCount; i++)
            {
                var levelObj = levelImage.GetChild(i).gameObject;
                // With weaponLevel 3, only image 2 is active, texts 0 to 2 are black and the rest
                // grey.
                levelObj.SetActive(i == weaponLevel - 1);
                var weaponText = levelText.GetChild(i).GetComponent<Text>();
                weaponText.color = i <= weaponLevel - 1 ? Color.black : Color.grey;
                // The level label's key is built from the text object's own name.
                weaponText.text = string.Format(Localizer.GetText("PANEL_WEAPON_LEVEL"), Localizer.GetText("PANEL_LEVEL_" + weaponText.name));
            }
            // Each level above 1 adds 0.17 of fill, so level 3 gives 0.34; the full images are set
            // only at level 7.
            woodNormal.fillAmount = ironNormal.fillAmount = 0.17f * (weaponLevel - 1);
            woodFull.fillAmount = ironFull.fillAmount = weaponLevel == 7 ? 1 : 0;
        });
    }

    public void GetLevelUpItems()
    {
        HttpManager.PostWithResp<VFacilityLevel>(GameConfig.FacilityUpQuery, new VType(FacilityType.smithy), (resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    // Success opens the requirements view with the current level; other codes
                    // besides top_of_level are ignored.
                    levelUp.SetData(weaponLevel, resp.content);
                    break;
                case Code.top_of_level:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_TOP_OF_LEVEL"));
                    break;
            }
        });
    }

    public void LevelUp(LevelUpEvent levelUpEvent)
    {
        if (levelUpEvent.Type != FacilityType.smithy)
        {
            return;
        }
        // Only smithy events reach this point. On success the requirements view closes and the
        // level is queried again to redraw bars and labels.
        HttpManager.PostWithResp(GameConfig.FacilityLevelUp, new VType(FacilityType.smithy), (resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    levelUp.Close();
                    PostLevel();
                    break;
                case Code.lack_of_gold:
                    // The note key is built from the code's name in upper case, e.g.
                    // GLOBAL_CODE_LACK_OF_GOLD.
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;
            }
        });
    }

    public void ShowCompound(CompoundEvent compoundEvent)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        MarketEquipItem item = compoundEvent.EquipItem;
        // First pick selects the item, picking the same item again deselects it and resets
        // compound, and picking another unmarks the old one before selecting the new one.
        if (CurrentChoose == null)
        {
            CurrentChoose = item;
            item.IsChoose = true;
            compound.SetData(item);
        }
        else if (CurrentChoose == item)
        {
            item.IsChoose = false;
            CurrentChoose = null;
            compound.ResetData();
        }
        else
        {
            CurrentChoose.IsChoose = false;
            CurrentChoose = item;
            item.IsChoose = true;
            compound.SetData(item);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        // Leaves the next open with no selection. The toggle writes below fire their listeners
        // when the value changes, so the iron tree shows, the wood tree hides and the tips shrink
        // away.
        if (CurrentChoose != null)
        {
            CurrentChoose.IsChoose = false;
            CurrentChoose = null;
        }
        compound.ResetData();
        changeIron.isOn = true;
        changeWood.isOn = false;
        tipToggle.isOn = false;
    }
}
