/*
 * Runs the revive screen for fallen trial heroes. On each trial-info refresh it lists the dead
 * heroes, and a click on one selects it and shows the gold cost. `Sure` sends the selected hero's
 * id to the server, while `Cancel` asks for confirmation and then posts the same request with no
 * hero. On a successful post, both paths return to the hall and request fresh trial info.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class FeteUI : MonoBehaviour
    {
        public DieHero[] dieHeroes;
        public Text Null;
        public Text tip;
        public Button sure;
        public Button cancel;

        /// <summary>
        /// This is the single selected hero. Every path that selects or resets clears its
        /// `IsChoose` flag first, so at most one card is ever highlighted.
        /// </summary>
        private DieHero CurrentHero;
        /// <summary>
        /// True when at least one hero has hp at or below zero. It decides whether the "no one to
        /// revive" text is shown.
        /// </summary>
        private bool isNeed;

        void Awake()
        {
            Singleton<EventManager>.Instance.AddListener<DieHeroClick>(DieHeroClick);
            Singleton<EventManager>.Instance.AddListener<TrialInfoEvent>(SetData);
        }

        void Start()
        {
            sure.onClick.AddListener(Sure);
            cancel.onClick.AddListener(Cancel);
        }

        /// <summary>
        /// Every panel listens for `TrialInfoEvent`, so this one returns early unless its own
        /// GameObject is active. Otherwise it drops any earlier selection and rebuilds the slots.
        /// </summary>
        public void SetData(TrialInfoEvent trialInfo)
        {
            if (!gameObject.activeSelf)
                return;
            if (CurrentHero != null)
            {
                CurrentHero.IsChoose = false;
                CurrentHero = null;
            }
            isNeed = false;
            var heroes = Singleton<TrialController>.Instance.heroes;
            // Slot i shows `heroes[i]` only when that hero is dead. Living heroes, and slots
            // beyond the hero count, are hidden, so dead heroes keep their party position rather
            // than being packed together.
            for (int i = 0; i < dieHeroes.Length; i++)
            {
                DieHero dieHero = dieHeroes[i];
                if (i < heroes.Count)
                {
                    THero hero = heroes[i];
                    if (hero.hp <= 0)
                    {
                        dieHero.SetData(hero);
                        isNeed = true;
                    }
                    else
                        dieHero.Hide();
                }
                else
                    dieHero.Hide();
            }
            Null.enabled = !isNeed;
            tip.text = string.Empty;
            Singleton<TrialUI>.Instance.OpenMoney(true);
        }

        /// <summary>
        /// Selecting a new hero deselects the previous one first. The tip quotes the card's current
        /// gold cost, read from `vCard`.
        /// </summary>
        public void DieHeroClick(DieHeroClick dieHero)
        {
            DieHero clickHero = dieHero.Hero;
            if (CurrentHero != null)
            {
                CurrentHero.IsChoose = false;
                CurrentHero = null;
            }
            clickHero.IsChoose = true;
            CurrentHero = clickHero;

            tip.text = $"花费<color=green>{Singleton<TrialController>.Instance.vCard.gold}</color>深渊币复活{clickHero.VHero.name}？";
        }

        public void Sure()
        {
            if (CurrentHero == null)
            {
                Singleton<TipsManager>.Instance.ShowNote("请选择你需要复活的英雄！");
                return;
            }
            // Only the selected hero's id is sent. Response codes other than success and
            // lack_of_gold are ignored silently.
            HttpManager.PostWithResp(GameConfig.TrialFete, new VId(CurrentHero.VHero.id), (Response resp) =>
            {
                switch (resp.code)
                {
                    case Code.success:
                        Singleton<TrialUI>.Instance.OpenHall();
                        Singleton<TrialController>.Instance.GetTrialInfo();
                        break;
                    case Code.lack_of_gold:
                        Singleton<TipsManager>.Instance.ShowNote("深渊币不足！");
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Posts to the same `TrialFete` address but without a hero id, then goes back to the hall
        /// and refreshes the trial info.
        /// </summary>
        public void Abandon()
        {
            HttpManager.Post(GameConfig.TrialFete, () =>
            {
                Singleton<TrialUI>.Instance.OpenHall();
                Singleton<TrialController>.Instance.GetTrialInfo();
            });
        }

        /// <summary>
        /// `Abandon` is passed as the confirm callback, so nothing is posted until the player
        /// confirms.
        /// </summary>
        public void Cancel()
        {
            Singleton<TipsManager>.Instance.ShowConfirm("是否放弃复活英雄的机会？", null, Abandon);
        }
    }
}
