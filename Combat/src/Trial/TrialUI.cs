/*
 * Top-level trial screen switcher. Each OpenX method hides the panels through CloseAll and then
 * shows one. OpenReward is the exception and opens on top. Start shows the hall and calls
 * TrialController.Init. GetCard and UseCard drive the card loop: draw cards from the server, post
 * the chosen card's position, then let EnterTrial route by card type. Combat cards load the combat
 * scene; other cards open a panel and refresh the trial info.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Trial
{
    /// <summary>
    /// 冒险王国
    /// </summary>
    public class TrialUI : Singleton<TrialUI>
    {
        public HallUI hallUI;
        public SummonUI summonUI;
        public CardUI cardUI;
        public GambleUI gambleUI;
        public FeteUI feteUI;
        public StatueUI statueUI;
        public DivineUI divineUI;
        public MilitaryUI militaryUI;
        public RankUI rankUI;
        public RewardUI rewardUI;
        
        public GameObject moneyGo;

        Text money;
        
        private void Awake()
        {
            // The money label is the first Text found under moneyGo.
            money = moneyGo.GetComponentInChildren<Text>();
        }
        
        void Start()
        {
            // The hall opens before the data requests are sent, so it first shows the controller's
            // initial state.
            OpenHall();
            Singleton<TrialController>.Instance.Init();
        }

        /// <summary>
        /// 获得一组卡
        /// </summary>
        public void GetCard()
        {
            // A team is required. A null or empty heroes list stops the draw with a note.
            if (Singleton<TrialController>.Instance.heroes == null || 
                Singleton<TrialController>.Instance.heroes.Count <= 0)
            {
                Singleton<TipsManager>.Instance.ShowNote("无尽深渊内有大量魔物！请先集结你的探险队！");
                return;
            }
            // 如果中途退出试炼
            if (Singleton<TrialController>.Instance.myTrial != null &&
                Singleton<TrialController>.Instance.myTrial.status == View.TStatus.Undone)
            {
                Singleton<TipsManager>.Instance.ShowConfirm("你上次有未完成的试炼被中断，是否继续？", null, () =>
                {
                    EnterTrial(Singleton<TrialController>.Instance.vCard.select);
                });
                return;
            }
            // Drawn cards go straight to CardUI.
            HttpManager.Post<List<View.Card>>(GameConfig.TrialCardDraw, (cards) =>
            {
                OpenCard(cards);
            });
        }
        /// <summary>
        /// 使用卡牌
        /// </summary>
        /// <param name="cardItem">Card item.</param>
        public void UseCard(CardItem cardItem)
        {
            // The server gets the card's sibling index, so the order of CardUI's children must
            // match the order the server sent.
            View.UseCard useCard = new View.UseCard(cardItem.transform.GetSiblingIndex());
            // The card is read before the request, so the callback uses the card as it was at
            // click time.
            View.Card card = cardItem.Card;
            HttpManager.Post(GameConfig.TrialCardSelect, useCard, () =>
            {
                EnterTrial(card);
            });
        }
        /// <summary>
        /// 根据类型使用不同的试炼卡
        /// </summary>
        /// <param name="card">Card.</param>
        public void EnterTrial(View.Card card)
        {
            // Bonfire and Train just return to the hall. Unlisted cards do nothing.
            switch (card)
            {
                case View.Card.Bonfire:
                    OpenHall();
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                    break;
                case View.Card.Train:
                    OpenHall();
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                    break;
                case View.Card.Normal:
                case View.Card.Elite:
                case View.Card.Boss:
                    // These GameManager settings are written before the scene load begins.
                    GameManager.Instance.CombatBackPos = 2;
                    GameManager.Instance.CombatMode = CombatMode.Trial;
                    Singleton<UIProgress>.Instance.LoadScene("CombatTemplate");
                    break;
                case View.Card.Gamble:
                    // Gamble and Shaman need a setup call on the returned panel after it is shown.
                    OpenGamble().SetGamble();
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                    break;
                case View.Card.Fete:
                    OpenFete();
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                    break;
                case View.Card.Shaman:
                    OpenStatue().SetStatue();
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                    break;
                case View.Card.Divine:
                    OpenDivine();
                        
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                    break;
                case View.Card.Military:
                    OpenMilitary();
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 打开金币
        /// </summary>
        /// <param name="isOpen"></param>
        public void OpenMoney(bool isOpen)
        {
            // The label is set from gold at call time. Later changes to gold show only after
            // another call.
            money.text = Singleton<TrialController>.Instance.gold.ToString();
            moneyGo.SetActive(isOpen);
        }

        public void OpenHall()
        {
            CloseAll();
            hallUI.gameObject.SetActive(true);
        }
        public void OpenSummon()
        {
            CloseAll();
            summonUI.gameObject.SetActive(true);
        }
        public void OpenCard(List<View.Card> cards)
        {
            CloseAll();
            cardUI.gameObject.SetActive(true);
            cardUI.SetCard(cards);
        }
        public GambleUI OpenGamble()
        {
            CloseAll();
            gambleUI.gameObject.SetActive(true);
            return gambleUI;
        }
        public void OpenFete()
        {
            CloseAll();
            feteUI.gameObject.SetActive(true);
        }
        public StatueUI OpenStatue()
        {
            CloseAll();
            statueUI.gameObject.SetActive(true);
            return statueUI;
        }
        public void OpenDivine()
        {
            CloseAll();
            divineUI.gameObject.SetActive(true);
        }
        public void OpenMilitary()
        {
            CloseAll();
            militaryUI.gameObject.SetActive(true);
        }
        public void OpenRank()
        {
            CloseAll();
            rankUI.gameObject.SetActive(true);
        }
        /// <summary>
        /// Opens without CloseAll, on top of whatever panel is showing.
        /// </summary>
        public RewardUI OpenReward()
        {
            rewardUI.gameObject.SetActive(true);
            return rewardUI;
        }

        /// <summary>
        /// rewardUI is not in this list, so switching panels does not close it.
        /// </summary>
        public void CloseAll()
        {
            hallUI.gameObject.SetActive(false);
            summonUI.gameObject.SetActive(false);
            cardUI.gameObject.SetActive(false);
            gambleUI.gameObject.SetActive(false);
            feteUI.gameObject.SetActive(false);
            statueUI.gameObject.SetActive(false);
            divineUI.gameObject.SetActive(false);
            militaryUI.gameObject.SetActive(false);
            rankUI.gameObject.SetActive(false);
        }
    }
}
