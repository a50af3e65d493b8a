/*
 * Drives the box-opening screen. A BoxOpenEvent selects a box and loads its Spine skeleton. Open
 * one or open five then checks the selection, the stock and the VIP rule for type 4, disables both
 * buttons and posts the request. When the reply arrives, the "main" animation plays once; on
 * completion the buttons come back and an AwardEvent is queued, whose callback runs DoAction to
 * subtract the opened count and refresh the screen.
 */
using Life;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using View;

public class OpenBox : MonoBehaviour
{
    private BoxUI boxUI;

    public SkeletonGraphic boxShow;
    public Button openFive;
    public Button openOne;

    private BoxItem CurrentBox;

    private void Awake()
    {
        boxUI = UIManager.Instance.Get<BoxUI>();

        openFive.onClick.AddListener(() => { BoxOpen(5); });
        openOne.onClick.AddListener(() => { BoxOpen(1); });

        // The selected box is the only state kept here, and every open request acts on it.
        EventManager.Instance.AddListener<BoxOpenEvent>((box) =>
        {
            CurrentBox = box.boxItem;
            InitAnimation();
        }, true);
    }

    public void Start()
    {

    }

    public void InitAnimation()
    {
        boxShow.enabled = true;
        // Swapping in the box's skeleton data and re-initialising rebuilds the AnimationState, so
        // the sound handler below is attached to the fresh state.
        boxShow.skeletonDataAsset = CurrentBox.skeletonDataAsset;
        boxShow.Initialize(true);

        boxShow.AnimationState.Event += delegate (Spine.TrackEntry track, Spine.Event e)
        {
            // Only Spine events whose names start with "sound" play audio, and the event name must
            // equal an AudioClip name in the box's list.
            if (!e.Data.Name.StartsWith("sound")) return;
            for (int i = 0; i < CurrentBox.sounds.Count; i++)
            {
                AudioClip clip = CurrentBox.sounds[i];
                if (clip.name.Equals(e.Data.Name))
                {
                    // An event Int of 0 means full volume; otherwise it is a percentage, so
                    // 50 gives 0.5.
                    float volume = e.Int == 0 ? 1 : e.Int / 100f;
                    AudioManager.Instance.PlaySound(clip, volume);
                    break;
                }
            }
        };
    }

    public void BoxOpen(int num)
    {
        if (CurrentBox == null)
        {
            TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSEBOX"));
            return;
        }
        if (CurrentBox.Num < num)
        {
            TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_LACKNUM"));
            return;
        }
        // Type 4 boxes need VIP; otherwise a confirm tip offers to open the shop.
        VBox send = new VBox() { num = num, type = CurrentBox.Type };
        if (send.type == 4 && !VillageController.Instance.IsVip)
        {
            TipsManager.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_NOTVIPOPENBOX"), null, LinkShop);
            return;
        }
        // Both buttons stay disabled until the animation completes, which blocks a second request
        // while one is in flight.
        openFive.interactable = openOne.interactable = false;
        HttpManager.Post<Reward>(GameConfig.ItemOpenBox, send, (reward) =>
        {
            Spine.TrackEntry track = boxShow.AnimationState.SetAnimation(0, "main", false);
            track.Complete += (trackEntry) =>
            {
                openFive.interactable = openOne.interactable = true;
                EventManager.Instance.QueueEvent(new AwardEvent(0, reward.items, null, null, reward.box, () =>
                {
                    DoAction(num);
                }));
            };
        });
    }

    public void DoAction(int num)
    {
        // Runs only after the award is acknowledged, so the shown count drops after the reward
        // appears rather than when the server replies.
        CurrentBox.Num -= num;
        if (!CurrentBox.IsOne)
        {
            // An emptied box clears the selection and hides the animation.
            ReSet();
        }
        // Overwriting makes a new animation state, so a kept box gets its sound handler again.
        if (CurrentBox == null) boxShow.Initialize(true);
        else InitAnimation();
        // Runs on both paths, after the box count has changed.
        boxUI.SetBox();
    }

    public void ReSet()
    {
        CurrentBox = null;
        boxShow.enabled = false;
        openFive.interactable = openOne.interactable = true;
    }

    public void LinkShop()
    {
        boxUI.Close();
        VillageUI.Instance.OpenShop();
    }
}
