/*
 * Runs a scripted combat tutorial as a fixed list of steps. Each step is a closure that may show
 * the next dialog, spawn units or collages, cut a highlight window into the overlay material,
 * point a bouncing sign and name the one object the player may click, drag or hover. Guide3Panel
 * and GuideEnterObj pass on the allowed input and call NextAction or LastAction, and the panel's
 * Next calls NextAction too, so the step index moves only through those calls. A step can leave an
 * endAction, which runs once when the step is left in either direction. The first step runs after
 * the fight panel's start button is pressed, and stepping past the last one wins the combat.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Combat;
using UnityEngine.Events;
using System;


public class Guide3Controller : Singleton<Guide3Controller>
{
    /// <summary>
    /// Steps in playing order. After step k runs, CurrentAction holds k+1.
    /// </summary>
    private List<System.Action> actions = new List<System.Action>();
	/// <summary>
	/// Consumed in order by NextDialog. A forward run calls NextDialog 23 times, matching the 23
	/// entries AddDialogs adds.
	/// </summary>
	private List<GuideDialog> dialogs = new List<GuideDialog>();
    /// <summary>
    /// Cleanup for the current step only. NextAction and LastAction run and clear it before the
    /// next step can set a new one.
    /// </summary>
    private System.Action endAction;
    /// <summary>
    /// The overlay panel. SetShader and RecoverShader edit the material on its Image.
    /// </summary>
    public new Guide3Panel guideUI;
    private Material material;
    private Transform sign;
    private GameObject flag;
    private GuideEnterObj enter;
    [HideInInspector]
    public GameObject clickObj;
    [HideInInspector]
    public GameObject dragObj;
    [HideInInspector]
    public GameObject enterObj;
    private Hero teacher;
    /// <summary>
    /// The map cell the highlight steps point at. Several steps reuse whatever an earlier step or
    /// endAction last stored here.
    /// </summary>
    private Item address;
    private Tweener signTw;
    private int CurrentAction = 0;
    private int CurrentDialog = 0;
    /// <summary>
    /// Canvas units per world unit, computed in Awake.
    /// </summary>
    private float scale = 1;
    /// <summary>
    /// Camera position captured in Awake. SetShader measures highlight centres from it.
    /// </summary>
    private Vector4 initPos;
    private void Awake()
    {
        material = guideUI.GetComponent<UnityEngine.UI.Image>().material;
        sign = transform.Find("Sign");
        flag = transform.Find("Flag").gameObject;
        enter= transform.Find("Enter").GetComponent<GuideEnterObj>();
        AddDialogs();
        AddActions();
        GetComponent<Canvas>().worldCamera = Camera.main;

        // Canvas height divided by the camera's full visible height in world units. For example, a
        // 1080-high canvas with orthographicSize 5 gives 1080 / 5 / 2 = 108.
        scale = (transform as RectTransform).sizeDelta.y / Camera.main.orthographicSize / 2;
        initPos = Camera.main.transform.position;
    }

    /// <summary>
    /// Hides the panel and waits for combat to finish initializing so map cells and heroes exist.
    /// It then puts hero 35 on cell (0,0) and waits for the start button.
    /// </summary>
    IEnumerator Start()
    {
        guideUI.gameObject.SetActive(false);
        yield return new WaitUntil(() => Singleton<CombatController>.Instance.Initialized);
        address = Singleton<MapController>.Instance.GetItem(0, 0);
        teacher = Singleton<CombatController>.Instance.CreateHero(35, address);
        var fightUI= GameObject.Find("BGCanvas/FightPanel").GetComponent<FightUI>();
        // Pressing start launches the first step after a delay and switches the openCondition
        // toggle off.
        fightUI.start.onClick.AddListener(()=> {
            StartCoroutine(StartAction());
            fightUI.openCondition.isOn = false;
        });
    }

    /// <summary>
    /// After 1.4 s this calls Consume(4), adds four Scroll collages and 55 energy, and runs step 0.
    /// The teacher's stats are overwritten only after that step has run.
    /// </summary>
    IEnumerator StartAction() {
        yield return new WaitForSeconds(1.4f);
        Singleton<CollageController>.Instance.Consume(4);
        Singleton<CollageController>.Instance.AddCollage(Collage.Scroll);
        Singleton<CollageController>.Instance.AddCollage(Collage.Scroll);
        Singleton<CollageController>.Instance.AddCollage(Collage.Scroll);
        Singleton<CollageController>.Instance.AddCollage(Collage.Scroll);
        Singleton<CombatController>.Instance.AddEnergy(55);
        NextAction();
        teacher.hp=teacher.maxHp = 100;teacher.shd = 0;teacher.atk = 100;teacher.pow = 0;teacher.arm = 0;teacher.res = 0;
    }

    /// <summary>
    /// Leaves the current step (hides the sign, clears the highlight, runs its endAction), then
    /// runs the step at CurrentAction and advances the index. Once all 36 steps have run, the next
    /// call wins the combat and hides the panel instead.
    /// </summary>
    public void NextAction()
	{
        clickObj = null;
        sign.gameObject.SetActive(false);
		RecoverShader();
        if (endAction!=null)
        {
            endAction();
            endAction = null;
        }
        if (CurrentAction >= actions.Count)
        {
            Singleton<CombatController>.Instance.Win();
            guideUI.gameObject.SetActive(false);
            return;
        }
        actions[CurrentAction]();
		CurrentAction++;

	}


    /// <summary>
    /// Replays the step before the current one. With step k just run, CurrentAction is k+1, so
    /// subtracting 2 runs step k-1 and leaves the index at k. It needs CurrentAction of at least 2.
    /// </summary>
    public void LastAction() {
        sign.gameObject.SetActive(false);
        RecoverShader();
        if (endAction != null)
        {
            endAction();
            endAction = null;
        }
        CurrentAction -= 2;
        // Rewinding one dialog makes a replayed step that calls NextDialog show its dialog again.
        // For example, a failed drop replays the step before the drag step; that step had left
        // CurrentDialog at 19, so it shows dialog 18 again.
        CurrentDialog--;
        actions[CurrentAction]();
        CurrentAction++;
    }

    public void NextDialog()
    {
        // Past the last dialog the call does nothing and the shown dialog stays.
        if (CurrentDialog >= dialogs.Count)
            return;
        guideUI.SetDialog(dialogs[CurrentDialog]);
        CurrentDialog++;
    }

    public void AddActions()
    {
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        // Highlights cell (0,0), stored in Start, and makes it the only clickable object.
        actions.Add(() => {
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            // Gives Skills/1 its own Canvas with sorting override on the Lesson layer, plus a
            // GraphicRaycaster, so it is drawn and raycast on its own rather than with its parent
            // canvas.
            enterObj = GameObject.Find("BGCanvas/FightPanel/AllObject/MyInfo/Skills/1");
            var canvas = enterObj.AddComponent<Canvas>();
            enterObj.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Lesson";
            SetShader(30f, 30f, enter.transform.position);
            sign.localEulerAngles = new Vector3(0,0,180);
            // The sign is flipped and set 100 canvas units below the hover area. SetSignAni then
            // adds 50 upward, so it rests 50 units below.
            SetSignAni(enter.transform.position- new Vector3(0,100,0)/scale);
            enter.SetShow(true);
        });
        actions.Add(() => {
            NextDialog();
            // The raycaster goes first because a GraphicRaycaster requires a Canvas on the same
            // object. The Canvas stays until endAction removes it, queues a SkillShowEvent, resets
            // the sign and hides the hover area.
            Destroy(enterObj.GetComponent<UnityEngine.UI.GraphicRaycaster>());
            endAction = () => {
                sign.localEulerAngles =Vector3.zero;
                Destroy(enterObj.GetComponent<Canvas>());
                Singleton<EventManager>.Instance.QueueEvent(new SkillShowEvent(0, false, null, Vector3.zero));
                enterObj = null;
                enter.SetShow(false);
            };
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
            // Flags cell (0,3) and spawns monster 108 on (1,3) with its stats overwritten to fixed
            // values.
            address = Singleton<MapController>.Instance.GetItem(0, 3);
            SetFlag(true, address.transform.position);
            var monster = Singleton<CombatController>.Instance.CreateMonster(108, Singleton<MapController>.Instance.GetItem(1, 3), true);
            monster.hp = monster.maxHp = 100; monster.shd = 0; monster.atk = 100; monster.pow = 0; monster.arm = 0; monster.res = 0;
        });
        actions.Add(() => {
            // Highlights (0,3), stored by the previous step. The flag is hidden when this step is
            // left.
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
            endAction = () => {
                SetFlag(false,Vector3.zero);
            };
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            clickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Energy");
            // The Energy object's position is widened to a Vector4 with w = 0 for SetShader.
            Vector4 scenePosition = clickObj.transform.position;
            SetShader(100f, 100f, scenePosition);
            SetSignAni(scenePosition);
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            address = Singleton<MapController>.Instance.GetItem(1, 3);
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
            // Sets up the second part: two new collages, hero 14 on (2,3) with collages unlocked,
            // and monster 104 on (5,3) with 116 HP and maxShd 0.
            Singleton<CollageController>.Instance.Consume(4);
            Singleton<CollageController>.Instance.AddCollage(Collage.Shield);
            Singleton<CollageController>.Instance.AddCollage(Collage.Sword);
            address = Singleton<MapController>.Instance.GetItem(2, 3);
            teacher = Singleton<CombatController>.Instance.CreateHero(14, address);
            Singleton<CollageController>.Instance.UnLock();
            teacher.hp=teacher.maxHp = 50;teacher.maxShd = 40;teacher.atk = 100;teacher.pow = 0;teacher.arm = 0;teacher.res = 0;
            var monster = Singleton<CombatController>.Instance.CreateMonster(104, Singleton<MapController>.Instance.GetItem(5, 3),true);
            monster.hp= monster.maxHp = 116;monster.maxShd = 0;monster.atk = 100;monster.pow = 0;monster.arm = 0;monster.res = 0;
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            // address still holds (2,3), stored when hero 14 was placed.
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            enterObj = GameObject.Find("BGCanvas/FightPanel/AllObject/MyInfo/Skills/1");
            var canvas = enterObj.AddComponent<Canvas>();
            enterObj.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Lesson";
            SetShader(30f, 30f, enter.transform.position);
            sign.localEulerAngles = new Vector3(0, 0, 180);
            SetSignAni(enter.transform.position - new Vector3(0, 100, 0) / scale);
            enter.SetShow(true);
        });
        actions.Add(() => {
            NextDialog();
            Destroy(enterObj.GetComponent<UnityEngine.UI.GraphicRaycaster>());
            endAction = () => {
                sign.localEulerAngles = Vector3.zero;
                Destroy(enterObj.GetComponent<Canvas>());
                Singleton<EventManager>.Instance.QueueEvent(new SkillShowEvent(0, false, null, Vector3.zero));
                enterObj = null;
                enter.SetShow(false);
            };
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            // Two single-click steps follow: first (4,3), then (5,3).
            address = Singleton<MapController>.Instance.GetItem(4, 3);
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            address = Singleton<MapController>.Instance.GetItem(5, 3);
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            // This step's endAction runs whenever the step is left, forward or through LastAction.
            // It stores (2,3) in address and rebuilds hero 14 there only if the cell's Body is
            // empty. It also heals the monster on (5,3) to maxHp, so a retried drag starts from
            // the same state.
            NextDialog();
            Singleton<CollageController>.Instance.Consume(4);
            Singleton<CollageController>.Instance.AddCollage(Collage.Shield);
            Singleton<CollageController>.Instance.AddCollage(Collage.Sword);
            endAction = () =>
            {
                address = Singleton<MapController>.Instance.GetItem(2, 3);
                if (address.Body==null)
                {
                    teacher = Singleton<CombatController>.Instance.CreateHero(14, address);
                    Singleton<CollageController>.Instance.UnLock();
                    teacher.hp=teacher.maxHp = 50;teacher.maxShd = 40;teacher.atk = 100;teacher.pow = 0;teacher.arm = 0;teacher.res = 0;
                }
                var monsterItem= Singleton<MapController>.Instance.GetItem(5, 3);
                monsterItem.Body.hp=monsterItem.Body.maxHp;
            };
        });
        actions.Add(() => {
            Singleton<CollageController>.Instance.Consume(4);
            Singleton<CollageController>.Instance.AddCollage(Collage.Shield);
            // The Sword collage added here becomes the drag target.
            dragObj=Singleton<CollageController>.Instance.AddCollage(Collage.Sword).gameObject;
            var collageBottom = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/CollageBottom").transform;
            // A wide 550×70 window covers CollageBottom. The main sign bounces over its child 1,
            // and a copied sign over child 0.
            SetShader(550f,70f, collageBottom.position);
            SetSignAni(collageBottom.GetChild(1).position);
            // The copy has its own endless tween, not kept in signTw. endAction destroys the copy
            // and clears dragObj.
            Transform dropSign = Instantiate(sign, sign.transform.parent);
            dropSign.position = collageBottom.GetChild(0).position + new Vector3(0, 50, 0) / scale;
            dropSign.gameObject.SetActive(true);
            dropSign.DOBlendableMoveBy(new Vector3(0, 50, 0) / scale, 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            endAction = () =>
            {
                dragObj = null;
                Destroy(dropSign.gameObject);
            };
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            // address here is (2,3), stored by the endAction of the step before the drag step.
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            address = Singleton<MapController>.Instance.GetItem(4, 3);
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            address = Singleton<MapController>.Instance.GetItem(5, 3);
            SetShader(60f, 60f, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() => {
            NextDialog();
        });
        actions.Add(() => {
            NextDialog();
        });
        // The last step. The following NextAction wins the combat.
        actions.Add(() => {
            NextDialog();
        });
    }

	/// <summary>
	/// Builds the dialog queue from localized keys GUIDE_3_1 to GUIDE_3_23. The first GuideDialog
	/// argument is 35 or 14, the same numbers passed to CreateHero. Only the text for key 19 goes
	/// through ParseLine.
	/// </summary>
	public void AddDialogs()
	{

        var codePrefix = "GUIDE_3_";
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+1)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+2)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+3)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+4)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+5)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+6)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+7)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+8)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+9)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+10)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(codePrefix + 11)));
        dialogs.Add( new GuideDialog(35, Localizer.GetText(codePrefix+12)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(codePrefix + 13)));
        dialogs.Add(new GuideDialog(35, Localizer.GetText(codePrefix + 14)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(codePrefix + 15)));
        dialogs.Add( new GuideDialog(14, Localizer.GetText(codePrefix+16)));
        dialogs.Add( new GuideDialog(14, Localizer.GetText(codePrefix+17)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(codePrefix + 18)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(codePrefix + 19).ParseLine()));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(codePrefix + 20)));
        dialogs.Add( new GuideDialog(14, Localizer.GetText(codePrefix+21)));
        dialogs.Add( new GuideDialog(14, Localizer.GetText(codePrefix+22)));
        dialogs.Add(new GuideDialog(35, Localizer.GetText(codePrefix + 23)));
    }

    /// <summary>
    /// Shows the flag at pos, or hides it. Hiding leaves its position unchanged.
    /// </summary>
    public void SetFlag(bool isShow, Vector3 pos)
    {
        flag.SetActive(isShow);
        if (isShow)
        {
            flag.transform.position = pos;
        }
    }

    /// <summary>
    /// The old tween is killed first so only one tween moves the sign. The sign sits 50 canvas
    /// units above pos and loops linearly up another 50 and back, each leg taking 0.4 s. Dividing
    /// by scale gives world units: with scale 108, 50 / 108 ≈ 0.46.
    /// </summary>
    public void SetSignAni(Vector3 pos)
    {
        signTw.Kill();
        sign.gameObject.SetActive(true);
        sign.position = pos + new Vector3(0,50,0)/scale;
        signTw=sign.DOBlendableMoveBy(new Vector3(0,50,0)/scale, 0.4f ).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
    }

    /// <summary>
    /// Centre is measured from the Awake camera position and multiplied by scale. For example, a
    /// cell at (2,1,0) with the camera at (0,0,-10) and scale 108 gives _Center (216,108,1080,0).
    /// </summary>
    public void SetShader(float width,float height,Vector4 pos)
    {
        material.SetFloat("_Ellipse", 2000);
        material.SetFloat("_Width", width);
        material.SetFloat("_Height", height);
        pos -= initPos;
        pos *= scale;
        material.SetVector("_Center",pos);
    }

    /// <summary>
    /// Sets the window to zero size at the origin. Every step change calls this, so a step without
    /// SetShader shows no window.
    /// </summary>
    public void RecoverShader()
    {
        material.SetFloat("_Width", 0);
        material.SetFloat("_Height", 0);
        material.SetVector("_Center", Vector4.zero);
    }
}
