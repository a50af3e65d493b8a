/*
 * Shows the reward panel after a won battle. SetReward fills the shared content list with item
 * cards, one chest card per tier above zero, and a gold or experience entry, then shows the panel
 * only if something was added. Awake fetches ResultUI from the UIManager and binds the back button
 * to its Back method.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View;
namespace Combat
{
    /// <summary>
    /// 战斗场奖励
    /// </summary>
    public class ResultReward : MonoBehaviour
    {
        /// <summary>
        /// Shared parent for item and chest clones; the gold/experience holder is moved to its end.
        /// </summary>
        public Transform content;
        public AwardItem item;//普通物品
        public AwardBox box; //普通宝箱
        //金币或者经验 用来展示
        public Transform common;//普通场
        /// <summary>
        /// common and trial are existing children that are shown and relabeled rather than cloned;
        /// the combat mode picks which one is used.
        /// </summary>
        public Transform trial;//培养场
        public Button back; //返回按钮

        ResultUI resultUI;
        void Awake()
        {
            resultUI = Singleton<UIManager>.Instance.Get<ResultUI>();
            back.onClick.AddListener(resultUI.Back);
        }
        void Start()
        {

        }

        /// <summary>
        /// Returns whether anything was shown; ResultUI.ConfirmClick leaves the battle when this is
        /// false. A null or empty items list, a null box, an all-zero box and zero gold each add
        /// nothing.
        /// </summary>
        public bool SetReward(Reward reward)
        {
            bool hasReward = false;//表示是否存在任何东西
            if (reward.items != null && reward.items.Count > 0)
            {
                SetItem(reward.items);
                hasReward = true;
            }
            if (reward.box != null)
            {
                // A box reward counts only if at least one tier is above zero.
                if (reward.box.normalBox > 0 || reward.box.middleBox > 0 || reward.box.seniorBox > 0 || reward.box.vipBox > 0)
                {
                    SetBox(reward.box);
                    hasReward = true;
                }
            }
            if (reward.gold > 0)
            {
                SetGold(reward.gold);
                hasReward = true;
            }
            // The panel is activated only when there is something to show.
            gameObject.SetActive(hasReward);
            return hasReward;
        }
        /// <summary>
        /// 设置物品
        /// </summary>
        /// <param name="items"></param>
        public void SetItem(List<RItem> items)
        {
            // One card per entry; entries with the same id still get separate cards.
            for (int i = 0; i < items.Count; i++)
            {
                RItem ri = items[i];
                Instantiate(item, content).SetData(ri.id, ri.num);
            }
        }
        /// <summary>
        /// 设置宝箱
        /// </summary>
        /// <param name="boxInfo"></param>
        public void SetBox(BoxInfo boxInfo)
        {
            if (boxInfo.normalBox > 0)
            {
                // The first argument is the chest tier: 1 normal, 2 middle, 3 senior, 4 VIP.
                Instantiate(box, content).SetData(1, boxInfo.normalBox);
            }
            if (boxInfo.middleBox > 0)
            {
                Instantiate(box, content).SetData(2, boxInfo.middleBox);
            }
            if (boxInfo.seniorBox > 0)
            {
                Instantiate(box, content).SetData(3, boxInfo.seniorBox);
            }
            if (boxInfo.vipBox > 0)
            {
                Instantiate(box, content).SetData(4, boxInfo.vipBox);
            }
        }
        /// <summary>
        /// 设置金币或者经验
        /// </summary>
        /// <param name="num"></param>
        public void SetGold(int num)
        {
            // Trial mode uses the trial holder and every other mode uses common. SetAsLastSibling
            // moves it after the items and chests, which SetReward adds before calling SetGold.
            switch (Singleton<CombatController>.Instance.CombatMode)
            {
                case CombatMode.Trial:
                    trial.gameObject.SetActive(true);
                    // Passing true lets GetComponentInChildren find the Text even if it is
                    // inactive.
                    trial.GetComponentInChildren<Text>(true).text = num.ToString();
                    trial.SetAsLastSibling();
                    break;
                default:
                    common.gameObject.SetActive(true);
                    common.GetComponentInChildren<Text>(true).text = num.ToString();
                    common.SetAsLastSibling();
                    break;
            }
        }
    }
}
