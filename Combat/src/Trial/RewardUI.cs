/*
 * Shows the end-of-trial results popup. SetShow writes four score lines, then adds one entry per
 * reward to the content list: gold first, then items, then each kind of hero box with a nonzero
 * count. Entries are created with Instantiate and destroyed again in OnDisable, so each showing
 * starts from an empty list. Close fetches the trial info again and hides the popup, which
 * triggers that cleanup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Trial
{
    public class RewardUI : MonoBehaviour
    {
        public Text goldScore;
        public Text bossScore;
        public Text statueScore;
        public Text totalScore;

        public Transform content;

        public AwardItem awardItem;
        public AwardBox awardBox;
        public Transform awardGold;

        public Button sure;


        /// <summary>
        /// Fallback prefixes; Awake replaces all four with localized text.
        /// </summary>
        string goldPre = "深渊币得分：";
        string bossPre = "Boss战额外得分：";
        string statuePre = "满级神像额外得分：";
        string totalPre = "总积分：";
        private void Awake()
        {
            goldPre = Localizer.GetText("TRIAL_CLEAR_GOLD");
            bossPre = Localizer.GetText("TRIAL_CLEAR_BOSS");
            statuePre = Localizer.GetText("TRIAL_CLEAR_STATUE");
            totalPre = Localizer.GetText("TRIAL_CLEAR_TOTAL");
        }
        private void Start()
        {
            sure.onClick.AddListener(Close);
        }
        /// <summary>
        /// 设置显示
        /// </summary>
        public void SetShow(View.Response.Finish finish)
        {
            View.Reward reward = finish.reward;
            // Each line is its prefix followed by the raw number; the boss line shows finish.step.
            goldScore.text = goldPre + finish.gold;
            bossScore.text = bossPre + finish.step;
            statueScore.text = statuePre + finish.statue;
            totalScore.text = totalPre + finish.total;

            SetGold(reward.gold);
            SetItems(reward.items);
            SetBoxes(reward.box);
        }

        /// <summary>
        /// 设置深渊币
        /// </summary>
        /// <param name="gold"></param>
        private void SetGold(int gold)
        {
            // Zero or negative gold adds no entry.
            if (gold <= 0)
            {
                return;
            }
            Instantiate(awardGold, content).GetComponentInChildren<Text>().text = gold.ToString();
        }
        /// <summary>
        /// 设置道具
        /// </summary>
        /// <param name="items"></param>
        private void SetItems(List<View.RItem> items)
        {
            if (items == null || items.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                Instantiate(awardItem, content).SetData(items[i].id, items[i].num);
            }
        }
        /// <summary>
        /// 设置英雄宝箱
        /// </summary>
        /// <param name="boxInfo"></param>
        private void SetBoxes(View.BoxInfo boxInfo)
        {
            if (boxInfo == null)
            {
                return;
            }
            // The first argument to AwardBox.SetData is the box kind, 1 to 4 in the order normal,
            // middle, senior, vip, and the second is its count. Kinds with no boxes are skipped.
            if (boxInfo.normalBox > 0)
            {
                Instantiate(awardBox, content).SetData(1, boxInfo.normalBox);
            }
            if (boxInfo.middleBox > 0)
            {
                Instantiate(awardBox, content).SetData(2, boxInfo.middleBox);
            }
            if (boxInfo.seniorBox > 0)
            {
                Instantiate(awardBox, content).SetData(3, boxInfo.seniorBox);
            }
            if (boxInfo.vipBox > 0)
            {
                Instantiate(awardBox, content).SetData(4, boxInfo.vipBox);
            }
        }
        /// <summary>
        /// 关闭弹出窗时清除物体
        /// </summary>
        private void OnDisable()
        {
            int count = content.childCount;
            if (count > 0)
            {
                // DestroyImmediate removes each child at once; walking from the last index keeps
                // the remaining indices valid as children disappear.
                for (int i = count - 1; i >= 0; i--)
                {
                    DestroyImmediate(content.GetChild(i).gameObject);
                }
            }
        }

        public void Close()
        {
            Singleton<TrialController>.Instance.GetTrialInfo();
            // Hiding the popup runs OnDisable, which clears the reward entries.
            this.gameObject.SetActive(false);
        }
    }
}
