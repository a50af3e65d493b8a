/*
 * Two singleton components drive the combat screen. CheatController tints every map item by its
 * terrain attribute while Tab is held. CollageController keeps a hand of collage pieces as
 * children of collagePanel, spawning them from the combat pool and consuming them from the front.
 * It also flashes a leading run of pieces and moves pieces back from the discard board. maxNum
 * caps the hand: InitLock lowers it and UnLock raises it. tempArea is the number of open discard
 * slots, changed by LockStore and UnlockStore, and disCardNum is compared against it.
 */
using System;
using System.Collections.Generic;
using MapEditor;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Combat
{
    public class CheatController : Singleton<CheatController>
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // GetKeyDown fires only on the frame Tab goes down and GetKeyUp only on release, so
            // the tint lasts while the key is held.
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                ShowItemAttr(true);
            }

            if (Input.GetKeyUp(KeyCode.Tab))
            {
                ShowItemAttr(false);
            }
        }

        void ShowItemAttr(bool isShow)
        {
            var items = Singleton<MapController>.Instance.GetAllItems();
            foreach (var item in items)
            {
                var attr = item.attribute;
                if (isShow)
                {
                    // Attributes without a case keep their current color while showing, but hiding
                    // resets every item to white.
                    switch (attr)
                    {
                        case TerrainAttr.NoEntry:
                            item.GetComponent<UnityEngine.UI.Image>().color = Color.grey;
                            break;
                        case TerrainAttr.BlackHole:
                            item.GetComponent<UnityEngine.UI.Image>().color = Color.red;
                            break;
                        case TerrainAttr.NoTurn:
                            item.GetComponent<UnityEngine.UI.Image>().color = Color.green;
                            break;
                        case TerrainAttr.NoPass:
                            item.GetComponent<UnityEngine.UI.Image>().color = Color.blue;
                            break;
                    }
                }
                else
                {
                    item.GetComponent<UnityEngine.UI.Image>().color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Collage控制类
    /// </summary>
    public class CollageController : Singleton<CollageController>, ICollageHandler
    {
        public const int MAX_SLOT = 8;
        
        /// <summary>
        /// Capacity of collagePanel, checked by AddCollage, Handle and MoveOutDiscard; for example
        /// InitLock(3) takes it from 8 to 5.
        /// </summary>
        private int maxNum = MAX_SLOT;

        private int BasicSlot = 2;
        public int disCardNum = 0;
        public int tempArea = 2;
        public int StoreNum = 1;
        public bool cantStore = false;

        public Transform collagePT;
        public Transform lockPT;

        public Transform lockPanel;
        public Transform collagePanel;

        public DiscardBoard discardBoard;

        public int Count
        {
            get { return collagePanel.childCount; }
        }

        /// <summary>
        /// True when storing is blocked outright or the discard count has reached the open slots;
        /// for example tempArea 2 and disCardNum 2 gives true.
        /// </summary>
        public bool CantStore => cantStore || !(disCardNum < tempArea);

        /// <summary>
        /// Number of blank pieces Refresh adds: the base slots plus the combat controller's
        /// extraCollage.
        /// </summary>
        private int CollageNum => BasicSlot + Singleton<CombatController>.Instance.extraCollage;

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }


        public void AddBasicCollage(int num)
        {
            BasicSlot += num;
        }

        /// <summary>
        /// 解锁Collage栏位
        /// </summary>
        public void UnLock()
        {
            // Capacity rises only when a lock marker is present; otherwise nothing changes.
            if (lockPanel.childCount > 0 && lockPanel.GetChild(0) != null)
            {
                Destroy(lockPanel.GetChild(0).gameObject);
                maxNum++;
            }
        }

        public void InitLock(int num)
        {
            for (int i = 0; i < num; i++)
            {
                Instantiate(lockPT, lockPanel);
            }

            maxNum -= num;
        }

        public void LockStore(int num)
        {
            for (int i = 0; i < num; i++)
            {
                // Stops at zero open slots, so extra requests are dropped; with tempArea 2,
                // LockStore(3) adds two markers and leaves tempArea at 0.
                if (tempArea <= 0)
                {
                    break;
                }

                Instantiate(lockPT, discardBoard.transform);
                tempArea--;
            }
        }

        public void UnlockStore()
        {
            // Two is the starting number of open slots, so unlocking never goes above it.
            if (tempArea >= 2)
            {
                return;
            }

            discardBoard.Unlock();
            tempArea++;
        }

        /// <summary>
        /// 获取指定数量的Collage
        /// </summary>
        /// <param name="size">获取数量</param>
        /// <returns>当前Collage列表</returns>
        public List<Collage> GetCollages(int size = MAX_SLOT)
        {
            // The requested size is clamped to the pieces in the hand, so GetCollages(8) with 5
            // pieces returns 5.
            size = size > Count ? Count : size;
            var collages = new List<Collage>();
            var collageItems = transform.GetComponentsInChildren<CollageItem>();
            for (int i = 0; i < size; i++)
            {
                collages.Add(collageItems[i].collage);
            }

            return collages;
        }

        /// <summary>
        /// 获取一张卡牌
        /// </summary>
        /// <param name="collage">指定种类：无指定缺省为None</param>
        public Transform AddCollage(Collage collage = Collage.None)
        {
            // A full hand yields null and no piece is spawned, so callers that ignore the result
            // silently drop the extra piece.
            if (Count >= maxNum)
            {
                return null;
            }

            // The spawned piece is parented to collagePanel after the existing ones, while Consume
            // takes index 0, so pieces leave in the order they arrived.
            Transform t = CombatController.Pool.Spawn(this.collagePT, collagePanel);
            t.GetComponent<CollageItem>().SetCollage(collage);
            return t;
        }

        private void Despawn(int index)
        {
            Despawn(transform.GetChild(index));
        }

        private void Despawn(Transform t)
        {
            CombatController.Pool.Despawn(t, CombatController.Pool.group);
        }

        public void Refresh()
        {
            // Blank pieces are added first, then one per hero. Both go through the maxNum cap, so
            // when space runs out it is the heroes' pieces that are lost.
            for (int i = 0; i < CollageNum; i++)
            {
                AddCollage(Collage.None);
                
            }

            foreach (var hero in CombatController.Instance.Heroes)
            {
                AddCollage(hero.collage);
            }
        }

        public void Refresh(int num)
        {
            // The front num pieces are removed first, then num blanks are appended at the back.
            Consume(num);
            for (int i = 0; i < num; i++)
            {
                AddCollage(Collage.None);
            }
        }


        /// <summary>
        /// 闪烁指定数量的拼图
        /// </summary>
        /// <param name="count"></param>
        public Texture[] Flash(int count)
        {
            // The array has count entries. If the hand holds fewer pieces, the trailing entries
            // stay null; pieces past count are left unflashed.
            Texture[] textures = new Texture[count];

            CollageItem[] collageItems = collagePanel.GetComponentsInChildren<CollageItem>();

            for (int i = 0; i < collageItems.Length; i++)
            {
                RawImage ri = collageItems[i].icon;
                if (i < count)
                {
                    collageItems[i].Flash(true);
                    textures[i] = ri.texture;
                    
                    // Kept so CancelFlash can switch the glow off later.
                    _flashCollages.Add(collageItems[i]);
                }
            }

            return textures;
        }

        public void CancelFlash()
        {
            foreach (var item in _flashCollages)
            {
                item.Flash(false);
            }
            _flashCollages.Clear();
        }
        
        /// <summary>
        /// Filled by Flash and emptied by CancelFlash.
        /// </summary>
        private List<CollageItem> _flashCollages = new List<CollageItem>();

        /// <summary>
        /// 消耗指定数量Collage，如果不足返回补None
        /// </summary>
        /// <param name="count"></param>
        public List<Collage> Consume(int count)
        {
            var ret = new List<Collage>();
            for (int i = 0; i < count; i++)
            {
                // Each entry comes from the single-piece Consume, which returns None once the hand
                // is empty.
                ret.Add(Consume());
            }

            return ret;
        }

        /// <summary>
        /// 消耗一个Collage
        /// </summary>
        public Collage Consume()
        {
            if (Count <= 0)
            {
                return Collage.None;
            }

            // The front piece is taken, and its collage is read from the component after it is
            // handed back to the pool.
            var child = collagePanel.GetChild(0);
            Despawn(child);
            return child.GetComponent<CollageItem>().collage;
        }

        /// <summary>
        /// 移出弃牌区域:成功移出返回true
        /// </summary>
        /// <returns></returns>
        public bool MoveOutDiscard()
        {
            // A piece returns only if the hand has room; otherwise the board is not searched and
            // false is returned.
            if (Count < maxNum)
            {
                for (int i = 0; i < discardBoard.transform.childCount; i++)
                {
                    var t = discardBoard.transform.GetChild(i);
                    // Only children whose name starts with "Collage" count as pieces, which skips
                    // the lock markers LockStore puts on the board. As in Handle, the piece lowers
                    // disCardNum.
                    if (t.name.StartsWith("Collage"))
                    {
                        t.SetParent(collagePanel);
                        disCardNum--;
                        return true;
                    }
                }
            }

            return false;
        }

        public void Handle(Transform t)
        {
            if (Count >= maxNum)
            {
                return;
            }

            // The insertion index counts the leading children whose x lies left of the dropped
            // piece. For example, children at x 0, 10 and 20 with the piece at 15 give index 2.
            var p = t.position;
            int index = 0;
            for (int i = 0; i < collagePanel.childCount; i++)
            {
                var item = collagePanel.GetChild(i);
                if (p.x <= item.position.x)
                {
                    break;
                }

                index = i + 1;
            }

            t.SetParent(collagePanel);
            t.SetSiblingIndex(index);
            // Each accepted drop lowers disCardNum by one, the same way MoveOutDiscard does.
            disCardNum--;
        }
    }
}
