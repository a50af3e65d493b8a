/*
 * Hosts the plot screen and routes between its three panels. A PlotEvent either plays a plot, with
 * the next button advancing PlotDialog, or shows a random NPC line through PlotRandom. When the
 * dialogue runs out, DialogEnd picks the ending from the plot type and task: choices, a task
 * offer, a forced battle, or a completion report followed by a reward. PlotLast's buttons come
 * back through TaskClick, SubmitClick and ChooseClick, which post to the server and act on
 * CurrentPlot; Close hides the screen and calls the village controller's GetPlot(false).
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 剧情界面
/// </summary>
public class PlotUI : BaseUI
{
    public GameObject all;

    public PlotRandom plotRandom;
    public PlotDialog plotDialog;
    public PlotLast plotLast;

    public Button next;
    public View.VPlot CurrentPlot { get; private set; }

    public Texture startTexture;

    private void Awake()
    {
        Singleton<EventManager>.Instance.AddListener<PlotEvent>(plotEvent =>
        {
            all.SetActive(true);

            // Rebound on every event, since the next button drives PlotDialog for plays and
            // PlotRandom for random lines.
            next.onClick.RemoveAllListeners();

            if (plotEvent.type == PlotEventType.PLAY)
            {
                // 剧情
                next.onClick.AddListener(plotDialog.Next);
                ShowPlot(plotEvent.plot);
            }
            else if (plotEvent.type == PlotEventType.DIALOG)
            {
                // 随机剧情

                // 展示
                next.onClick.AddListener(plotRandom.Over);
                plotDialog.gameObject.SetActive(false);
                plotLast.gameObject.SetActive(false);
                plotRandom.SetDialog(plotEvent.id, plotEvent.dialog);
            }
        }, true);
    }

    private void Start()
    {
    }

    public void ShowPlot(View.VPlot plot)
    {
        CurrentPlot = plot;

        // Status 2 with required items opens straight on the hand-in panel, skipping the dialogue,
        // with next disabled so only the panel's buttons act.
        if (CurrentPlot.status == 2&&CurrentPlot.content.task.items != null)
        {
            next.interactable = false;
            plotDialog.gameObject.SetActive(false);
            plotLast.gameObject.SetActive(true);
            plotLast.SetItemTask(CurrentPlot,true);
        }
        else
        {
            // Otherwise the dialogue plays from its first message, with next enabled to advance
            // it.
            next.interactable = true;
            plotDialog.gameObject.SetActive(true);
            plotLast.gameObject.SetActive(false);
            plotDialog.SetDialog(plot.dialog);
        }
    }

    /// <summary>
    /// 对话框结束
    /// </summary>
    public void DialogEnd()
    {
        // Disabled for every ending; Close enables it again.
        next.interactable = false;

        // 剧情类型 2 主线任务剧情  4 支线剧情
        if (CurrentPlot.type == 2||CurrentPlot.type==4)
        {
            plotDialog.gameObject.SetActive(false);
            plotLast.gameObject.SetActive(true);
            plotLast.SetSelect(CurrentPlot);
        }
        else if (CurrentPlot.type == 1)
        {
            // 1 主要剧情
            HttpManager.PostWithResp(GameConfig.PlotSuccess,
                new View.VSuccess(CurrentPlot.id, 0),
                resp =>
                {
                    // On success a reward is shown if the plot has one, otherwise the screen
                    // closes; any other code logs an error and closes.
                    if (resp.code == Code.success)
                    {
                        if (CurrentPlot.content.reward != null)
                        {
                            SetAward();
                        }
                        else
                        {
                            Close();
                        }
                    }
                    else
                    {
                        Debug.LogError("  剧情   发生了一个意料之外的错误！");
                        Close();
                    }
                });
        }
        else if (CurrentPlot.content.task != null)
        {
            // 任务
            if (CurrentPlot.content.task.force)
            {
                // 强制任务
                if (CurrentPlot.status != 2)
                {
                    // A forced task is accepted on the server unless its status is already 2, then
                    // its checkpoint battle starts without waiting for the reply or showing a task
                    // panel.
                    HttpManager.Post(GameConfig.PlotAccept,
                        new View.VId(CurrentPlot.id)
                    );
                }

                GameManager.Instance.CombatBackPos = 1;
                GameManager.Instance.LoadCheckpoint(CurrentPlot.content.task.checkpoint);
                GameManager.Instance.CombatMode = CombatMode.Plot;
                Singleton<UIProgress>.Instance.LoadScene("CombatTemplate");
            }
            else
            {
                // 非强制任务
                View.VTask task = CurrentPlot.content.task;

                plotDialog.gameObject.SetActive(false);
                plotLast.gameObject.SetActive(true);

                // Items take precedence over a checkpoint, matching PlotLast.SetTask.
                if (task.items != null)
                {
                    plotLast.SetItemTask(CurrentPlot);
                }
                else if (task.checkpoint > 0)
                {
                    plotLast.SetPointTask(CurrentPlot);
                }
            }
        }
        else
        {
            // 非主线剧情
            HttpManager.PostWithResp(GameConfig.PlotSuccess,
                new View.VSuccess(CurrentPlot.id, 0),
                resp =>
                {
                    if (resp.code == Code.success)
                    {
                        if (CurrentPlot.content.reward != null)
                        {
                            SetAward();
                        }
                        else
                        {
                            Close();
                        }
                    }
                    else
                    {
                        Debug.LogError("  剧情   发生了一个意料之外的错误！");
                        Close();
                    }
                });
        }
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    public void SetAward()
    {
        // Close is passed as AwardEvent's last argument rather than called here, so the screen
        // stays open while the award is shown.
        View.PlotReward reward = CurrentPlot.content.reward;

        Singleton<EventManager>.Instance.QueueEvent(new AwardEvent(reward.gold, reward.items, reward.heroes, reward.prestige, null, Close));
    }

    /// <summary>
    /// 任务点击
    /// </summary>
    /// <param name="isGet"></param>
    public void TaskClick(bool isGet)
    {
        if (isGet)
        {
            // Status 2 skips the PlotAccept post and closes at once; otherwise Close waits for the
            // post's callback.
            if (CurrentPlot.status != 2)
            {
                HttpManager.Post(GameConfig.PlotAccept,
                    new View.VId(CurrentPlot.id),
                    () =>
                    {
                        Close();
                    }
                );
            }
            else
            {
                Close();
            }
        }
        else
        {
            Close();
        }
    }

    public void SubmitClick(bool isSubmit)
    {
        if (isSubmit)
        {
            // Completion is posted with choice id 0. Success shows the reward or closes, while too
            // few items or an uncleared checkpoint show a note and leave the panel open to retry
            // or leave; other codes do nothing.
            HttpManager.PostWithResp(GameConfig.PlotSuccess,
                new View.VSuccess(CurrentPlot.id, 0),
                resp =>
                {
                    switch (resp.code)
                    {
                        case Code.success:
                            // 成功
                            if (CurrentPlot.content.reward != null)
                            {
                                SetAward();
                            }
                            else
                            {
                                Close();
                            }

                            break;
                        case Code.lack_of_num:
                            // 提交物品不足
                            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_LACK_OF_NUM"));
                            break;
                        case Code.cp_not_succeed:
                            // 没有通关
                            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_CP_NOT_SUCCEED"));
                            break;
                    }
                }
            );
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// 选择点击
    /// </summary>
    /// <param name="index"></param>
    public void ChooseClick(int index)
    {
        // index picks from content.next in the order the choice buttons were filled; the server
        // replies with the follow-up plot, which ShowPlot opens from its start.
        View.VNext vNext = CurrentPlot.content.next[index];

        HttpManager.Post<View.VPlot>(GameConfig.PlotSuccess,
            new View.VSuccess(CurrentPlot.id, vNext.id),
            (nextPlot) =>
            {
                ShowPlot(nextPlot);
            }
        );
    }

    public void Close()
    {
        // Re-enables next, which DialogEnd and the hand-in path disable, so the next plot starts
        // with a working button.
        next.interactable = true;
        all.SetActive(false);

        Singleton<Life.VillageController>.Instance.GetPlot(false);
    }
}
