/*
 * Runs a scripted tutorial battle. Once combat is initialized, it places a hero and a monster on
 * the map and then works through an ordered list of step lambdas, one step each time NextAction is
 * called. A step shows the next localized dialog, highlights a map cell, or restocks the collage
 * tray. A cell is highlighted by writing hole parameters into the guide panel's material and
 * bouncing a pointer sign over it. A step may store an endAction cleanup, which the next
 * NextAction or LastAction runs before anything else. Steps and dialogs advance on separate
 * counters, and the battle is won once the step list is exhausted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Combat;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Guide2Controller : Singleton<Guide2Controller>
{
    /// <summary>
    /// Ordered tutorial steps. CurrentAction indexes the next one to run.
    /// </summary>
    private List<Action> actions = new List<Action>();
    /// <summary>
    /// Cleanup stored by the step that just ran. It is run once and cleared at the start of the
    /// following NextAction or LastAction, so it always finishes before the next step's own code.
    /// </summary>
    private Action endAction;
    public Guide2Panel guideUI;
    private List<GuideDialog> dialogs = new List<GuideDialog>();
    /// <summary>
    /// Material of the guide panel's Image. SetShader and RecoverShader write the highlight hole's
    /// size and centre into it.
    /// </summary>
    private Material material;
    private Transform sign;
    private Transform collage;
    /// <summary>
    /// Canvas units per world unit, computed in Awake. Both SetShader and the sign offsets depend
    /// on it.
    /// </summary>
    private float scale = 1f;
    /// <summary>
    /// Camera position captured in Awake. SetShader measures highlight centres from this point.
    /// </summary>
    private Vector4 initPos;
    /// <summary>
    /// Object the current step asks the player to click. NextAction clears it before each step.
    /// </summary>
    [HideInInspector] public GameObject clickObj;
    /// <summary>
    /// Collage piece the current step expects to be dragged. It is set and cleared only by the
    /// shield-drag step and its cleanup.
    /// </summary>
    [HideInInspector] public GameObject dragObj;
    private Combat.Hero teacher;
    /// <summary>
    /// Map cell the highlight steps work on. Several steps reuse the value left by an earlier step
    /// or by a cleanup instead of fetching a new cell.
    /// </summary>
    private Combat.Item address;
    private Tweener signTw;
    /// <summary>
    /// Index of the next step to run. After a step runs it points one past that step.
    /// </summary>
    private int CurrentAction;
    /// <summary>
    /// Index of the next dialog to show. It advances separately from CurrentAction, because only
    /// some steps show a dialog.
    /// </summary>
    private int CurrentDialog;
    /// <summary>
    /// Resting local position of the collage popup. The popup steps move it to the centre, and
    /// their cleanups put it back here.
    /// </summary>
    private Vector3 collagePos;

    private void Awake()
    {
        material = guideUI.GetComponent<Image>().material;
        sign = transform.Find("Sign");
        collage = transform.Find("CollageT");
        AddDialogs();
        AddActions();
        GetComponent<Canvas>().worldCamera = Camera.main;
        // The canvas height in units, divided by the camera's visible height in world units (twice
        // orthographicSize). For example, a height of 1080 with orthographicSize 5 gives 1080 / 5
        // / 2 = 108 canvas units per world unit.
        scale = (transform as RectTransform).sizeDelta.y / Camera.main.orthographicSize / 2f;
        // Captured once here, so highlight centres line up only while the camera stays where it
        // was at Awake.
        initPos = Camera.main.transform.position;
        collagePos = collage.localPosition;
    }

    private IEnumerator Start()
    {
        // The guide panel stays hidden until the steps begin.
        guideUI.gameObject.SetActive(false);
        // Map cells and creature creation are only used after CombatController reports it is
        // initialized.
        yield return new WaitUntil(() => CombatController.Instance.Initialized);
        address = MapController.Instance.GetItem(0, 0);
        // The teacher hero (id 12) is created at cell (0,0). Its stats are set later, in
        // StartAction.
        teacher = CombatController.Instance.CreateHero(12, address);
        var monster = CombatController.Instance.CreateMonster(104, MapController.Instance.GetItem(1, 3), true);
        // The monster is given fixed stats so the scripted fight plays out the same way every
        // time.
        monster.hp = monster.maxHp = 101;
        monster.maxShd = 0;
        monster.atk = 100;
        monster.pow = 0;
        monster.arm = 0;
        monster.res = 0;
        var fightUI = GameObject.Find("BGCanvas/FightPanel").GetComponent<FightUI>();
        // Each click on the fight panel's start button launches StartAction and switches off the
        // openCondition toggle.
        fightUI.start.onClick.AddListener(() =>
        {
            StartCoroutine(StartAction());
            fightUI.openCondition.isOn = false;
        });
    }

    private IEnumerator StartAction()
    {
        // Waits 1.4 seconds after the start click before the tray is replaced and the first step
        // runs.
        yield return new WaitForSeconds(1.4f);
        // Consuming four pieces and then adding four fixed ones gives the tray a known hand. Later
        // steps repeat this pattern.
        CollageController.Instance.Consume(4);
        CollageController.Instance.AddCollage(Collage.Heart);
        CollageController.Instance.AddCollage(Collage.Scroll);
        CollageController.Instance.AddCollage(Collage.Scroll);
        CollageController.Instance.AddCollage(Collage.Sword);
        teacher.hp = teacher.maxHp = 60;
        teacher.maxShd = 10;
        teacher.atk = 100;
        teacher.pow = 0;
        teacher.arm = 0;
        teacher.res = 0;
        // Runs step 0. From here on, progress depends on later NextAction calls.
        NextAction();
    }

    public void NextAction()
    {
        clickObj = null;
        sign.gameObject.SetActive(false);
        // Removes the previous highlight hole. A highlight step sets a new one if it needs it.
        RecoverShader();
        if (endAction != null)
        {
            endAction();
            endAction = null;
        }

        // Once every step has run, the battle is declared won and the panel hidden. CurrentAction
        // is not advanced here, so a later call repeats this branch.
        if (CurrentAction >= actions.Count)
        {

            CombatController.Instance.Win();
            guideUI.gameObject.SetActive(false);
            return;
        }

        // The step runs before the increment, so CurrentAction ends one past the step just run.
        actions[CurrentAction]();

        CurrentAction++;
    }

    public void LastAction()
    {
        sign.gameObject.SetActive(false);
        RecoverShader();
        if (endAction != null)
        {
            endAction();
            endAction = null;
        }

        // CurrentAction is one past the current step, so subtracting 2 reaches the step before it.
        // For example, CurrentAction 6 becomes 4, step 4 reruns, and the counter returns to 5.
        // With fewer than two steps run, the index is negative and the list indexer throws.
        CurrentAction -= 2;
        // Only one dialog is stepped back, whether or not the rerun step shows a dialog. Unlike
        // NextAction, clickObj is not cleared here.
        CurrentDialog--;
        actions[CurrentAction]();
        CurrentAction++;
    }

    public void NextDialog()
    {
        // Past the last dialog this returns silently, and whatever dialog was on screen stays.
        if(CurrentDialog>=dialogs.Count)
            return;
        guideUI.SetDialog(dialogs[CurrentDialog]);
        CurrentDialog++;
    }

    public void AddActions()
    {
        // The opening steps only advance the dialog.
        actions.Add(() =>
        {
            NextDialog();
        });
        // 进入页面，左上角提示
        actions.Add(() =>
        {
            NextDialog();
        });
        // 点击任意积木，右上角提示
        actions.Add(() =>
        {
            NextDialog();
        });
        // 点击人偶，下方提示
        actions.Add(() =>
        {
            NextDialog();
        });
        // 积木飞在人偶头顶上，左上角提示
        actions.Add(() =>
        {
            // Collage popup: the piece starts at five times its size at the panel centre, shrinks
            // to normal size in 0.4 seconds, then grows to 1.1 over 0.6 seconds. The same pattern
            // is repeated for Shield, Heart and Scroll.
            collage.localScale = Vector3.one * 5;
            collage.localPosition = Vector3.zero;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, "Sword",
                collage.GetComponentInChildren<RawImage>());
            collage.DOScale(Vector3.one, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                collage.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.6f).SetEase(Ease.Linear);
            });
            guideUI.IEShow();
            endAction = () =>
            {
                // DOKill(true) completes the running tweens instead of leaving them midway, and
                // then the saved position is restored.
                collage.DOKill(true);
                collage.localPosition = collagePos;
            };
        });
        //  teacher说了一些，提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
        // 开放右上角火球，提示右上角
        actions.Add(() =>
        {
            // Highlights a 60×60 hole over the cell, points the sign at it and makes it the click
            // target. The address here is still (0,0) from Start.
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 开放左下角，提示左下
        actions.Add(() =>
        {
            // From here, each highlight step fetches its cell by grid coordinates before
            // highlighting it.
            address = MapController.Instance.GetItem(0, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 开放怪物头部火球，提示火球
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(1, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // teacher发动攻击 说一些话，提示下方
        actions.Add(() =>
        {
            NextDialog();
            CollageController.Instance.Consume(4);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Sword);
            // When the player moves on, this recreates the teacher at (0,0), unlocks the tray,
            // resets the teacher's stats and heals the monster at (1,3) to full.
            endAction = () =>
            {
                address = MapController.Instance.GetItem(0, 0);
                teacher = CombatController.Instance.CreateHero(12, address);
                CollageController.Instance.UnLock();
                teacher.hp = teacher.maxHp = 60;
                teacher.maxShd = 10;
                teacher.atk = 100;
                teacher.pow = 0;
                teacher.arm = 0;
                teacher.res = 0;
                var item = MapController.Instance.GetItem(1, 3);
                item.Body.hp = item.Body.maxHp;
            };
        });
        // 第一关结束 提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
        //创建盾牌第二关 提示下方
        actions.Add(() =>
        {
            CollageController.Instance.Consume(4);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Shield);
            // The sword piece added last is the one the player must drag.
            var sword = CollageController.Instance.AddCollage(Collage.Sword);
            dragObj = sword.gameObject;
            var collageBottom = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/CollageBottom").transform;
            // A wide 550×70 hole covers the whole tray strip rather than a single cell.
            SetShader(550, 70, collageBottom.position);
            // The main sign points at the tray's fourth child (index 3).
            SetSignAni(collageBottom.GetChild(3).position);
            // A cloned second sign bounces over the tray's first child. Its tween is not held in
            // signTw, so SetSignAni does not stop it. The cleanup destroys the clone.
            var dropSign = Instantiate(sign, sign.transform.parent);
            // As in SetSignAni, the 50-unit offset is divided by scale.
            dropSign.position = collageBottom.GetChild(0).position + new Vector3(0, 50, 0) / scale;
            dropSign.gameObject.SetActive(true);
            dropSign.DOBlendableMoveBy(new Vector3(0, 50, 0) / scale, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            endAction = () =>
            {
                dragObj = null;
                Destroy(dropSign.gameObject);
            };
        });
        // 高亮右上角人偶和怪物，提示响应说话 下方
        actions.Add(() =>
        {
            NextDialog();
        });
        // 点击左上角，提示左上角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(0, 0);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 开放左下角，提示左下角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(0, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 开放右上角人偶，提示右上角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(1, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(() =>
        {
            NextDialog();
        });
        // teacher反击 提示下方
        actions.Add(() =>
        {
            NextDialog();
            // Calls the teacher's ReAction, zeroes its shield and restocks the tray. A second
            // monster with the same fixed stats is placed at (4,3).
            teacher.ReAction();
            teacher.shd = 0;
            CollageController.Instance.Consume(4);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Sword);
            var monster = CombatController.Instance.CreateMonster(104, MapController.Instance.GetItem(4, 3), true);
            monster.hp = monster.maxHp = 101;
            monster.shd = 0;
            monster.atk = 100;
            monster.pow = 0;
            monster.arm = 0;
            monster.res = 0;
        });
        // 弹出收集到盾牌的框框，提示下方
        actions.Add(() =>
        {
            collage.localScale = Vector3.one * 5;
            collage.localPosition = Vector3.zero;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, "Shield",
                collage.GetComponentInChildren<RawImage>());
            collage.DOScale(Vector3.one, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                collage.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.6f).SetEase(Ease.Linear);
            });
            guideUI.IEShow();
            endAction = () =>
            {
                collage.DOKill(true);
                collage.localPosition = collagePos;
            };
        });
        // 点击teacher的说话气泡，提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
        // teacher被攻击后说话，且反伤怪物，提示火球的攻击区域
        actions.Add(() =>
        {
            NextDialog();
            teacher.ReAction();
            teacher.shd = 0;
        });
        // teacher被攻击第二次 亮左上角，提示左上角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(0, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // teacher被怪物双重攻击 亮右上腿部，提示右上腿部
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(3, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // teacher自身攻击可以防御下局队友的火球 亮右下角，提示右下角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(4, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 降血继续受伤，提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
        // 创建盾牌掩护队友 提示下方
        actions.Add(() =>
        {
            NextDialog();
            CollageController.Instance.Consume(4);
            CollageController.Instance.AddCollage(Collage.Shield);
            CollageController.Instance.AddCollage(Collage.Shield);
            CollageController.Instance.AddCollage(Collage.Shield);
            CollageController.Instance.AddCollage(Collage.Shield);
            endAction = () =>
            {
                address = MapController.Instance.GetItem(0, 3);
                // This time the teacher is recreated at (0,3). That cell stays in address and is
                // reused by the next step.
                teacher = CombatController.Instance.CreateHero(12, address);
                CollageController.Instance.UnLock();
                teacher.hp = teacher.maxHp = 60;
                teacher.maxShd = 10;
                teacher.atk = 100;
                teacher.pow = 0;
                teacher.arm = 0;
                teacher.res = 0;
                var item = MapController.Instance.GetItem(4, 3);
                item.Body.hp = item.Body.maxHp;
            };
        });
        // 高亮左上角，提示左上角
        actions.Add(() =>
        {
            // No cell is fetched here. Because NextAction runs the previous cleanup first, address
            // already holds (0,3).
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 高亮右上角；提示右上角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(3, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 高亮右下角；提示右下
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(4, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 自己死亡；提示下方
        actions.Add(() =>
        {
            NextDialog();
            endAction = () =>
            {
                // When the player moves on, the body at the last chosen cell, (4,3), is removed
                // from combat and its destroy coroutine is started.
                CombatController.Instance.RemoveOrganism(address.Body);
                StartCoroutine(address.Body._Destroy(false));
            };
        });
        // 教师说话，专业提升
        actions.Add(() =>
        {
            NextDialog();
        });
        // 弹出收集到爱心的框框，提示下方
        actions.Add(() =>
        {
            collage.localScale = Vector3.one * 5;
            collage.localPosition = Vector3.zero;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, "Heart",
                collage.GetComponentInChildren<RawImage>());
            collage.DOScale(Vector3.one, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                collage.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.6f).SetEase(Ease.Linear);
            });
            guideUI.IEShow();
            endAction = () =>
            {
                collage.DOKill(true);
                collage.localPosition = collagePos;
            };
        });
        // teacher通过积木提升 提示下方
        actions.Add(() =>
        {
            NextDialog();
            teacher.ReAction();
            CollageController.Instance.Consume(4);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Heart);
        });
        // 高亮右上角四肢，提示右上角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(3, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 高亮左下角四肢，左下角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(7, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // teacher点击右下角四肢 提示右下
        actions.Add(() =>
        {
            // Reuses (7,3) from the previous step.
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // teacher说话 提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
        // 又来个小怪物 提示BOSS
        actions.Add(() =>
        {
            NextDialog();
            // A monster with id 103 is created at cell (9,5).
            var bossAdd = MapController.Instance.GetItem(9, 5);
            CombatController.Instance.CreateMonster(103, bossAdd, true);
        });
        // 进行怪物无法攻击这条土豆 提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
        // 两条途径升级，提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
        actions.Add(() =>
        {
            NextDialog();
        });
        // 出力量卷轴，提示下方
        actions.Add(() =>
        {
            collage.localScale = Vector3.one * 5;
            collage.localPosition = Vector3.zero;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, "Scroll",
                collage.GetComponentInChildren<RawImage>());
            collage.DOScale(Vector3.one, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                collage.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.6f).SetEase(Ease.Linear);
            });
            guideUI.IEShow();
            endAction = () =>
            {
                collage.DOKill(true);
                collage.localPosition = collagePos;
            };
        });
        // teacher通过buff提升，提示下方
        actions.Add(() =>
        {
            NextDialog();
            teacher.ReAction();
            // This restock consumes and adds five pieces instead of four.
            CollageController.Instance.Consume(5);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Scroll);
        });
        // 点击能量条，提示下方
        actions.Add(() =>
        {
            // The energy bar's world position is cast to Vector4 for SetShader. The hole is
            // larger, at 80×80, and no clickObj is set for this step.
            var pos = (Vector4)GameObject.Find("BGCanvas/FightPanel/AllObject/Energy").transform.position;
            SetShader(80, 80, pos);
            SetSignAni(pos);
            guideUI.IEShow();
        });
        // 点击右上角四肢，提示右上角
        actions.Add(() =>
        {
            // Reuses (7,3), which was last set two steps earlier.
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 点击左上角，提示左上角
        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(2, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
        });
        // 点击四周四肢 提示四周
        actions.Add(() =>
        {
            // Reuses (2,3) from the previous step and adds 100 energy.
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            clickObj = address.gameObject;
            CombatController.Instance.AddEnergy(100);
        });
        // 下线，提示下方
        actions.Add(() =>
        {
            NextDialog();
        });
    }

    public void AddDialogs()
    {
        // Dialog texts come from the localizer under the keys GUIDE_2_1 to GUIDE_2_24, in order.
        // Every entry passes 12 as its first argument, the same number as the hero id given to
        // CreateHero, except entry 20, which passes 2.
        var codePrefix = "GUIDE_2_";
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}1")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}2")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}3")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}4")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}5")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}6")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}7")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}8")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}9")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}10")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}11")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}12")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}13")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}14")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}15")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}16")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}17")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}18")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}19")));
        dialogs.Add(new GuideDialog(2, Localizer.GetText($"{codePrefix}20")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}21")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}22")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}23")));
        dialogs.Add(new GuideDialog(12, Localizer.GetText($"{codePrefix}24")));
    }

    public void SetSignAni(Vector3 pos)
    {
        // Stops the previous bounce loop first, so repeated calls don't stack tweens on the same
        // sign.
        signTw.Kill(false);
        sign.gameObject.SetActive(true);
        // The 50-unit canvas offset is divided by scale to get world units. With a scale of 108,
        // the sign sits about 0.46 world units above the target.
        sign.position = pos + new Vector3(0, 50, 0) / scale;
        // Moves the sign up by the same offset and back again, looping forever (-1 loops, yoyo).
        signTw = sign.DOBlendableMoveBy(new Vector3(0, 50, 0) / scale, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    public void SetShader(float width, float height, Vector4 pos)
    {
        material.SetFloat("_Ellipse", 2000);
        material.SetFloat("_Width", width);
        material.SetFloat("_Height", height);
        // Takes the target relative to the camera's Awake position, then converts it to canvas
        // units. For example, x 2 and y 1 with the camera at x 0 and y 0 and a scale of 108 gives
        // a centre of (216, 108).
        pos -= initPos;
        pos *= scale;
        material.SetVector("_Center", pos);
    }

    public void RecoverShader()
    {
        // A zero width and height close the hole. _Ellipse is left at the value SetShader wrote.
        material.SetFloat("_Width", 0);
        material.SetFloat("_Height", 0);
        material.SetVector("_Center", Vector4.zero);
    }
}
