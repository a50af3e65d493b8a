using System.Collections.Generic;
using View;

namespace Combat
{
    /// <summary>
    /// The outcome of a battle handed to ResultUI: win or loss and the reward (null on a loss).
    /// </summary>
    public class ResultEvent
    {
        public bool isWin;
        public Reward reward;

        public ResultEvent(List<Hero> heroes, bool isWin, Reward reward)
        {
            this.isWin = isWin;
            this.reward = reward;
        }
    }
}
