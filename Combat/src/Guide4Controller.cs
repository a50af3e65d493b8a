/*
 * Runs a scripted tutorial battle as a fixed list of steps. Awake fills the dialog list and the
 * step list. Start waits for combat to initialize, places a hero at map cell (0, 0) and hooks the
 * fight panel's start button, after which StartAction deals a fixed hand and runs the first step.
 * Each step shows the next dialog line, spawns a unit with fixed stats, or masks the screen around
 * one target and bounces a pointer sign over it while storing that target in clickObj or dragObj.
 * Guide4Panel reads those fields to decide which input passes through, then calls NextAction or
 * LastAction to move the step counter, and an optional endAction runs once when a step is left.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Newtonsoft.Json;
using Combat;

public class Guide4Controller : Singleton<Guide4Controller>
{
    /// <summary>
    /// Ordered tutorial steps, where CurrentAction indexes the next one to run, so the order of the
    /// Add calls in AddActions is the script order.
    /// </summary>
    public List<Action> actions = new List<Action>();
    /// <summary>
    /// Lines shown in order by NextDialog, where entry k holds the text for localization key
    /// GUIDE_4_{k+1}.
    /// </summary>
    public List<GuideDialog> dialogs = new List<GuideDialog>();
    /// <summary>
    /// Cleanup for the current step, run once and cleared by NextAction or LastAction before
    /// another step starts.
    /// </summary>
    public Action endAction;
    public Guide4Panel guideUI;
    [HideInInspector]
    public GameObject clickObj;
    [HideInInspector]
    public GameObject dragObj;
    /// <summary>
    /// Mask material taken from the guide panel's Image; SetShader and RecoverShader write its
    /// properties, so it must be read in Awake before any step runs.
    /// </summary>
    Material material;
    /// <summary>
    /// Hero whose stats the script sets; a later step replaces it with a second hero, and the first
    /// is not touched again.
    /// </summary>
    Hero teacher;
    Transform sign;
    /// <summary>
    /// Map cell of the current click target, reused by every step that highlights a cell.
    /// </summary>
    Item address;
    Tweener signTw;
    /// <summary>
    /// Drop check made on pointer up: 1 expects the card to end under Discards, -1 expects it back
    /// under Collages with five children, and 0 checks nothing.
    /// </summary>
    [HideInInspector]
    public int dragSide;

    /// <summary>
    /// After a step runs this points one past it, which is why LastAction subtracts 2 to reach the
    /// step before.
    /// </summary>
    int CurrentAction;
    int CurrentDialog;
    /// <summary>
    /// Canvas units per world unit, used to convert between the overlay canvas and world positions.
    /// </summary>
    float scale = 1;
    /// <summary>
    /// Camera position at load; SetShader measures mask centers from it.
    /// </summary>
    Vector4 initPos;
    void Awake()
    {
        material = guideUI.GetComponent<Image>().material;
        sign = transform.Find("Sign");
        AddDialogs();
        AddActions();
        // Renders the canvas with the main camera so its size tracks the camera view, which the
        // scale below relies on.
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Canvas height over the camera's full visible height; for example a 1080-high canvas and
        // orthographic size 5 give 1080 / 5 / 2 = 108 canvas units per world unit.
        scale = (transform as RectTransform).sizeDelta.y / Camera.main.orthographicSize / 2;
        initPos = Camera.main.transform.position;
    }
    IEnumerator Start()
    {
        guideUI.gameObject.SetActive(false);
        // Hero and map lookups need the combat controller ready, so setup waits for its
        // Initialized flag.
        yield return new WaitUntil(() => CombatController.Instance.Initialized);
        address = MapController.Instance.GetItem(0, 0);
        teacher = CombatController.Instance.CreateHero(12, address);
        FightUI fightUI = GameObject.Find("BGCanvas/FightPanel").GetComponent<FightUI>();
        // The guide only starts when the player presses start; each press starts a new StartAction
        // coroutine and turns the openCondition toggle off.
        fightUI.start.onClick.AddListener(delegate ()
        {
            StartCoroutine(StartAction());
            fightUI.openCondition.isOn = false;
        });
    }
    IEnumerator StartAction()
    {
        // Waits 1.4 s before dealing, then sets up four fixed cards and a hero with 61 hp, no
        // shield, 100 atk and zero pow, arm and res, so the scripted fights play out the same each
        // time.
        yield return new WaitForSeconds(1.4f);
        CollageController.Instance.Consume(4);
        CollageController.Instance.AddCollage(Collage.Heart);
        CollageController.Instance.AddCollage(Collage.Scroll);
        CollageController.Instance.AddCollage(Collage.Scroll);
        CollageController.Instance.AddCollage(Collage.Sword);
        teacher.hp = teacher.maxHp = 61;
        teacher.maxShd = 0;
        teacher.atk = 100;
        teacher.pow = 0;
        teacher.arm = 0;
        teacher.res = 0;
        NextAction();
    }
    public void NextAction()
    {
        // Cleared first so the old target stops receiving clicks even if the next step sets none.
        clickObj = null;
        sign.gameObject.SetActive(false);
        RecoverShader();
        // Cleanup runs before the next step so it can't undo state the new step sets, such as
        // dragObj.
        if (endAction != null)
        {
            endAction();
            endAction = null;
        }
        // Past the last step the battle is won and the guide hidden.
        if (CurrentAction >= actions.Count)
        {
            CombatController.Instance.Win();
            guideUI.gameObject.SetActive(false);
            return;
        }
        // The step runs before the counter moves, so while it runs CurrentAction still equals its
        // own index.
        actions[CurrentAction]();
        ++CurrentAction;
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
        // Reruns the step before the one just run: after step k ran CurrentAction is k+1, so a
        // failed drag in step 7 reruns step 6, which redeals the card and calls NextDialog;
        // stepping CurrentDialog back by one makes that call show the same line again.
        CurrentAction -= 2;
        CurrentDialog -= 1;
        actions[CurrentAction]();
        ++CurrentAction;
    }
    public void NextDialog()
    {
        // Past the last line nothing is shown and the index stays put.
        if (CurrentDialog >= dialogs.Count)
            return;
        guideUI.SetDialog(dialogs[CurrentDialog]);
        ++CurrentDialog;
    }
    public void AddActions()
    {
        // Steps 0 and 1 only advance the dialog; step 2 also spawns monster 108 at cell (1, 3)
        // with 100 hp and 100 atk and no shield or defenses.
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
            Monster m = CombatController.Instance.CreateMonster(108, MapController.Instance.GetItem(1, 3), true);
            m.hp = m.maxHp = 100;
            m.shd = 0;
            m.atk = 100;
            m.pow = 0;
            m.arm = 0;
            m.res = 0;
        });
        // Steps 3 to 5 require three clicks in turn: the hero's cell (0, 0), then (0, 3), then the
        // monster's cell (1, 3); each is masked with a 60 by 60 window.
        actions.Add(delegate ()
        {
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(0, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(1, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        // Redeals a single sword and marks it draggable; dragSide 1 means the drop only counts if
        // the card ends under Discards.
        actions.Add(delegate ()
        {
            NextDialog();
            CollageController.Instance.Consume(4);
            dragObj = CollageController.Instance.AddCollage(Collage.Sword).gameObject;
            dragSide = 1;
        });
        // Masks an 800 by 80 strip over the hand and bounces the sign over the first card, then
        // clones the sign above the discard area to mark the drop spot; endAction destroys the
        // clone along with the step's drag state.
        actions.Add(delegate ()
        {
            Transform collageBottom = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/CollageBottom").transform;
            // Dividing by scale turns the 100-unit canvas offset into world units, because
            // SetShader multiplies by scale again.
            SetShader(800, 80, collageBottom.position + new Vector3(100, 0, 0) / scale);
            SetSignDoTween(collageBottom.GetChild(0).position);
            Transform discardBottom = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/DiscardBottom").transform;
            Transform dropSign = Instantiate(sign, sign.parent);
            dropSign.position = discardBottom.GetChild(1).position + new Vector3(0, 50, 0) / scale;
            dropSign.gameObject.SetActive(true);
            dropSign.DOBlendableMoveBy(new Vector3(0, 50, 0) / scale, 0.4f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            endAction = delegate ()
            {
                dragObj = null;
                dragSide = 0;
                Destroy(dropSign.gameObject);
            };
        });
        // Calls ReAction on the hero and spawns a second monster 108 at (6, 3) with the same fixed
        // stats as the first.
        actions.Add(delegate ()
        {
            NextDialog();
            teacher.ReAction();
            Monster m = CombatController.Instance.CreateMonster(108, MapController.Instance.GetItem(6, 3), true);
            m.hp = m.maxHp = 100;
            m.shd = 0;
            m.atk = 100;
            m.pow = 0;
            m.arm = 0;
            m.res = 0;
        });
        // Deals five cards with the sword last, moves the sword under Discards after destroying
        // the object at child 1 there, and sets dragSide -1 so the panel expects it dragged back
        // into the hand.
        actions.Add(delegate ()
        {
            NextDialog();
            CollageController.Instance.Consume(4);
            CollageController.Instance.AddCollage(Collage.Scroll);
            CollageController.Instance.AddCollage(Collage.Shield);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Heart);
            dragObj = CollageController.Instance.AddCollage(Collage.Sword).gameObject;
            Transform discards = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Discards").transform;
            if (discards.GetChild(1) != null)
                DestroyImmediate(discards.GetChild(1).gameObject);
            dragObj.transform.SetParent(discards);
            dragSide = -1;
        });
        // Same drop guidance as the first drag, but the sign bounces over the fifth card slot
        // (child 4).
        actions.Add(delegate ()
        {
            Transform collageBottom = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/CollageBottom").transform;
            SetShader(800, 80, collageBottom.position + new Vector3(100, 0, 0) / scale);
            SetSignDoTween(collageBottom.GetChild(4).position);
            Transform discardBottom = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/DiscardBottom").transform;
            Transform dropSign = Instantiate(sign, sign.parent);
            dropSign.position = discardBottom.GetChild(1).position + new Vector3(0, 50, 0) / scale;
            dropSign.gameObject.SetActive(true);
            dropSign.DOBlendableMoveBy(new Vector3(0, 50, 0) / scale, 0.4f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            endAction = delegate ()
            {
                dragObj = null;
                dragSide = 0;
                Destroy(dropSign.gameObject);
            };
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        // Three clicks in turn: (0, 3), then (5, 3), then the monster at (6, 3).
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(0, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(5, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(6, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        // Highlights the Tech button but sets no clickObj, so clicks on it are not passed through
        // at this step.
        actions.Add(delegate ()
        {
            Vector4 pos = GameObject.Find("BGCanvas/FightPanel/AllObject/Tech").transform.position;
            SetShader(100, 100, pos);
            SetSignDoTween(pos);
            guideUI.IEShow();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        // Calls ReAction on the hero again and deals a fixed hand of sword, shield, heart and
        // scroll.
        actions.Add(delegate ()
        {
            NextDialog();
            teacher.ReAction();
            CollageController.Instance.Consume(4);
            CollageController.Instance.AddCollage(Collage.Sword);
            CollageController.Instance.AddCollage(Collage.Shield);
            CollageController.Instance.AddCollage(Collage.Heart);
            CollageController.Instance.AddCollage(Collage.Scroll);
        });
        // The end-turn button Over becomes the click target; when the guide leaves this step,
        // endAction ends the player's turn and adds 100 tech.
        actions.Add(delegate ()
        {
            clickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/Over");
            SetShader(120, 60, clickObj.transform.position);
            SetSignDoTween(clickObj.transform.position);
            endAction = delegate ()
            {
                CombatController.Instance.EndYourTurn();
                CombatController.Instance.AddTech(100);
            };
        });
        actions.Add(delegate ()
        {
            // EndTurn1 runs as a coroutine, so this step returns at once and the next step waits
            // for the panel.
            StartCoroutine(EndTurn1());
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        // Three clicks in turn: (5, 3), then (7, 3), then (8, 3).
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(5, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(7, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(8, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        // Creates hero 14 at (8, 0) and calls UnLock on the card controller; teacher now refers to
        // this hero, which gets 100 hp and 200 atk.
        actions.Add(delegate ()
        {
            NextDialog();
            address = MapController.Instance.GetItem(8, 0);
            teacher = CombatController.Instance.CreateHero(14, address);
            CollageController.Instance.UnLock();
            teacher.hp = teacher.maxHp = 100;
            teacher.atk = 200;
            teacher.pow = 0;
            teacher.arm = 0;
            teacher.res = 0;
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        // Tech button is the click target here, followed by clicks on (8, 1) and (6, 1).
        actions.Add(delegate ()
        {
            clickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Tech");
            Vector4 pos = clickObj.transform.position;
            SetShader(100, 100, pos);
            SetSignDoTween(pos);
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(8, 1);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(6, 1);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
            // Grants 100 tech alongside the dialog line.
            CombatController.Instance.AddTech(100);
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        // Second use of the Tech button, followed by clicks on (7, 0) and (8, 3).
        actions.Add(delegate ()
        {
            clickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Tech");
            Vector4 pos = clickObj.transform.position;
            SetShader(100, 100, pos);
            SetSignDoTween(pos);
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(7, 0);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(8, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        // Three clicks in turn: (8, 0), then (8, 2), then (8, 3).
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(8, 0);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(8, 2);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(8, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        // End-turn click again; this time endAction only ends the turn and adds no tech.
        actions.Add(delegate ()
        {
            clickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/Over");
            SetShader(120, 60, clickObj.transform.position);
            SetSignDoTween(clickObj.transform.position);
            endAction = delegate ()
            {
                CombatController.Instance.EndYourTurn();
            };
        });
        actions.Add(delegate ()
        {
            StartCoroutine(EndTurn2());
        });
        // After EndTurn2 one more click on (8, 3), then three dialog steps; the next NextAction
        // finds no steps left and calls Win.
        actions.Add(delegate ()
        {
            address = MapController.Instance.GetItem(8, 3);
            SetShader(60, 60, address.transform.position);
            SetSignDoTween(address.transform.position);
            clickObj = address.gameObject;
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
        actions.Add(delegate ()
        {
            NextDialog();
        });
    }
    public void AddDialogs()
    {
        // Keys are built by string plus int concatenation, giving GUIDE_4_1 through GUIDE_4_30;
        // the first argument is stored as GuideDialog.id.
        string key = "GUIDE_4_";
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 1)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 2)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 3)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 4)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 5)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 6)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 7)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 8)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 9)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 10)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 11)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 12)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 13)));
        dialogs.Add(new GuideDialog(2, Localizer.GetText(key + 14)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 15)));
        dialogs.Add(new GuideDialog(2, Localizer.GetText(key + 16)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 17)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 18)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(key + 19)));
        dialogs.Add(new GuideDialog(2, Localizer.GetText(key + 20)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(key + 21)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(key + 22)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 23)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(key + 24)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 25)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 26)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 27)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 28)));
        dialogs.Add(new GuideDialog(14, Localizer.GetText(key + 29)));
        dialogs.Add(new GuideDialog(12, Localizer.GetText(key + 30)));
    }

    public IEnumerator EndTurn1()
    {
        // Hides the guide for 2.8 s, then shows the next line, deals a new hand and spawns monster
        // 103 at (8, 3) with 400 hp, no shield and 100 atk.
        guideUI.gameObject.SetActive(false);
        yield return new WaitForSeconds(2.8f);
        guideUI.gameObject.SetActive(true);
        NextDialog();
        CollageController.Instance.Consume(4);
        CollageController.Instance.AddCollage(Collage.Heart);
        CollageController.Instance.AddCollage(Collage.Shield);
        CollageController.Instance.AddCollage(Collage.Sword);
        CollageController.Instance.AddCollage(Collage.Scroll);
        Monster m = CombatController.Instance.CreateMonster(103, MapController.Instance.GetItem(8, 3), true);
        m.hp = m.maxHp = 400;
        m.maxShd = 0;
        m.atk = 100;
        m.pow = 0;
        m.arm = 0;
        m.res = 0;
    }
    public IEnumerator EndTurn2()
    {
        // After the same 2.8 s pause, highlights cell (8, 2) and makes it the click target.
        guideUI.gameObject.SetActive(false);
        yield return new WaitForSeconds(2.8f);
        guideUI.gameObject.SetActive(true);
        address = MapController.Instance.GetItem(8, 2);
        SetShader(60, 60, address.transform.position);
        SetSignDoTween(address.transform.position);
        clickObj = address.gameObject;
    }
    public void SetSignDoTween(Vector3 pos)
    {
        // Stops the previous bounce so only one tween drives the shared sign.
        signTw.Kill();
        sign.gameObject.SetActive(true);
        // Puts the sign 50 canvas units above the target, converted to world units, then loops it
        // 50 more up and back every 0.4 s.
        sign.position = pos + new Vector3(0, 50, 0) / scale;
        signTw = sign.DOBlendableMoveBy(new Vector3(0, 50, 0) / scale, 0.4f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
    public void SetShader(float width, float height, Vector4 pos)
    {
        // Sets the mask window size before its center.
        material.SetFloat("_Ellipse", 2000);
        material.SetFloat("_Width", width);
        material.SetFloat("_Height", height);
        // Converts a world position to canvas units relative to the camera at load; with scale
        // 108, a cell 1 world unit right of the camera gives a _Center x of 108.
        pos -= initPos;
        pos *= scale;
        material.SetVector("_Center", pos);
    }
    public void RecoverShader()
    {
        // Zero size and center clear the mask window between steps.
        material.SetFloat("_Width", 0);
        material.SetFloat("_Height", 0);
        material.SetVector("_Center", Vector4.zero);
    }
}
