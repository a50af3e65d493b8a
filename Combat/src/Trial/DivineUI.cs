/*
 * Awake wires both buttons and subscribes SetData to TrialInfoEvent; Sure posts the blessing
 * request and acts on the reply code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Trial
{
    /// <summary>
    /// The divine card screen: pay the card's abyss coins for a blessing that lifts the monster passives in
    /// force, or pass the card.
    /// </summary>
    public class DivineUI : MonoBehaviour
    {
        public Text tip;
        public Button sure;
        public Button cancel;

        void Awake()
        {
            sure.onClick.AddListener(Sure);
            cancel.onClick.AddListener(Singleton<TrialController>.Instance.Pass);
            Singleton<EventManager>.Instance.AddListener<TrialInfoEvent>(SetData, true);
        }

        public void SetData(TrialInfoEvent trialInfo)
        {
            // Trial info events also arrive while this panel is hidden; only an active panel
            // updates its tip and opens the money display.
            if (!gameObject.activeSelf)
                return;
            tip.text = string.Format("花费<color=green>{0}</color>深渊币接受神的祝福，解除魔物的被动技能？", Singleton<TrialController>.Instance.vCard.gold);
            Singleton<TrialUI>.Instance.OpenMoney(true);
        }

        public void Sure()
        {
            HttpManager.PostWithResp(GameConfig.TrialDivine, null, (Response resp) =>
            {
                // On success the hall reopens and the trial info is requested again. On
                // lack_of_gold a note is shown and the panel stays open. Any other code is
                // ignored.
                switch (resp.code)
                {
                    case Code.success:
                        Singleton<TrialUI>.Instance.OpenHall();
                        Singleton<TrialController>.Instance.GetTrialInfo();
                        break;
                    case Code.lack_of_gold:
                        Singleton<TipsManager>.Instance.ShowNote("深渊币不足！");
                        break;
                }
            });
        }
    }
}
