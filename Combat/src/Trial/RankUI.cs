/*
 * Shows the trial leaderboard each time the panel becomes active. Existing rows go back to the
 * pool, up to 100 rankings are requested, and one row plus one separator line are spawned per
 * entry. A separate row for the player's own standing appears only when the server reports a rank
 * above zero. Row clicks arrive as RankItemClick events and are passed on to the hero lineup view.
 * Closing returns to the hall and fetches the trial info again.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class RankUI : MonoBehaviour
    {
        public Transform content;
        public Transform rankItem;
        public Transform rankLine;
        public GameObject rankMe;
        public RankHeroShow heroShow;
        public Button close;

        private void Start()
        {
            Singleton<EventManager>.Instance.AddListener<RankItemClick>(ItemClick, true);

            close.onClick.AddListener(Close);
        }

        private void OnEnable()
        {
            PostRank();
        }
        /// <summary>
        /// 请求排名
        /// </summary>
        public void PostRank()
        {
            // Old rows are cleared before the request, so reopening starts from an empty list.
            Delete();
            RankLimit rankLimit = new RankLimit();
            rankLimit.limit = 100;
            HttpManager.Post<TrialRanks>(GameConfig.TrialRank, rankLimit, (TrialRanks rank) =>
             {
                 // On a missing or empty response the list stays empty and rankMe keeps its
                 // previous state.
                 if (rank == null || rank.list == null || rank.list.Count <= 0)
                 {
                     return;
                 }
                 List<TrialRank> list = rank.list;
                 for (int i = 0; i < list.Count; i++)
                 {
                     Transform item = TrialController.Pool.Spawn(rankItem, content);
                     TrialController.Pool.Spawn(rankLine, content);
                     // The list position gives the displayed rank, so entry 0 shows as rank 1.
                     item.GetComponent<RankItem>().SetData(i + 1, list[i]);
                 }
                 if (rank.rank > 0)
                 {
                     rankMe.SetActive(true);
                     rankMe.GetComponentInChildren<RankItem>().SetData(rank.rank, GameManager.Instance.User.nickName, rank.point, rank.hero);
                 }
                 else
                 {
                     rankMe.SetActive(false);
                 }
             });
        }
        /// <summary>
        /// 删除
        /// </summary>
        public void Delete()
        {
            int count = content.childCount;
            // Walks from the last child down, so the indices still point at the remaining children
            // if despawning detaches each one.
            for (int i = count - 1; i >= 0; i--)
            {
                Transform t = content.GetChild(i);
                TrialController.Pool.Despawn(t, TrialController.Pool.group);
            }
        }

        /// <summary>
        /// 显示排名玩家的阵容
        /// </summary>
        /// <param name="itemClick"></param>
        public void ItemClick(RankItemClick itemClick)
        {
            heroShow.SetData(itemClick.heroes);
        }

        public void Close()
        {
            Singleton<TrialUI>.Instance.OpenHall();
            Singleton<TrialController>.Instance.GetTrialInfo();
        }
    }
}
