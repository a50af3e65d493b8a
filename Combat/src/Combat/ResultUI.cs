/*
 * Shows the win or lose banner after a battle, then either the reward panel or a scene change.
 * SetData stores the result and starts the banner animation. The next button is wired only when
 * the scale tween ends, so ConfirmClick cannot run before then. ConfirmClick stops if ResultReward
 * shows anything; otherwise Back loads the scene for the combat mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using View;

namespace Combat
{
    /// <summary>
    /// 战斗结算
    /// </summary>
    public class ResultUI : BaseUI
    {
        /// <summary>
        /// Index 0 is shown for a win and index 1 for a loss.
        /// </summary>
        public Texture[] resultTex;
        public GameObject startGo; //开始面板
        public RawImage resultRaw; //战斗结果
        public Button next; //下一步
        public ResultReward resultReward;

        public ResultEvent Result { get; private set; } //结果事件
        public void Start()
        {

        }

        public void SetData(ResultEvent result)
        {
            gameObject.SetActive(true);
            this.Result = result;
            ShowResult();
        }

        public void ShowResult()
        {
            startGo.SetActive(true);
            resultRaw.texture = Result.isWin ? resultTex[0] : resultTex[1];
            // Scale and fade run together over 0.5 seconds; only the scale tween's completion adds
            // the next button's listener.
            resultRaw.transform.DOScale(1, 0.5f).OnComplete(() =>
            {
                next.onClick.AddListener(ConfirmClick);
            });
            resultRaw.DOFade(1, 0.5f).SetEase(Ease.Linear);
        }
        /// <summary>
        /// 确认键点击
        /// </summary>
        public void ConfirmClick()
        {
            startGo.SetActive(false);
            //胜利场景有奖励
            if (Result.isWin && Result.reward != null)
            {
                //切换奖励
                //有奖励
                if (resultReward.SetReward(Result.reward))
                {
                    return;
                }
            }
            //无奖励
            Back();
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        public void Back()
        {
            // Trial mode returns to the trial main scene. Otherwise CombatBackPos 0 loads Map, 1
            // loads Village, and any other value loads nothing.
            switch (Singleton<CombatController>.Instance.CombatMode)
            {
                case CombatMode.Trial:
                    Singleton<UIProgress>.Instance.LoadScene("Scenes/Trial/Main");
                    break;
                default:
                    if (GameManager.Instance.CombatBackPos == 0)
                    {
                        Singleton<UIProgress>.Instance.LoadScene("Map");
                    }
                    else if (GameManager.Instance.CombatBackPos == 1)
                    {
                        Singleton<UIProgress>.Instance.LoadScene("Village");
                    }
                    break;
            }
        }
        /// <summary>
        /// 设置统计面板
        /// </summary>
        public void SetStatistic()
        {

        }
    }
}
