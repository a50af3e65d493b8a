/*
 * Drives the detail panel for one collection facility (farm, mine or fish). RatUI calls SetShow
 * with fresh server data, and SetShow puts the panel into one of two modes. When a collection is
 * running, the panel counts down its remaining time with the rat animation playing. Otherwise the
 * player picks a rat count and a duration, and the panel shows the gold cost. Changes to the count
 * or duration pass through SetNum, ChooseTime or CancelChoose, all of which recompute the gold
 * through SetGold. Starting or ending a collection posts to the server and then asks ratUI to
 * reload the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class RatContent : MonoBehaviour
{
    private RatUI ratUI;
    public Transform[] rats;
    public SkeletonGraphic[] ratAnis;
    public Text level;
    public Button up;
    public InputField numInput;
    public Button delete;
    public Button add;
    public Text max;
    public Text timeLeave;
    public Toggle openTime;
    public Transform chooseT;
    public Toggle[] chooses;
    public Transform gold;
    public Button start;
    public Button over;

    private View.VCollect vCollect;

    /// <summary>
    /// currentTime is the chosen duration in hours (1, 3 or 6), or 0 when none is chosen.
    /// currentNum is the number of rats to send.
    /// </summary>
    private int currentTime;
    private int currentNum;

    private const string IDLE = "idle";
    private const string ATTACK = "attack";

    public bool IsCollect
    {
        get
        {
            // Only status 2 counts as collecting. In that mode SetShow locks the inputs and runs
            // the countdown.
            return vCollect.status == 2;
        }
    }

    public View.FacilityType Type { get; private set; }

    void Awake()
    {
        ratUI = UIManager.Instance.Get<RatUI>();
        up.onClick.AddListener(Up);
        numInput.onEndEdit.AddListener(InputChange);
        delete.onClick.AddListener(Delete);
        add.onClick.AddListener(Add);
        openTime.onValueChanged.AddListener(OpenChoose);
        for (int i = 0; i < chooses.Length; i++)
        {
            // The loop variable is copied so that each closure keeps its own index. Without the
            // copy, every toggle would report the last index.
            int idx = i;
            chooses[i].onValueChanged.AddListener((bool isOpen) => 
            {
                if (isOpen)
                    ChooseTime(idx);
                else
                    CancelChoose();
            });
        }
        start.onClick.AddListener(StartCollect);
        over.onClick.AddListener(OverClick);
    }

    void Start()
    {

    }

    /// <summary>
    /// 收集详情
    /// </summary>
    /// <param name="collect"></param>
    public void SetShow(View.VCollect collect, View.FacilityType type)
    {
        // vCollect must be set before the toggles are reset below. Turning a toggle off can call
        // CancelChoose, and that calls SetGold, which reads vCollect.level.
        vCollect = collect;
        Type = type;
        int ratType = 0;
        string levelTxt = string.Empty;
        switch (type)
        {
            case View.FacilityType.farm:
                ratType = 0; levelTxt = Localizer.GetText("PANEL_RAT_FARM") + Localizer.GetText("PANEL_RAT_LEVEL") + "：";
                break;
            case View.FacilityType.mine:
                ratType = 1; levelTxt = Localizer.GetText("PANEL_RAT_ORE") + Localizer.GetText("PANEL_RAT_LEVEL") + "：";
                break;
            case View.FacilityType.fish:
                ratType = 2; levelTxt = Localizer.GetText("PANEL_RAT_FISH") + Localizer.GetText("PANEL_RAT_LEVEL") + "：";
                break;
        }

        // ratType picks one of three rat objects by facility, and only that one is shown. An
        // unlisted facility type falls back to index 0.
        rats[0].gameObject.SetActive(false);
        rats[1].gameObject.SetActive(false);
        rats[2].gameObject.SetActive(false);
        rats[ratType].gameObject.SetActive(true);
        level.text = levelTxt + collect.level;
        // This stops the countdown left over from the previous SetShow, so that two coroutines
        // never write timeLeave at once.
        StopAllCoroutines();

        max.text = ratUI.RatNum.ToString();
        // A Y scale of 0 collapses the duration list; OpenChoose expands it again.
        chooseT.localScale = new Vector3(1, 0, 1);
        for (int i = 0; i < chooses.Length; i++)
        {
            chooses[i].isOn = false;
        }
        if (IsCollect)
        {
            ratAnis[ratType].enabled = true;
            numInput.interactable = start.interactable = openTime.interactable = add.interactable = delete.interactable = false;
            start.GetComponentInChildren<Text>().color = Color.grey;

            // While collecting, the input shows the server's rat count instead of a player choice.
            SetNum(collect.num);

            over.interactable = true;
            over.GetComponentInChildren<Text>().color = Color.white;

            gold.gameObject.SetActive(false);
            StartCoroutine(CountSeconds(ratAnis[ratType], collect.leftTime));
        }
        else
        {
            ratAnis[ratType].enabled = false;
            numInput.interactable = start.interactable = openTime.interactable = add.interactable = delete.interactable = true;
            start.GetComponentInChildren<Text>().color = Color.white;

            SetNum(0);
            currentTime = 0;
            timeLeave.text = "00:00:00";

            over.interactable = false;
            over.GetComponentInChildren<Text>().color = Color.grey;

            gold.gameObject.SetActive(true);
        }
    }

    IEnumerator CountSeconds(SkeletonGraphic current, int leftTime)
    {
        current.AnimationState.SetAnimation(0, ATTACK, true);
        // A negative remaining time is clamped to zero, so the loop shows "00:00:00" and switches
        // to idle straight away.
        TimeSpan startTime = TimeSpan.FromSeconds(leftTime > 0 ? leftTime : 0);
        while (true)
        {
            // TimeSpan formats as hh:mm:ss; for example, 3700 seconds shows as "01:01:40".
            // OverClick parses this same text back.
            timeLeave.text = startTime.ToString();
            if (startTime <= TimeSpan.Zero)
            {
                current.AnimationState.SetAnimation(0, IDLE, true);
                yield break;
            }
            yield return new WaitForSeconds(1.0f);
            startTime -= TimeSpan.FromSeconds(1);
        }
    }

    public void ChooseTime(int value)
    {
        switch (value)
        {
            case 0:
                currentTime = 1;
                break;
            case 1:
                currentTime = 3;
                break;
            case 2:
                currentTime = 6;
                break;
        }
        // For example, choosing index 2 sets 6 hours and shows "06:00:00".
        timeLeave.text = string.Format("0{0}:00:00", currentTime);
        SetGold();
        // Turning openTime off fires OpenChoose(false), which collapses the list after a choice is
        // made.
        openTime.isOn = false;
    }

    public void CancelChoose()
    {
        currentTime = 0;
        timeLeave.text = "00:00:00";
        SetGold();
        openTime.isOn = false;
    }

    public void OpenChoose(bool value)
    {
        if (value)
            chooseT.DOScale(Vector3.one, 0.2f);
        else
            chooseT.DOScale(new Vector3(1, 0, 1), 0.2f);
    }

    public void SetNum(int num)
    {
        currentNum = num;
        numInput.text = num.ToString();
        SetGold();
    }

    public void SetGold()
    {
        // For example, level 2, 3 hours and 4 rats give 20 × 2 × 3 × 4 = 480. The result is 0
        // until both a count and a duration are chosen.
        int goldTotal = 20 * vCollect.level * currentTime * currentNum;
        gold.GetComponentInChildren<Text>().text = goldTotal.ToString();
    }

    public void StartCollect()
    {
        if (currentNum <= 0)
        {
            TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSERAT"));
            return;
        }
        if (currentTime <= 0)
        {
            TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSETIME"));
            return;
        }

        // The server expects a code instead of hours: 1 hour maps to 1, 3 to 2 and 6 to 3.
        int timeCode = 1;
        switch (currentTime)
        {
            case 1:
                timeCode = 1;
                break;
            case 3:
                timeCode = 2;
                break;
            case 6:
                timeCode = 3;
                break;
        }

        // On success the whole panel is reloaded with isStart set, so only the facility just
        // started gets the start flag on its rat item.
        HttpManager.PostWithResp(GameConfig.CollectStart, new View.SCollect(Type, currentNum, timeCode), (resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    ratUI.PostRatUnion(true, Type);
                    EventManager.Instance.QueueEvent(new ReGetTimeEvent());
                    break;
                case Code.lack_of_gold:
                    TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_LACK_OF_GOLD"));
                    break;
            }
        });
    }

    public void OverClick()
    {
        // If the text doesn't parse, leftTime stays TimeSpan.Zero and the collection ends without
        // a confirmation.
        TimeSpan.TryParse(timeLeave.GetComponentInChildren<Text>().text, out TimeSpan leftTime);
        if (leftTime > TimeSpan.Zero)
        {
            string confirmTxt = StringExtends.ParseLine(Localizer.GetText("GLOBAL_TIP_RATOVER"));
            TipsManager.Instance.ShowConfirm(confirmTxt, null, OverCollect);
        }
        else
        {
            OverCollect();
        }
    }

    public void OverCollect()
    {
        HttpManager.Post<List<View.RItem>>(GameConfig.CollectEnd, new View.VType(Type), (items) =>
        {
            ratUI.PostRatUnion();
            EventManager.Instance.QueueEvent(new ReGetTimeEvent());
            if (items != null)
                ratUI.GetCard(items);
        });
    }

    public void Up()
    {
        ratUI.GetLevelUpItems(vCollect, Type);
    }

    public void Add()
    {
        // Text that doesn't parse counts as 0, so Add moves it to 1. The step is ignored when it
        // would go above the free rats in ratUI.RatNum.
        int.TryParse(numInput.text, out int num);
        num++;
        if (num > ratUI.RatNum)
            return;
        SetNum(num);
    }

    public void Delete()
    {
        // At 0 the decrement gives −1 and returns, so the count never goes negative.
        int.TryParse(numInput.text, out int num);
        num--;
        if (num < 0)
            return;
        SetNum(num);
    }

    public void InputChange(string value)
    {
        // Invalid text becomes 0, and values are clamped to 0..RatNum. For example, 9 with 5 free
        // rats becomes 5.
        int.TryParse(value, out int num);
        if (num < 0)
            num = 0;
        else if (num > ratUI.RatNum)
            num = ratUI.RatNum;
        SetNum(num);
    }
}
