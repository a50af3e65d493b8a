/*
 * Runs the equipment-change screen. All owned equipment is laid out once as tiles in four type
 * columns, and five typed slots (weapon, armor, drug and two decorations) show the current
 * loadout. Clicks on tiles and slots arrive as queued TrialEquipClick events and move tiles in and
 * out of slots through EquipItem and EquipGrid, which keep each other's references. Each
 * TrialInfoEvent resets the slots from the controller's current suit. Confirming sends the slot
 * contents to the server, and cancelling posts without a body; both then return to the hall and
 * fetch the trial info again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class MilitaryUI : MonoBehaviour
    {
        public Toggle[] types;
        public GameObject[] views;
        public Transform[] contents;
        public EquipItem equipItem;
        public EquipGrid[] grids;

        public Button sure;
        public Button back;

        /// <summary>
        /// Holds every tile built by CreateEquip; ShowEquip searches it for a tile matching a given
        /// equipment id.
        /// </summary>
        List<EquipItem> allEquips = new List<EquipItem>();
        /// <summary>
        /// Reused buffer for the owned-item ids that SureChange sends; it is cleared at the start
        /// of each send.
        /// </summary>
        List<int> equips = new List<int>();
        private void Awake()
        {
            // Each toggle shows or hides the view at the same index, so types and views must both
            // have at least four entries.
            types[0].onValueChanged.AddListener((bool isOpen) =>
            {
                views[0].SetActive(isOpen);
            });
            types[1].onValueChanged.AddListener((bool isOpen) =>
            {
                views[1].SetActive(isOpen);
            });
            types[2].onValueChanged.AddListener((bool isOpen) =>
            {
                views[2].SetActive(isOpen);
            });
            types[3].onValueChanged.AddListener((bool isOpen) =>
            {
                views[3].SetActive(isOpen);
            });
            // The slot order here fixes the index SetData uses and the order of the ids SureChange
            // sends. Both decoration slots are typed Decoration, so AddEquip fills index 3 before
            // index 4.
            grids[0].Type = EquipType.Weapon;
            grids[1].Type = EquipType.Armor;
            grids[2].Type = EquipType.Drug;
            grids[3].Type = EquipType.Decoration;
            grids[4].Type = EquipType.Decoration;

            // Tiles are built only once, from the owned equipment the controller holds when this
            // Awake runs.
            CreateEquip();

            // Clicks come through the event queue: IsShow true tries to place the tile in a grid,
            // false takes it out; only while this screen is open (SummonEquip hears the same clicks).
            Singleton<EventManager>.Instance.AddListener<TrialEquipClick>((TrialEquipClick trailEquip) =>
            {
                if (!gameObject.activeSelf)
                    return;
                if (trailEquip.IsShow)
                {
                    AddEquip(trailEquip.Equip);
                }
                else
                {
                    RemoveEquip(trailEquip.Equip);
                }
            }, true);
            Singleton<EventManager>.Instance.AddListener<TrialInfoEvent>(SetData, true);
        }

        private void Start()
        {
            sure.onClick.AddListener(Sure);
            back.onClick.AddListener(Cancel);
        }

        public void CreateEquip()
        {
            List<VUserEquip> userEquips = Singleton<TrialController>.Instance.userEquips;
            for (int i = 0; i < userEquips.Count; i++)
            {
                VEquipment equip = GameManager.Instance.GetEquipment(userEquips[i].equipId);
                Transform content = contents[0];
                // Any type outside the four cases keeps the default column, contents[0].
                switch (equip.type)
                {
                    case EquipType.Weapon:
                        content = contents[0];
                        break;
                    case EquipType.Armor:
                        content = contents[1];
                        break;
                    case EquipType.Drug:
                        content = contents[2];
                        break;
                    case EquipType.Decoration:
                        content = contents[3];
                        break;
                }
                EquipItem newEquip = Instantiate(equipItem, content);
                newEquip.SetData(userEquips[i]);
                allEquips.Add(newEquip);
            }
        }

        public void SetData(TrialInfoEvent trialInfo)
        {
            // Refreshes are skipped while the screen is hidden; the next TrialInfoEvent after it
            // opens fills the slots.
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            Singleton<TrialUI>.Instance.OpenMoney(true);
            // Every slot is emptied first, so tiles left from an earlier state go back to unchosen
            // before the new suit is applied.
            for (int i = 0; i < grids.Length; i++)
            {
                EquipGrid grid = grids[i];
                if (grid._equipItem != null)
                {
                    grid._equipItem.EquipLeave();
                }
            }

            EquipSuit equipSuit = Singleton<TrialController>.Instance.equips;
            if (equipSuit == null)
            {
                return;
            }
            // An id of zero or less marks an empty slot. Each set id is matched to a free tile and
            // placed at its fixed slot index.
            if (equipSuit.weaponId > 0)
            {
                ShowEquip(equipSuit.weaponId, 0);
            }
            if (equipSuit.armorId > 0)
            {
                ShowEquip(equipSuit.armorId, 1);
            }
            if (equipSuit.drugId > 0)
            {
                ShowEquip(equipSuit.drugId, 2);
            }
            if (equipSuit.decorationId1 > 0)
            {
                ShowEquip(equipSuit.decorationId1, 3);
            }
            if (equipSuit.decorationId2 > 0)
            {
                ShowEquip(equipSuit.decorationId2, 4);
            }
        }

        /// <summary>
        /// Matches on the equipment definition id, not the owned-item id, so the first owned copy
        /// of the same equipment not yet in a grid is moved into it.
        /// </summary>
        public void ShowEquip(int id, int index)
        {
            for (int i = 0; i < allEquips.Count; i++)
            {
                EquipItem equip = allEquips[i];
                if (equip.VEquip.id == id && !equip.IsChoose)
                {
                    equip.EquipShow(grids[index]);
                    return;
                }
            }
        }
        public void AddEquip(EquipItem equip)
        {
            // Picks the first empty slot whose type matches. If no slot is free, nothing happens
            // and the tile stays unchosen; for example, a third decoration does nothing when slots
            // 3 and 4 are full.
            for (int i = 0; i < grids.Length; i++)
            {
                EquipGrid grid = grids[i];
                if (grid._equipItem == null && grid.Type == equip.VEquip.type)
                {
                    equip.EquipShow(grids[i]);
                    return;
                }
            }
        }

        public void RemoveEquip(EquipItem equip)
        {
            equip.EquipLeave();
        }

        public void Sure()
        {
            string text = string.Format("花费<color=green>{0}</color>深渊币更换你的装备？\n确认之后无法更改！是否继续？", Singleton<TrialController>.Instance.vCard.gold);
            Singleton<TipsManager>.Instance.ShowConfirm(text, null, SureChange);
        }

        void SureChange()
        {
            equips.Clear();

            // Sends one entry per slot in slot order, using the owned-item id (not the equipment
            // definition id) and 0 for an empty slot. For example, a weapon with id 7 and one
            // decoration with id 12 give [7, 0, 0, 12, 0].
            for (int i = 0; i < grids.Length; i++)
            {
                EquipGrid grid = grids[i];
                int value = 0;
                if (grid._equipItem != null)
                {
                    value = grid._equipItem.UserEquip.id;
                }
                equips.Add(value);
            }
            ChangeEquip changeEquip = new ChangeEquip();
            changeEquip.ueIds = equips.ToArray();
            HttpManager.PostWithResp(GameConfig.TrialMilitary, changeEquip, (Response resp) =>
            {
                // Only success and lack_of_gold are handled; any other code leaves the screen as
                // it is.
                switch (resp.code)
                {
                    case Code.success:
                        Singleton<TrialUI>.Instance.OpenHall();
                        Singleton<TrialController>.Instance.GetTrialInfo();
                        break;
                    case Code.lack_of_gold:
                        Singleton<TipsManager>.Instance.ShowNote("深渊币不足！无法更换装备！");
                        break;
                }
            });
        }

        public void Abandon()
        {
            // Uses the same endpoint as SureChange but posts no payload, then returns to the hall
            // and fetches the trial info in the same way.
            HttpManager.Post(GameConfig.TrialMilitary, () =>
            {
                Singleton<TrialUI>.Instance.OpenHall();
                Singleton<TrialController>.Instance.GetTrialInfo();

            });
        }

        public void Cancel()
        {
            // Abandon runs only if the player accepts the confirmation.
            Singleton<TipsManager>.Instance.ShowConfirm("是否放弃更换装备的机会？", null, Abandon);
        }
    }

    /// <summary>
    /// A slot that holds one equipment tile. EquipSelect provides SetEquip, ClearEquip and the Type
    /// that AddEquip matches against.
    /// </summary>
    public class EquipGrid : EquipSelect, IPointerClickHandler
    {

        public EquipItem _equipItem { get; private set; }

        /// <summary>
        /// Called only through EquipItem.EquipShow, which sets the tile's side of the link.
        /// </summary>
        public void OnEquip(EquipItem item)
        {
            this._equipItem = item;
            SetEquip(item.VEquip.id);
        }

        public void RemoveEquip()
        {
            this._equipItem = null;
            ClearEquip();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicking a filled slot queues the same removal event the chosen tile itself would
            // send.
            if (eventData.button == PointerEventData.InputButton.Left && _equipItem != null)
            {
                Singleton<EventManager>.Instance.QueueEvent(new TrialEquipClick(false, _equipItem));
            }
        }
    }
}
