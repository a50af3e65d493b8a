/*
 * Drives the equipment preparation screen. Awake wires the tabs and buttons, gives the five slots
 * their types, and builds one PreEquip per owned item, grouped by type in allEquips. Each time the
 * screen is enabled, the saved pages are fetched from the server and the page with status 1 is
 * shown in the slots. Clicks on equipment and slots arrive as NormalEquipOn events, and page
 * clicks as PageItemClick events. Any slot change sets IsChange and enables Save. Save posts the
 * five owned-equipment ids and reloads. Switching pages or closing with unsaved changes first asks
 * for confirmation.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View;
using View.Request;

namespace Combat.Normal {
    public class PrepareEquip : MonoBehaviour {
        private PrepareUI prapareUI;
        public Toggle[] types;
        public EquipSelect[] equipSelects;
        public GameObject[] views;
        public Transform[] contents;
        public PreEquip equip;
        public Transform equipPage;
        public EquipPageItem pageItem;
        public Button openPage;
        public Text equipName;
        public Transform arrow;
        public Button save;
        public Button back;

        /// <summary>
        /// Built once in InitEquip and never rebuilt; ShowEquip searches these lists by type.
        /// </summary>
        public Dictionary<EquipType, List<PreEquip>> allEquips = new Dictionary<EquipType, List<PreEquip>>();
        public EquipPageItem CurrentPageItem { get; private set; }
        /// <summary>
        /// Cleared on every page reload and set by EquipAdd or EquipRemove; it gates the confirm
        /// prompt and the Save button.
        /// </summary>
        public bool IsChange { get; set; }

        private void Awake() {
            prapareUI = Singleton<UIManager>.Instance.Get<PrepareUI>();
            types[0].onValueChanged.AddListener((isOpen) => { views[0].SetActive(isOpen); });
            types[1].onValueChanged.AddListener((isOpen) => { views[1].SetActive(isOpen); });
            types[2].onValueChanged.AddListener((isOpen) => { views[2].SetActive(isOpen); });
            types[3].onValueChanged.AddListener((isOpen) => { views[3].SetActive(isOpen); });
            // Two slots share the Decoration type, so EquipAdd fills index 3 first and then index
            // 4.
            equipSelects[0].Type = EquipType.Weapon;
            equipSelects[1].Type = EquipType.Armor;
            equipSelects[2].Type = EquipType.Drug;
            equipSelects[3].Type = EquipType.Decoration;
            equipSelects[4].Type = EquipType.Decoration;
            // The open button passes 1, which toggles the page list; 0 would always collapse it.
            openPage.onClick.AddListener(() => { EquipPageClick(1); });
            save.onClick.AddListener(Save);
            back.onClick.AddListener(Close);
            Singleton<EventManager>.Instance.AddListener<PageItemClick>(PageItemClick, true);
            // Both PreEquip and EquipSelect clicks end up here; IsShow picks adding or removing.
            Singleton<EventManager>.Instance.AddListener<NormalEquipOn>((normalEquip) => {
                if (normalEquip.IsShow) {
                    EquipAdd(normalEquip.Equip);
                } else {
                    EquipRemove(normalEquip.Equip);
                }
            }, true);
            InitEquip();
        }

        public void InitEquip() {
            List<VUserEquip> userEquips = prapareUI.userEquips;
            for (int i = 0; i < userEquips.Count; i++) {
                VEquipment vEquip = GameManager.Instance.GetEquipment(userEquips[i].equipId);
                // Starts from the weapon container, so a type outside the four listed ones is
                // still placed in the weapon tab.
                Transform content = contents[0];
                switch (vEquip.type) {
                    case EquipType.Weapon: content = contents[0]; break;
                    case EquipType.Armor: content = contents[1]; break;
                    case EquipType.Drug: content = contents[2]; break;
                    case EquipType.Decoration: content = contents[3]; break;
                    default:
                        break;
                }
                PreEquip instanceEquip = Instantiate(equip, content);
                instanceEquip.SetData(userEquips[i]);
                List<PreEquip> preEquips;
                // A type's list is created only when an owned item of that type first shows up.
                if (!allEquips.TryGetValue(vEquip.type, out preEquips)) {
                    preEquips = new List<PreEquip>();
                    allEquips.Add(vEquip.type, preEquips);
                }
                preEquips.Add(instanceEquip);
            }
        }

        private void OnEnable() {
            GetEquipPage();
        }

        public void GetEquipPage() {
            // Runs on every enable and after every save or page switch, so the server's response
            // is the only source of the shown state.
            HttpManager.Post<List<VEquipPage>>(GameConfig.EquipQueryPage, (pages) => {
                IsChange = false;
                save.interactable = false;
                // Existing items are destroyed before new ones are built, so the list never holds
                // items from two loads.
                DeletePage();
                for (int i = 0; i < pages.Count; i++) {
                    VEquipPage page = pages[i];
                    EquipPageItem pageItem = Instantiate(this.pageItem, equipPage);
                    pageItem.SetData(page);
                    // The page whose status is 1 becomes current. If none matches, CurrentPageItem
                    // keeps its previous value.
                    if (page.status == 1) {
                        CurrentPageItem = pageItem;
                        pageItem.IsChoose = true;
                        equipName.text = pageItem.EquipPage.name;
                        ShowEquipPage(page);
                        // Publishes the active page to the combat controller as well as showing
                        // it.
                        Singleton<CombatController>.Instance.Equipment = pageItem.EquipPage;
                    }
                }
            });
        }
        public void PageItemClick(PageItemClick pageItemClick) {
            // The listener is registered for the object's lifetime, so events that arrive while
            // this screen is hidden are dropped here.
            if (!gameObject.activeSelf) { return; }
            EquipPageItem newEquipPage = pageItemClick.EquipPage;
            EquipPageClick(0);
            if (IsChange) {
                // Passes GetEquipPage, which reloads and discards edits, and Save as the two
                // callbacks of the prompt.
                Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_HAVECHANGE"), GetEquipPage, Save);
            } else {
                // Clicking the page that is already current does nothing.
                if (CurrentPageItem == newEquipPage) { return; }
                HttpManager.Post(GameConfig.EquipSetDefautPage, new VId(newEquipPage.EquipPage.id), () => {
                    GetEquipPage();
                });
            }

        }

        public void ShowEquipPage(VEquipPage vEquipPage) {
            // Every slot is emptied first through EquipLeave, so both the slots and the old
            // highlights are cleared before the new page is applied.
            for (int i = 0; i < equipSelects.Length; i++) {
                if (equipSelects[i].Equip != null) {
                    equipSelects[i].Equip.EquipLeave();
                }
            }
            ShowEquip(vEquipPage.weaponId, EquipType.Weapon, 0);
            ShowEquip(vEquipPage.armorId, EquipType.Armor, 1);
            ShowEquip(vEquipPage.drugId, EquipType.Drug, 2);
            ShowEquip(vEquipPage.decorationId1, EquipType.Decoration, 3);
            ShowEquip(vEquipPage.decorationId2, EquipType.Decoration, 4);
        }
        /// <summary>
        /// An id of 0 or below means an empty slot, which matches the 0 that Save writes for empty
        /// slots. Requires allEquips to hold an entry for type. The search skips items already
        /// chosen. For example, if both decoration ids are 7 and two id-7 items are owned, slot 3
        /// takes the first item and slot 4 the second.
        /// </summary>
        public void ShowEquip(int id, EquipType type, int index) {
            if (id <= 0) { return; }
            List<PreEquip> equips = allEquips[type];
            for (int i = 0; i < equips.Count; i++) {
                PreEquip equip = equips[i];
                if (equip.VEquip.id == id && !equip.IsChoose) {
                    equip.EquipShow(equipSelects[index]);
                    return;
                }
            }
        }

        public void EquipAdd(PreEquip equip) {
            for (int i = 0; i < equipSelects.Length; i++) {
                EquipSelect select = equipSelects[i];
                // Takes the first empty slot whose type matches. If none is free, nothing changes
                // and IsChange is left as it was.
                if (select.Equip == null && (select.Type == equip.VEquip.type)) {
                    equip.EquipShow(select);
                    IsChange = true;
                    save.interactable = true;
                    return;
                }
            }
        }

        public void EquipRemove(PreEquip equip) {
            equip.EquipLeave();
            IsChange = true;
            save.interactable = true;
        }

        public void Save() {
            // The array holds one entry per slot; its index follows the equipSelects order set in
            // Awake.
            UpdatePage updatePage = new UpdatePage() {
                id = CurrentPageItem.EquipPage.id,
                name = CurrentPageItem.EquipPage.name,
                uEquipIds = new int[5],
            };
            for (int i = 0; i < equipSelects.Length; i++) {
                EquipSelect select = equipSelects[i];
                // Sends owned-item ids (UserEquip.id), with 0 for an empty slot.
                updatePage.uEquipIds[i] = select.Equip == null ? 0 : select.Equip.UserEquip.id;
            }
            HttpManager.Post(GameConfig.EquipUpdatePage, updatePage, () => {
                GetEquipPage();
            });
        }

        /// <summary>
        /// Type 0 always collapses the list. Any other type toggles it by its current y scale: at 0
        /// it expands, at 1 it collapses. A value in between, while a 0.2-second tween is running,
        /// matches neither branch, so the click is ignored.
        /// </summary>
        public void EquipPageClick(int type = 0) {
            if (type == 0) {
                equipPage.DOScale(new Vector3(1, 0, 1), 0.2f);
                arrow.DOScale(Vector3.one, 0.1f);
            } else {
                if (equipPage.localScale.y <= 0) {
                    equipPage.DOScale(Vector3.one, 0.2f);
                    arrow.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f);
                } else if (equipPage.localScale.y >= 1) {
                    equipPage.DOScale(new Vector3(1, 0, 1), 0.2f);
                    arrow.DOScale(Vector3.one, 0.1f);
                }
            }
        }

        public void DeletePage() {
            // Children are destroyed right away rather than at the end of the frame, so the new
            // items in GetEquipPage do not sit beside the old ones.
            EquipPageItem[] items = equipPage.GetComponentsInChildren<EquipPageItem>();
            for (int i = 0; i < items.Length; i++) {
                items[i].Delete();
            }
        }

        private void OnDisable() {
            // Resets to the first tab; the toggle listeners from Awake then show the first view
            // and hide the others.
            for (int i = 0; i < types.Length; i++) {
                if (i == 0) {
                    types[i].isOn = true;
                } else {
                    types[i].isOn = false;
                }
            }
        }

        public void Close() {
            if (IsChange) {
                // Same prompt as for a page switch; without unsaved changes the screen closes
                // straight through PrepareUI.
                Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_HAVECHANGE"), GetEquipPage, Save);
            } else {
                prapareUI.OpenEquip(false);
            }
        }
    }
}
