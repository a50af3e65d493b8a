/*
 * Runs the statue-upgrade screen. Each TrialInfoEvent redraws the six statue levels from the
 * controller and counts the remaining upgrades as three minus the uses already spent. It also
 * rewires the main button either to upgrade or to pass. A click on a statue arrives as a
 * StatueItemClick and makes that statue the single selected one. Upgrading posts the selected
 * statue's sibling index and, on success, fetches the trial info again, so the screen redraws
 * through the same event. Cancelling passes, after a confirmation if uses remain.
 */
using UnityEngine;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class StatueUI : MonoBehaviour
    {
        public StatueItem[] statues;
        public Text times;
        public Text money;
        public Button up;
        private Text upT;
        public Button cancel;

        /// <summary>
        /// At most one statue is selected; StatueItemClick and SetStatue clear the previous
        /// highlight before changing the selection.
        /// </summary>
        StatueItem CurrentStatue;

        /// <summary>
        /// The number of remaining upgrades, set in SetData and read by Cancel.
        /// </summary>
        int time;

        private void Awake()
        {
            upT = up.GetComponentInChildren<Text>();
            Singleton<EventManager>.Instance.AddListener<TrialInfoEvent>(SetData, true);
            Singleton<EventManager>.Instance.AddListener<StatueItemClick>(StatueItemClick, true);
        }

        private void Start()
        {
            // This listener is replaced in SetData, which removes all listeners before adding the
            // one that fits the current count.
            up.onClick.AddListener(Up);
            cancel.onClick.AddListener(Cancel);
        }
        /// <summary>
        /// 结束时取消神像选中
        /// </summary>
        public void SetStatue()
        {
            if (CurrentStatue != null)
            {
                CurrentStatue.IsChoose = false;
                CurrentStatue = null;
            }
        }

        /// <summary>
        /// 设置显示
        /// </summary>
        /// <param name="trialInfo"></param>
        public void SetData(TrialInfoEvent trialInfo)
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            VStatue statue = Singleton<TrialController>.Instance.statue;
            // If there is no statue data, all six statues are drawn at level 0.
            if (statue == null)
            {
                statues[0].SetData(0);
                statues[1].SetData(0);
                statues[2].SetData(0);
                statues[3].SetData(0);
                statues[4].SetData(0);
                statues[5].SetData(0);
            }
            else
            {
                statues[0].SetData(statue.war);
                statues[1].SetData(statue.guard);
                statues[2].SetData(statue.cure);
                statues[3].SetData(statue.arcane);
                statues[4].SetData(statue.triumph);
                statues[5].SetData(statue.greed);
            }
            View.VCardContent vCard = Singleton<TrialController>.Instance.vCard;
            // For example, times 1 gives 2 remaining and shows "2 / 3". At 0 or below, the button
            // switches to confirming the pass.
            time = 3 - vCard.times;
            times.text = string.Format("剩余次数：{0} / {1}", time, 3);

            // Removing all listeners first stops repeated refreshes from stacking several handlers
            // on the button.
            up.onClick.RemoveAllListeners();
            if (time > 0)
            {
                upT.text = "升级";
                up.onClick.AddListener(Up);
            }
            else
            {
                upT.text = "确认";
                up.onClick.AddListener(Singleton<TrialController>.Instance.Pass);
            }
            money.text = string.Format("花费<color=green>{0}</color>深渊币升级你的神像？", vCard.gold);
            Singleton<TrialUI>.Instance.OpenMoney(true);
        }

        /// <summary>
        /// 选择神像
        /// </summary>
        /// <param name="statueItemClick"></param>
        public void StatueItemClick(StatueItemClick statueItemClick)
        {
            StatueItem _statue = statueItemClick.Statue;
            if (CurrentStatue != null)
            {
                CurrentStatue.IsChoose = false;
                CurrentStatue = null;
            }
            _statue.IsChoose = true;
            CurrentStatue = _statue;
        }
        /// <summary>
        /// 升级
        /// </summary>
        public void Up()
        {
            if (CurrentStatue == null)
            {
                Singleton<TipsManager>.Instance.ShowNote("未选择神像！");
                return;
            }
            // The server receives the sibling index, the same position StatueItem uses to choose
            // its tip text.
            UseCard card = new UseCard(CurrentStatue.transform.GetSiblingIndex());
            HttpManager.PostWithResp(GameConfig.TrialShaman, card, (Response resp) =>
             {
                 switch (resp.code)
                 {
                     case Code.success:
                         Singleton<TrialController>.Instance.GetTrialInfo();
                         break;
                     case Code.lack_of_gold:
                         Singleton<TipsManager>.Instance.ShowNote("深渊币不足！");
                         break;
                     case Code.top_of_level:
                         Singleton<TipsManager>.Instance.ShowNote("该神像等级已满！无法升级！");
                         break;
                 }
             });
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            // With no upgrades left, passing needs no confirmation.
            if (time <= 0)
            {
                Singleton<TrialController>.Instance.Pass();
            }
            else
            {
                string text = string.Format("你还有 {0} 次机会未使用！是否确认放弃？", time);
                Singleton<TipsManager>.Instance.ShowConfirm(text, null, Singleton<TrialController>.Instance.Pass);
            }
        }
    }
}
