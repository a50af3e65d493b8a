/*
 * Shows the closing panel of a plot with the speaking NPC's portrait and either a set of choice
 * buttons or a task offer. Task offers list the required items in NeedItem slots, or a checkpoint
 * with its completion state fetched from the server. They bind the shared yes and no buttons to
 * Accept and Refuse, or to Submit and Leave when the task is being handed in. Every handler
 * forwards to PlotUI, which decides what happens next; each setup method sets currentPlot and
 * isPoint for SetPicture and Accept to read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlotLast : MonoBehaviour
{
    private PlotUI plotUI;

    public Text last;
    public RawImage picture;
    public Text Name;

    public Transform selectT;
    public Button[] selects;

    public Transform taskT;
    public Transform showItemT;
    public NeedItem[] needItems;
    public Transform showPointT;
    public Text neenPoint;

    public Button no;
    public Button yes;

    private View.VPlot currentPlot;

    /// <summary>
    /// True for checkpoint tasks; Accept reads it to also start that checkpoint's battle.
    /// </summary>
    private bool isPoint;

    private void Awake()
    {
        plotUI = Singleton<UIManager>.Instance.Get<PlotUI>();
    }

    private void Start()
    {
    }

    public void SetItemTask(View.VPlot vPlot, bool isAccept = false)
    {
        // Only one of the choice and task sections is visible at a time, and each setup method
        // sets both.
        selectT.gameObject.SetActive(false);
        taskT.gameObject.SetActive(true);

        isPoint = false;

        // Must be set before SetPicture, which reads the plot's type, trigger id and dialogue.
        currentPlot = vPlot;
        SetPicture();

        View.VTask task = vPlot.content.task;

        showItemT.gameObject.SetActive(true);
        showPointT.gameObject.SetActive(false);

        int lastItemIndex = task.items.Count - 1;

        // Fills slot i with task item i and hides the rest: 2 items and 4 slots give lastItemIndex
        // 1, filling slots 0 and 1 and hiding 2 and 3. Only the first needItems.Length items can
        // be shown.
        for (int i = 0; i < needItems.Length; i++)
        {
            NeedItem need = needItems[i];
            if (i <= lastItemIndex)
            {
                View.RItem item = task.items[i];
                need.SetData(item.id, item.num);
            }
            else
            {
                need.Hide();
            }
        }

        // The same two buttons serve both the offer and the hand-in, so old listeners are removed
        // before rebinding; otherwise one click would run the handlers from both setups.
        no.onClick.RemoveAllListeners();
        yes.onClick.RemoveAllListeners();

        // isAccept marks a hand-in, which shows the task's submitDialog with Leave and Submit;
        // otherwise the plot's lastDialog shows with Refuse and Accept.
        if (isAccept)
        {
            last.text = task.submitDialog.ParseColor();
            no.GetComponentInChildren<Text>().text = "离开";
            yes.GetComponentInChildren<Text>().text = "提交";

            no.onClick.AddListener(Leave);
            yes.onClick.AddListener(Submit);

        }
        else
        {
            last.text = vPlot.content.lastDialog.ParseColor();
            no.GetComponentInChildren<Text>().text = "拒绝";
            yes.GetComponentInChildren<Text>().text = "接受";

            no.onClick.AddListener(Refuse);
            yes.onClick.AddListener(Accept);
        }
    }

    public void SetPointTask(View.VPlot vPlot)
    {
        selectT.gameObject.SetActive(false);
        taskT.gameObject.SetActive(true);
        isPoint = true;

        currentPlot = vPlot;
        SetPicture();

        View.VTask task = vPlot.content.task;

        showItemT.gameObject.SetActive(false);
        showPointT.gameObject.SetActive(true);

        // The completion line fills in only when the query returns its list of completed
        // checkpoint ids, while the buttons below are bound right away. The checkpoint shows as
        // completed in green if its id is in the list, otherwise as not completed in red.
        HttpManager.Post<List<int>>(GameConfig.CheckpointQuery, (List<int> results) =>
        {
            View.Checkpoint cp = GameManager.Instance.GetCheckpoint(task.checkpoint);

            string pointText = string.Empty;

            if (results.Contains(task.checkpoint))
            {
                pointText = string.Format("完成关卡：{0}（<color=#00FF00FF>{1}</color>）", cp.name, "已完成");
            }
            else
            {
                pointText = string.Format("完成关卡：{0}（<color=#FF0000FF>{1}</color>）", cp.name, "未完成");
            }

            neenPoint.text = pointText;
        });

        no.onClick.RemoveAllListeners();
        yes.onClick.RemoveAllListeners();

        last.text = vPlot.content.lastDialog.ParseColor();
        no.GetComponentInChildren<Text>().text = "拒绝";
        yes.GetComponentInChildren<Text>().text = "接受";

        no.onClick.AddListener(Refuse);
        yes.onClick.AddListener(Accept);
    }

    /// <summary>
    /// Handles both item and checkpoint tasks, plus the hand-in mode: items take precedence when
    /// present, otherwise a checkpoint id above zero shows the completion query.
    /// </summary>
    public void SetTask(View.VPlot vPlot, bool isAccept = false)
    {
        selectT.gameObject.SetActive(false);
        taskT.gameObject.SetActive(true);

        isPoint = false;

        currentPlot = vPlot;
        SetPicture();

        View.VTask task = vPlot.content.task;

        if (task.items != null)
        {
            showItemT.gameObject.SetActive(true);
            showPointT.gameObject.SetActive(false);

            int lastItemIndex = task.items.Count - 1;

            for (int i = 0; i < needItems.Length; i++)
            {
                NeedItem need = needItems[i];
                if (i <= lastItemIndex)
                {
                    View.RItem item = task.items[i];
                    need.SetData(item.id, item.num);
                }
                else
                {
                    need.Hide();
                }
            }
        }
        else if (task.checkpoint > 0)
        {
            showItemT.gameObject.SetActive(false);
            showPointT.gameObject.SetActive(true);
            // As in SetPointTask, set at once: Accept starts the stage battle even before the
            // completion query returns.
            isPoint = true;

            HttpManager.Post<List<int>>(GameConfig.CheckpointQuery, (List<int> results) =>
            {
                View.Checkpoint cp = GameManager.Instance.GetCheckpoint(task.checkpoint);

                string pointText = string.Empty;

                if (results.Contains(task.checkpoint))
                {
                    pointText = string.Format("完成关卡：{0}（<color=#00FF00FF>{1}</color>）", cp.name, "已完成");
                }
                else
                {
                    pointText = string.Format("完成关卡：{0}（<color=#FF0000FF>{1}</color>）", cp.name, "未完成");
                }
                
                neenPoint.text = pointText;
            });
        }

        no.onClick.RemoveAllListeners();
        yes.onClick.RemoveAllListeners();

        if (isAccept)
        {
            last.text = task.submitDialog.ParseColor();
            no.GetComponentInChildren<Text>().text = "离开";
            yes.GetComponentInChildren<Text>().text = "提交";

            no.onClick.AddListener(Leave);
            yes.onClick.AddListener(Submit);

        }
        else
        {
            last.text = vPlot.content.lastDialog.ParseColor();
            no.GetComponentInChildren<Text>().text = "拒绝";
            yes.GetComponentInChildren<Text>().text = "接受";

            no.onClick.AddListener(Refuse);
            yes.onClick.AddListener(Accept);
        }
    }

    /// <summary>
    /// 设置选项
    /// </summary>
    /// <param name="vPlot"></param>
    public void SetSelect(View.VPlot vPlot)
    {
        // Shows the choice section in place of the task section and clears isPoint.
        selectT.gameObject.SetActive(true);
        taskT.gameObject.SetActive(false);

        isPoint = false;

        currentPlot = vPlot;
        SetPicture();
        last.text = vPlot.content.lastDialog.ParseColor();

        List<View.VNext> list = vPlot.content.next;

        int lastChoiceIndex = list.Count - 1;

        // Shows one button per choice and hides the rest: with 3 choices and 4 buttons, buttons 0
        // to 2 get text and listeners and button 3 is hidden.
        for (int i = 0; i < selects.Length; i++)
        {
            Button select = selects[i];
            if (i <= lastChoiceIndex)
            {
                View.VNext next = list[i];

                select.gameObject.SetActive(true);
                select.onClick.RemoveAllListeners();
                select.GetComponentInChildren<Text>().text = next.text;
                // The index passed is the button's sibling position under its parent, not i, so it
                // matches the choice list only when the buttons are the first children there and
                // in the same order as selects. select is declared inside the loop, so each lambda
                // keeps its own button.
                select.onClick.AddListener(()=> 
                {
                    Choose(select.transform.GetSiblingIndex());
                });
            }
            else
            {
                select.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    public void SetPicture()
    {
        // Shown first in place of any earlier portrait while the NPC image is loaded into the same
        // RawImage.
        picture.texture = plotUI.startTexture;

        // Town plots (types 1 and 2) are triggered by a town: their speaker is the last NPC who spoke.
        int npcId = currentPlot.type > 2 ? currentPlot.triggerId : currentPlot.dialog.FindLast(m => m.type == View.DType.OpNPC).id;
        Name.text = GameManager.Instance.GetNPC(npcId).name;
        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_NPC + npcId, "dialogue", picture);
    }

    /// <summary>
    /// 拒绝
    /// </summary>
    public void Refuse()
    {
        // Refusing only closes the plot screen; nothing is posted.
        plotUI.TaskClick(false);
    }

    /// <summary>
    /// 接受
    /// </summary>
    public void Accept()
    {
        // PlotUI posts the acceptance unless the plot's status is already 2, then closes; for a
        // checkpoint task the battle scene is loaded here without waiting for that post.
        plotUI.TaskClick(true);

        if (isPoint)
        {
            // The same battle start as a forced task in PlotUI.DialogEnd: back position 1, the
            // task's checkpoint, Plot combat mode, then the CombatTemplate scene.
            GameManager.Instance.CombatBackPos = 1;
            GameManager.Instance.LoadCheckpoint(currentPlot.content.task.checkpoint);
            GameManager.Instance.CombatMode = CombatMode.Plot;
            Singleton<UIProgress>.Instance.LoadScene("CombatTemplate");
        }
    }

    /// <summary>
    /// 离开
    /// </summary>
    public void Leave()
    {
        plotUI.SubmitClick(false);
    }

    /// <summary>
    /// 提交
    /// </summary>
    public void Submit()
    {
        // PlotUI posts completion and keeps this panel open with a note if the items are short or
        // the checkpoint is not cleared.
        plotUI.SubmitClick(true);
    }

    /// <summary>
    /// 选择
    /// </summary>
    public void Choose(int index)
    {
        // index is the clicked button's sibling position, which PlotUI uses to pick
        // content.next[index].
        plotUI.ChooseClick(index);
    }
}
