/*
 * Shows a hover panel with the farm, ore and fish collection timers and runs a local one-second
 * countdown between server queries. GetTime asks the server for all three timers, copies the
 * remaining seconds into TimeSpan fields and restarts the CountSeconds coroutine. The coroutine
 * shows the sand clock while any timer is above zero and lowers each one by a second per tick.
 * Update writes the panel texts only while the pointer is over it. A ReGetTimeEvent makes it query
 * the server again.
 */
using System.Collections;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Life;
using View;

public class CollectTimer : LanguageEnterTips
{
    public GameObject sandClock;
    public Transform collectOpen;
    public Text farmT;
    public Text oreT;
    public Text fishT;
    public Text farmPre;
    public Text orePre;
    public Text fishPre;

    VCollect farm;
    VCollect ore;
    VCollect fish;
    bool isShow = false;
    /// <summary>
    /// Y scale of zero keeps the panel collapsed; OnPointerExit snaps back to this value.
    /// </summary>
    Vector3 initScale = new Vector3(1, 0, 1);

    TimeSpan farmLeftTime = TimeSpan.Zero;
    TimeSpan oreLeftTime = TimeSpan.Zero;
    TimeSpan fishLeftTime = TimeSpan.Zero;
    string idle = "PANEL_RAT_IDLE";
    string finish = "PANEL_RAT_FINISH";

    void Start()
    {
        farmPre.text = Localizer.GetText("PANEL_RAT_FARM") + "：";
        orePre.text = Localizer.GetText("PANEL_RAT_ORE") + "：";
        fishPre.text = Localizer.GetText("PANEL_RAT_FISH") + "：";
        // Replaces the key strings with their localized texts, so Update shows translated text.
        idle = Localizer.GetText("PANEL_RAT_IDLE");
        finish = Localizer.GetText("PANEL_RAT_FINISH");

        // Start does not wait for the reply. farm, ore and fish stay null until it arrives, and
        // Update shows nothing until then.
        GetTime();
        Singleton<EventManager>.Instance.AddListener<ReGetTimeEvent>((ReGetTimeEvent eve) => { GetTime(); });
    }

    void Update()
    {
        // ore and fish are assigned in the same callback as farm, so checking farm alone is enough
        // before reading all three.
        if (isShow && farm != null)
        {
            // Status 2 is the only case that shows a countdown. For example, 90 seconds left shows
            // "00:01:30", and zero shows the finish text. Any other status shows the idle text.
            if (farm.status == 2)
            {
                farmT.text = farmLeftTime > TimeSpan.Zero ? farmLeftTime.ToString() : finish;
            }
            else
            {
                farmT.text = idle;
            }

            if (ore.status == 2)
            {
                oreT.text = oreLeftTime > TimeSpan.Zero ? oreLeftTime.ToString() : finish;
            }
            else
            {
                oreT.text = idle;
            }

            if (fish.status == 2)
            {
                fishT.text = fishLeftTime > TimeSpan.Zero ? fishLeftTime.ToString() : finish;
            }
            else
            {
                fishT.text = idle;
            }
        }
    }

    public void GetTime()
    {
        HttpManager.Post<RatUnion>(GameConfig.RatUnionQuery, (union) =>
        {
            farm = union.farm;
            ore = union.mine;
            fish = union.fish;
            // Seconds count only for status 2; any other status gives zero here.
            TimeSpan farmLeft = TimeSpan.FromSeconds(farm.status == 2 ? farm.leftTime : 0);
            TimeSpan oreLeft = TimeSpan.FromSeconds(ore.status == 2 ? ore.leftTime : 0);
            TimeSpan fishLeft = TimeSpan.FromSeconds(fish.status == 2 ? fish.leftTime : 0);
            // Negative server values are clamped to zero, so the countdown and the finish check
            // start from a valid value.
            farmLeftTime = farmLeft > TimeSpan.Zero ? farmLeft : TimeSpan.Zero;
            oreLeftTime = oreLeft > TimeSpan.Zero ? oreLeft : TimeSpan.Zero;
            fishLeftTime = fishLeft > TimeSpan.Zero ? fishLeft : TimeSpan.Zero;

            // A second reply would otherwise leave two coroutines running, each taking a second
            // off per tick, so the timers would run at double speed.
            StopAllCoroutines();
            StartCoroutine(CountSeconds());
        });
    }

    IEnumerator CountSeconds()
    {
        IsCollect(true);
        
        while (true)
        {
            // Checked before waiting, so when every timer is already zero the sand clock hides at
            // once instead of after a second.
            if (farmLeftTime <= TimeSpan.Zero && oreLeftTime <= TimeSpan.Zero && fishLeftTime <= TimeSpan.Zero)
            {
                IsCollect(false);
                yield break;
            }

            yield return new WaitForSeconds(1);

            TimeSpan time = TimeSpan.FromSeconds(1);
            // Each timer stops at or just below zero on its own, while the others keep counting.
            if (farmLeftTime > TimeSpan.Zero)
            {
                farmLeftTime -= time;
            }
            if (oreLeftTime > TimeSpan.Zero)
            {
                oreLeftTime -= time;
            }
            if (fishLeftTime > TimeSpan.Zero)
            {
                fishLeftTime -= time;
            }
        }
    }

    public void IsCollect(bool isCollect)
    {
        sandClock.SetActive(isCollect);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Opens the panel by tweening its Y scale from collapsed to full over 0.2 seconds.
        collectOpen.DOScaleY(1, 0.2f).SetEase(Ease.Linear);
        isShow = true;
        base.OnPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // Kills any running open tween first; otherwise it would keep scaling the panel after the
        // reset.
        collectOpen.DOKill();
        collectOpen.localScale = initScale;
        isShow = false;
        base.OnPointerExit(eventData);
    }
}

/// <summary>
/// Carries no data; raising it only triggers CollectTimer.GetTime.
/// </summary>
public class ReGetTimeEvent : GameEvent { }
