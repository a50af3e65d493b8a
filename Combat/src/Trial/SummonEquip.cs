/*
 * Equipment picker for the summon screen. InitEquip spawns one pooled item per owned equipment
 * under the tab for its type, then places items already in SummonUI's list into matching grid
 * slots. Items move in and out of slots through TrialEquipClick events, which AddEquip and
 * RemoveEquip turn into EquipShow and EquipLeave calls on the item. Sure reports the contents of
 * all grid slots back in grid order. ClearEquip runs before each rebuild, so earlier items leave
 * their slots and are deleted; allEquips is the record of what was spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Trial
{
    
    public class SummonEquip : MonoBehaviour
    {
        SummonUI summonUI;
        
        public Toggle[] types;
        public GameObject[] views;
        public Transform[] contents;
        public EquipItem equipItem;
        public EquipGrid[] grids;
        public Button sure;
        public Button close;

        List<EquipItem> allEquips = new List<EquipItem>();
        
        private void Awake()
        {
            summonUI = Singleton<UIManager>.Instance.Get<SummonUI>();
            
            // Each toggle shows or hides the view of the same index, so types and views must line
            // up and have at least four entries.
            types[0].onValueChanged.AddListener((isOpen) => { views[0].SetActive(isOpen); });
            types[1].onValueChanged.AddListener((isOpen) => { views[1].SetActive(isOpen); });
            types[2].onValueChanged.AddListener((isOpen) => { views[2].SetActive(isOpen); });
            types[3].onValueChanged.AddListener((isOpen) => { views[3].SetActive(isOpen); });

            // The slot types follow the same order as SummonUI.equipSelects, with two decoration
            // slots at 3 and 4. Sure reads the grids in this order.
            grids[0].Type = View.EquipType.Weapon;
            grids[1].Type = View.EquipType.Armor;
            grids[2].Type = View.EquipType.Drug;
            grids[3].Type = View.EquipType.Decoration;
            grids[4].Type = View.EquipType.Decoration;
            sure.onClick.AddListener(Sure);
            close.onClick.AddListener(Close);
            // Show means an item asks for a slot and hide means it leaves one; the handler is
            // registered once in Awake and outlives each open of the panel, so it answers only while
            // the panel is open (MilitaryUI hears the same clicks).
            Singleton<EventManager>.Instance.AddListener<TrialEquipClick>(trailEquip =>
            {
                // activeSelf checks only this object, not its parents.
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
        }
        
        void Start()
        {
            
        }

        public void InitEquip(List<View.VUserEquip> equipList)
        {
            ClearEquip();
            
            var myEquips = Singleton<TrialController>.Instance.userEquips;
            for (int i = 0; i < myEquips.Count; i++)
            {
                View.VEquipment vEquip = GameManager.Instance.GetEquipment(myEquips[i].equipId);
                // contents[0] is also the fallback, so a type outside the four cases lands in the
                // weapon tab.
                Transform parent = contents[0];
                switch (vEquip.type)
                {
                    case View.EquipType.Weapon:
                        parent = contents[0];
                        break;
                    case View.EquipType.Armor:
                        parent = contents[1];
                        break;
                    case View.EquipType.Drug:
                        parent = contents[2];
                        break;
                    case View.EquipType.Decoration:
                        parent = contents[3];
                        break;
                    default:
                        break;
                }
                // Items come from the shared "Trial" pool and are placed under the tab's content.
                Transform item = TrialController.Pool.Spawn(equipItem.transform, parent);
                var itemCom = item.GetComponent<EquipItem>();
                itemCom.SetData(myEquips[i]);
                //选择此装备为已选
                if (IsContains(equipList, myEquips[i]))
                {
                    // Pre-selection goes through AddEquip, so an item is placed only if a free
                    // slot of its type is left. For example, a third chosen decoration finds no
                    // slot.
                    AddEquip(itemCom);
                }
                
                // Every spawned item is tracked, placed or not, so ClearEquip can release all of
                // them.
                allEquips.Add(itemCom);
            }
        }
        /// <summary>
        /// 判断是否是出发的装备
        /// </summary>
        /// <param name="list"></param>
        /// <param name="vEquip"></param>
        /// <returns></returns>
        public bool IsContains(List<View.VUserEquip> list, View.VUserEquip vEquip)
        {
            // Matches on the owned item's id rather than equipId, so two copies of one equipment
            // are told apart. Null entries stand for empty slots and are skipped.
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                if (item == null)
                {
                    continue;
                }
                // 装备编号相同，返回真
                if (item.id == vEquip.id)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        //选择装备
        public void AddEquip(EquipItem equip)
        {
            // Takes the first empty slot of the same type, scanning in grid order. If none is
            // free, the item stays unplaced with no message. For example, with decoration slot 3
            // filled and slot 4 empty, a decoration goes to slot 4.
            for (int i = 0; i < grids.Length; i++)
            {
                var grid = grids[i];
                if (grid._equipItem == null && grid.Type == equip.VEquip.type)
                {
                    equip.EquipShow(grid);
                    break;
                }
            }
        }

        //移除装备
        public void RemoveEquip(EquipItem equip)
        {
            // Leaving is left to the item itself.
            equip.EquipLeave();
        }
        
        //清空之前存储的装备
        public void ClearEquip()
        {
            for (int i = 0; i < allEquips.Count; i++)
            {
                var item = allEquips[i];
                // Chosen items leave their slots before deletion, so no grid keeps hold of a
                // despawned item.
                if (item.IsChoose)
                {
                    item.EquipLeave();
                }
                item.Delete();
            } 
            
            allEquips.Clear();
        }
        
        void Sure()
        {
            // Builds one entry per grid, null for an empty slot, so SummonUI gets a list indexed
            // like its equipSelects.
            List<View.VUserEquip> equips = new List<View.VUserEquip>();
            for (int i = 0; i < grids.Length; i++)
            {
                var grid = grids[i];
                View.VUserEquip userEquip = null;
                if (grid._equipItem != null)
                {
                    userEquip = grid._equipItem.UserEquip;
                }
                equips.Add(userEquip);
            }
            
            // Resets to the first tab, so the next open starts on weapons.
            types[0].isOn = true;
            // The panel is hidden before the list is handed over; SetEquip shows the main view
            // again.
            gameObject.SetActive(false);
            
            summonUI.SetEquip(equips);
        }

        //关闭按钮点击回调
        public void Close()
        {
            // Nothing is sent back, so SummonUI keeps its earlier equipList. OpenMain hides this
            // panel.
            types[0].isOn = true;
            summonUI.OpenMain();
        }
    }
}
