/*
 * Plays one combat animation sequence and fills the battle background. Show activates the object,
 * loads each organism's Spine skeleton into the attacker slot and the affect slots, then plays
 * each content step on the attacker or victim skeleton. After each step it waits for completion
 * plus a short pause, and at the end it hides the object again. Each step's track entry gets an
 * AddEvent handler: "attackAt" plays hurt on the targets, and "bloodAt" spawns pooled damage
 * panels and shakes the view on a crit. SetDataAsset also wires the return to idle and sound
 * events, and SetHover and ResetHover share _originLayer, so they must bracket one step at a time.
 */
using Combat;
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationScript : BaseUI
{
    private const string IDLE = "idle";
    private const string BASAKA_IDLE = "basaka_idle";
    private const string HURT = "hurt";
    private const string ATTACK = "attack";
    private const string SOUND_PRE = "sound";
    private const string BLOOD_AT = "bloodAt";
    private const string ATTACK_AT = "attackAt";
    /// <summary>
    /// Sorting order given to the skeleton that is acting, so it draws above the others until
    /// ResetHover restores it.
    /// </summary>
    private const int HOVER_LAYER = 10;

    public Transform damagePT;
    public SpriteRenderer combatRenderer;
    public SpriteRenderer frontRenderer;
    public SkeletonAnimation attackerAnimation;
    public SkeletonAnimation victimAnimation;
    public List<SkeletonAnimation> affectAnimations;

    private Vector3 originalPos;
    private int _originLayer;
    /// <summary>
    /// Radius of the random offset per shake frame; decreaseFactor scales how fast the 0.3 s
    /// countdown runs, so 2 ends the shake after about 0.15 s.
    /// </summary>
    public float shakeAmount = .7f;
    public float decreaseFactor = 1;

    // Use this for initialization
    void Start ()
    {
        // The position is zeroed before originalPos is recorded, so every shake settles back at a
        // zero local offset.
        transform.localPosition = Vector3.zero;
        // Kept hidden until Show activates it.
        gameObject.SetActive(false);

        originalPos = transform.localPosition;
    }
    IEnumerator Shake()
    {
        float shakeDuration = .3f;
        while (shakeDuration > 0)
        {
            Vector3 temp = originalPos + Random.insideUnitSphere * shakeAmount;
            // Z is forced to 0 so the random sphere offset only moves the view in its plane.
            transform.localPosition = new Vector3(temp.x, temp.y, 0);
            shakeDuration -= Time.deltaTime * decreaseFactor;
            yield return new WaitForEndOfFrame();
        }
        // Snaps back exactly, since the last random offset is left in place when the loop ends.
        transform.localPosition = originalPos;
    }

    public void LoadImage(int mapId)
    {
        Singleton<BundleManager>.Instance.Load($"sprite/map/{mapId}", (bundle) =>
        {
            // Unity's overloaded null check: the component may be destroyed before the bundle
            // callback fires, and touching renderers then would throw.
            if (this == null)
            {
                return;
            }

            var combatTexture = bundle.LoadAsset<Texture2D>($"combat");
            // The sprite covers the whole texture with a centred pivot.
            combatRenderer.sprite = Sprite.Create(combatTexture, new Rect(0, 0, combatTexture.width, combatTexture.height), new Vector2(.5f, .5f));
            
            var frontTexture = bundle.LoadAsset<Texture2D>($"front");
            // Without a "front" texture the front renderer is left as it was.
            if(frontTexture == null)
            {
                return;
            }
            frontRenderer.gameObject.SetActive(true);
            frontRenderer.sprite = Sprite.Create(frontTexture, new Rect(0, 0, frontTexture.width, frontTexture.height), new Vector2(.5f, .5f));
        });
    }

    public IEnumerator Show(AnimationData data)//播放动画
    {
        gameObject.SetActive(true);
        //攻击者
        SetDataAsset(attackerAnimation, data.attacker);

        //影响者
        for (int i = 0; i < affectAnimations.Count; i++)
        {
            var affectAnimation = affectAnimations[i];
            // Slots past the affecter count are hidden, and affecters past the slot count are
            // never shown.
            if (i < data.affecters.Count)
            {
                affectAnimation.gameObject.SetActive(true);
                SetDataAsset(affectAnimation, data.affecters[i]);
            }
            else//剩下的不展示
            {
                affectAnimation.gameObject.SetActive(false);
            }

        }
       
        var contents = data.contents;
        for(int i = 0; i < contents.Count; i ++)
        {
            var content = contents[i];
            var animation = content.isAttacker ? attackerAnimation : victimAnimation;
            // Each step raises its skeleton for its own duration only; the next step may use a
            // different skeleton.
            SetHover(animation);
            var entry = animation.state.SetAnimation(0, content.name, false);

            if (content.isAttacker)//如果是攻击者
            {
                // The attacker's damages go to the affect slots by index; a victim step's damages
                // all target the attacker.
                AddEvent(entry, content.damages, affectAnimations.ToArray());
            }
            else
            {
                AddEvent(entry, content.damages, attackerAnimation);
            }

            // Waits for the step to finish, then 0.2 s more before lowering it and starting the
            // next.
            yield return new WaitForSpineAnimationComplete(entry);
            yield return new WaitForSeconds(.2f);
            ResetHover(animation);
        }

        // Holds the last frame 1.2 s in total before hiding.
        yield return new WaitForSeconds(1f);
        //end
        yield return new WaitForSeconds(.2f);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscribes to one entry's events. damages[i] is paired with animations[i], so animations
    /// needs at least as many elements as damages has.
    /// </summary>
    void AddEvent(TrackEntry entry, List<Damage> damages, params SkeletonAnimation[] animations)
    {
        entry.Event += (trackEntry, e) =>
        {
            var isCri = false;
            // Computed once per event; "attackAt" and "bloodAt" can come from separate events of
            // the same animation.
            var showBlood = BLOOD_AT.Equals(e.Data.Name);
            for (int i = 0; i < damages.Count; i ++)
            {
                var animation = animations[i];

                if (ATTACK_AT.Equals(e.Data.Name))
                {
                    animation.state.SetAnimation(0, HURT, false);
                }

                if (showBlood)
                {
                    var tran = CombatController.Pool.Spawn(damagePT, transform);
                    var damage = damages[i];
                    // Any crit among the damages sets this, and the shake then starts once after
                    // the loop rather than per panel.
                    isCri |= damage.isCrit;
                    tran.GetComponent<DamagePanel>().Show(damage);
                    // Each panel is placed at its target's world position.
                    tran.position = animation.transform.position;
                }

                
            }

            if (showBlood && isCri)
            {
                StartCoroutine(Shake());
            }
        };
    }

    void SetDataAsset(SkeletonAnimation animation, Organism organism)
    {
        // Copies the skin and data asset from the organism's own skeleton, then reinitialises this
        // slot with them.
        var allOrgan = organism.skeletonAnimation;
        animation.initialSkinName = allOrgan.initialSkinName;
        animation.skeletonDataAsset = allOrgan.SkeletonDataAsset;
        animation.Initialize(true);

        // Wider organisms shift toward their facing: width 3 gives offset 2, which is subtracted
        // when flipped and added otherwise, and width 1 gives no shift.
        var widthOffset = organism.width - 1;
        animation.Skeleton.X += animation.initialFlipX ? -widthOffset : widthOffset;

        // On completion a wild Boss queues the looping basaka_idle and any other organism queues
        // idle. The early returns stop a finished loop of either idle from queuing itself again.
        animation.state.Complete += (trackEntry) =>
        {
            if (organism is Boss)
            {
                if (BASAKA_IDLE.Equals(trackEntry.Animation.Name))
                {
                    return;
                }

                if ((organism as Boss).isWild)
                {
                    animation.state.AddAnimation(0, BASAKA_IDLE, true, 0);
                    return;
                }
            }

            if (IDLE.Equals(trackEntry.Animation.Name))
            {
                return;
            }
            
            animation.state.AddAnimation(0, IDLE, true, 0);
        };
        animation.state.Event += (trackEntry, e) =>
        {
            // Events named with the "sound" prefix are looked up by full name in the organism's
            // sounds; a missing clip is logged and nothing plays.
            if(e.Data.Name.StartsWith(SOUND_PRE))
            {
                var audioKey = e.Data.Name;

                AudioClip audio;
                if(!organism.sounds.TryGetValue(audioKey, out audio))
                {
                    Debug.LogError(organism.cname + "找不到音效" + audioKey);
                    return;
                }
                // Int is a percentage, and 0 means full volume. 60 gives 0.6.
                var volume = e.Int == 0 ? 1 : e.Int / 100f;
                AudioManager.Instance.PlaySound(audio, volume);
            }
        };
    }

    void SetHover(SkeletonAnimation skeletonAnimation)
    {
        var mesh = skeletonAnimation.GetComponent<MeshRenderer>();

        // A single field, so a second SetHover before ResetHover would overwrite the saved order.
        _originLayer = mesh.sortingOrder;
        mesh.sortingOrder = HOVER_LAYER;
    }

    void ResetHover(SkeletonAnimation skeletonAnimation)
    {
        skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder = _originLayer;
    }

}
