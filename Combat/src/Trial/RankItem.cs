/*
 * Fills one row of the trial leaderboard: rank number, player name, points and a medal picked by
 * rank bracket. It also shows the reward amounts looked up for that rank in the controller's award
 * table. The row keeps the player's hero list so that a left click can queue a RankItemClick for
 * the lineup view. Pointer down and pointer up recolor the openHero label as press feedback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class RankItem : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler
    {
        public RawImage medal;
        public Text rank;
        public Text Name;
        public Text score;
        public Text openHero;
        public Text ticket;
        public Text hero;
        public Text low;
        public Text middle;
        public Text high;
        /// <summary>
        /// Both colors are filled from hex strings in Start and applied by the press handlers.
        /// </summary>
        Color downColor = new Color();
        Color upColor = new Color();
        List<int> heroes = new List<int>();
        public void Start()
        {
            ColorUtility.TryParseHtmlString("#FFB32BFF", out downColor);
            ColorUtility.TryParseHtmlString("#2BA7FFFF", out upColor);
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="trialRank"></param>
        public void SetData(int rank, TrialRank trialRank)
        {
            SetMedal(rank);
            this.rank.text = rank.ToString();
            Name.text = trialRank.name;
            score.text = trialRank.point.ToString();
            // Stores a reference to the ranking's own list, not a copy.
            heroes = trialRank.hero;

            SetAward(rank);
        }

        /// <summary>
        /// Overload for the player's own row, whose values come from separate fields instead of a
        /// TrialRank.
        /// </summary>
        public void SetData(int rank, string name, int score, List<int> list)
        {
            SetMedal(rank);
            this.rank.text = rank.ToString();
            Name.text = name;
            this.score.text = score.ToString();
            heroes = list;

            SetAward(rank);
        }
        /// <summary>
        /// 设置奖牌
        /// </summary>
        public void SetMedal(int rank)
        {
            // Brackets: rank 1 gets medal 1, ranks 2–15 get medal 2, ranks 16–50 get medal 3 and
            // ranks 51–100 get medal 4. Any other rank leaves the texture as it was, which on a
            // pooled row can be its previous medal.
            if (rank == 1)
            {
                medal.texture = Resources.Load<Texture>("Image/Medals/" + 1);
            }
            else if (rank >= 2 && rank <= 15)
            {
                medal.texture = Resources.Load<Texture>("Image/Medals/" + 2);
            }
            else if (rank >= 16 && rank <= 50)
            {
                medal.texture = Resources.Load<Texture>("Image/Medals/" + 3);
            }
            else if (rank >= 51 && rank <= 100)
            {
                medal.texture = Resources.Load<Texture>("Image/Medals/" + 4);
            }
        }
        /// <summary>
        /// 设置奖励
        /// </summary>
        public void SetAward(int rank)
        {
            Dictionary<int, TrialAwardData> dic = Singleton<TrialController>.Instance.awards;
            TrialAwardData data = null;
            // The award table is keyed by exact rank. A rank with no entry, such as 101, shows 0
            // in all five fields.
            if (dic.TryGetValue(rank, out data))
            {
                ticket.text = data.ticket.ToString();
                hero.text = data.hero.ToString();
                low.text = data.lower.ToString();
                middle.text = data.middle.ToString();
                high.text = data.high.ToString();
            }
            else
            {
                ticket.text = high.text = middle.text = low.text = hero.text = 0.ToString();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // A null or empty lineup shows a note and queues nothing.
                if (heroes == null || heroes.Count <= 0)
                {
                    Singleton<TipsManager>.Instance.ShowNote("此玩家阵容为空！");
                    return;
                }
                Singleton<EventManager>.Instance.QueueEvent(new RankItemClick(heroes));
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            openHero.color = downColor;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            openHero.color = upColor;
        }
    }
}
