/*
 * Runs the decoration panel: a list built from every decoration in the equipment table, each item
 * lit when the player owns it, and one selected item shown in the compound view. The list is
 * rebuilt from the server's owned equipment each time the panel is enabled or a decoration refresh
 * event arrives. CurrentChoose holds the selection and is cleared, together with the tips, when
 * the panel is disabled.
 */
using View;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class DecorationUI : BaseUI
{
    public Transform content;
    public MarketEquipItem decorationItem;

    public Transform tips;
    public Toggle tipToggle;

    public EquipCompound compound;
    public Button close;

    List<int> unLock = new List<int>();

    /// <summary>
    /// Items instantiated by the last rebuild; Delete uses it to remove them before the next one.
    /// </summary>
    List<MarketEquipItem> equipItems = new List<MarketEquipItem>();

    MarketEquipItem CurrentChoose;

    private void Awake()
    {
        tipToggle.onValueChanged.AddListener((bool isOpen) =>
        {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });

        compound.Type = EquipType.Decoration;
        close.onClick.AddListener(Close);

        Singleton<EventManager>.Instance.AddListener<EquipRefreshEvent>(PostDecoration, true);
        Singleton<EventManager>.Instance.AddListener<CompoundEvent>(ShowCompound, true);
    }

    private void Start()
    {
        UIFirstData data = GameManager.Instance.ReadData<UIFirstData>("DecorationFirst");
        if (data.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData("DecorationFirst", new UIFirstData(false));
        }
    }

    private void OnEnable()
    {
        PostDecoration(new EquipRefreshEvent(EquipType.Decoration));
    }

    public void PostDecoration(EquipRefreshEvent equipRefresh)
    {
        if (equipRefresh.Type != EquipType.Decoration)
        {
            return;
        }

        HttpManager.Post(GameConfig.EquipQuery, (List<VUserEquip> equips) =>
        {
            unLock.Clear();
            for (int i = 0; i < equips.Count; i++)
            {
                unLock.Add(equips[i].equipId);
            }

            // Old items are removed first so repeated refreshes do not stack copies of the list.
            Delete();
            foreach (VEquipment equip in GameManager.Instance.GetAllEquipments())
            {
                // Only decoration entries get an item, each instantiated from the template under
                // content.
                if (equip.type != EquipType.Decoration)
                {
                    continue;
                }
                MarketEquipItem item = Instantiate(decorationItem, content);
                item.SetData(equip);
                item.IsLight = unLock.Contains(equip.id);
                equipItems.Add(item);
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
        // A first pick selects, a second pick of the same item deselects and clears the compound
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

    public void Delete()
    {
        foreach (MarketEquipItem item in equipItems)
        {
            item.Delete();
        }
        // Cleared after deleting so the next rebuild starts from an empty list.
        equipItems.Clear();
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
        // Turning the toggle off fires its listener when it was on, shrinking the tips and
        // removing the UI tip.
        tipToggle.isOn = false;
    }
}
