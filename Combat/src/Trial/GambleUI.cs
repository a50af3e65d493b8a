/*
 * Runs the dice-gamble screen. Trial info sets how many of the three tries are left and decides
 * what the bet button does. `Bet` reads the odd/even and wager toggles, posts the bet, and shows
 * the rolled face from the server's reply. Once no tries remain, both the bet button and `Cancel`
 * call `Pass` on the trial controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class GambleUI : MonoBehaviour
    {
        public RawImage dice;
        /// <summary>
        /// Indexed by die result minus one, so a roll of 1 uses `dices[0]`.
        /// </summary>
        public List<Texture> dices = new List<Texture>();
        public Text times;
        public Toggle singleT;
        public Toggle doubleT;
        public ToggleGroup wagerGroup;
        public Toggle wager10;
        public Toggle wager20;
        public Toggle wager50;
        public Button bet;
        private Text betT;
        public Button cancel;
        /// <summary>
        /// The number of tries left, recomputed on each refresh and read by `Cancel`.
        /// </summary>
        private int time;

        void Awake()
        {
            betT = bet.GetComponentInChildren<Text>();
            Singleton<EventManager>.Instance.AddListener<TrialInfoEvent>(SetData);
        }

        void Start()
        {
            cancel.onClick.AddListener(Cancel);
        }

        /// <summary>
        /// Resets the die picture to `dices[5]`, the texture a result of 6 would show, and clears
        /// every choice toggle.
        /// </summary>
        public void SetGamble()
        {
            dice.texture = dices[5];
            singleT.isOn = doubleT.isOn = wager10.isOn = wager20.isOn = wager50.isOn = false;
        }

        public void SetData(TrialInfoEvent trialInfo)
        {
            if (!gameObject.activeSelf)
                return;
            VCardContent card = Singleton<TrialController>.Instance.vCard;
            // The card counts tries already used against a fixed limit of 3. For example, times 1
            // gives 2 left and shows "2 / 3". A count above 3 goes negative and is handled the
            // same as zero.
            time = 3 - card.times;
            times.text = string.Format("剩余次数：{0} / {1}", time, 3);
            // The button is rewired on every refresh. Without clearing it first, listeners would
            // pile up and a single click would fire several bets or passes.
            bet.onClick.RemoveAllListeners();
            if (time > 0)
            {
                betT.text = "下注";
                bet.onClick.AddListener(Bet);
            }
            else
            {
                betT.text = "确认";
                bet.onClick.AddListener(Singleton<TrialController>.Instance.Pass);
            }
            Singleton<TrialUI>.Instance.OpenMoney(true);
        }

        public void Bet()
        {
            if (!singleT.isOn && !doubleT.isOn)
            {
                Singleton<TipsManager>.Instance.ShowNote("未选择盘口！");
                return;
            }
            if (!wager10.isOn && !wager20.isOn && !wager50.isOn)
            {
                Singleton<TipsManager>.Instance.ShowNote("请投注！");
                return;
            }
            int wage = 1;
            // The wager sent is the active toggle's position among its siblings plus one, not the
            // number on its label. A toggle at sibling index 2 sends 3. If more than one were
            // active, the last one enumerated would win.
            foreach (Toggle t in wagerGroup.ActiveToggles())
            {
                wage = t.transform.GetSiblingIndex() + 1;
            }
            VGameble content = new VGameble(singleT.isOn, wage);
            HttpManager.PostWithResp<int>(GameConfig.TrialGamble, content, (Response<int> resp) =>
            {
                switch (resp.code)
                {
                    case Code.success:
                        Singleton<TrialController>.Instance.GetTrialInfo();
                        // The server's result must lie between 1 and the number of textures in
                        // `dices`. The info refresh is requested before the die picture changes.
                        dice.texture = dices[resp.content - 1];
                        break;
                    case Code.lack_of_gold:
                        Singleton<TipsManager>.Instance.ShowNote("深渊币不足！");
                        break;
                }
            });
        }

        /// <summary>
        /// With tries left, the player must confirm before passing. With none left, it passes
        /// straight away.
        /// </summary>
        public void Cancel()
        {
            if (time <= 0)
                Singleton<TrialController>.Instance.Pass();
            else
            {
                string message = string.Format("你还有 <color=red>{0}</color> 次机会未使用！是否确认放弃并返回大厅？", time);
                Singleton<TipsManager>.Instance.ShowConfirm(message, null, Singleton<TrialController>.Instance.Pass);
            }
        }
    }
}
