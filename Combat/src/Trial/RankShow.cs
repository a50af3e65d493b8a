/*
 * Shows one leaderboard row, either filled from a rank entry or explicit values, or set to runs of
 * asterisks when there is no data.
 */
using UnityEngine;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class RankShow : MonoBehaviour
    {
        public Text rank;
        public Text Name;
        public Text score;
        /// <summary>
        /// Placeholder text used by `SetNull` for an empty or missing entry.
        /// </summary>
        private const string startRank = "**";
        private const string startName = "**************";
        private const string startScore = "***";

        public void Start()
        {

        }

        public void SetData(int rank, TrialRank trialRank)
        {
            this.rank.text = rank.ToString();
            Name.text = trialRank.name;
            score.text = trialRank.point.ToString();
        }

        /// <summary>
        /// Used for the player's own row, where the name and points come from separate fields
        /// rather than a `TrialRank`.
        /// </summary>
        public void SetData(int rank, string name, int score)
        {
            this.rank.text = rank.ToString();
            this.Name.text = name;
            this.score.text = score.ToString();
        }

        public void SetNull()
        {
            this.rank.text = startRank;
            this.Name.text = startName;
            this.score.text = startScore;
        }
    }
}
