using System;
using System.Collections;
using System.Collections.Generic;
using Combat;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 引导控制器类
/// </summary>
public class Guide1Controller : Singleton<Guide1Controller>
{
    private Action endAction;
    public Guide1Panel guideUI;
    private Material material;
    private Transform sign;
    private GameObject flag;
    private Hero teacher;
    private Item address;
    private Tweener signTw;

    private int CurrentAction = 0;
    private int CurrentDialog = 0;
    private List<Action> actions = new List<Action>();
    private List<GuideDialog> dialogs = new List<GuideDialog>();

    private float scale = 1;
    private Vector4 initPos;

    public GameObject ClickObj
    {
        get;
        private set;
    }

    private void Awake()
    {
        material = guideUI.GetComponent<Image>().material;
        sign = transform.Find("Sign");
        flag = transform.Find("Flag").gameObject;
        AddDialogs();
        AddActions();
        GetComponent<Canvas>().worldCamera = Camera.main;

        scale = (transform as RectTransform).sizeDelta.y / Camera.main.orthographicSize / 2;
        initPos = Camera.main.transform.position;
    }

    private IEnumerator Start()
    {
        guideUI.gameObject.SetActive(false);
        yield return new WaitUntil(() => { return CombatController.Instance.Initialized; });
        address = MapController.Instance.GetItem(3, 3);
        teacher = CombatController.Instance.CreateHero(36, address);
        teacher.hp = teacher.maxHp = 200;
        FightUI fightUI = GameObject.Find("BGCanvas/FightPanel").GetComponent<FightUI>();
        fightUI.start.onClick.AddListener(() =>
        {
            StartCoroutine(StartAction());
            fightUI.openCondition.isOn = false;
        });
    }

    /// <summary>
    /// 开始行为
    /// </summary>
    private IEnumerator StartAction()
    {
        yield return new WaitForSeconds(1.4f);
        CollageController.Instance.Consume(4);
        CollageController.Instance.AddCollage(Collage.Heart);
        CollageController.Instance.AddCollage(Collage.Sword);
        NextAction();
    }

    /// <summary>
    /// 下一个行为
    /// </summary>
    public void NextAction()
    {
        ClickObj = null;
        sign.gameObject.SetActive(false);
        RecoverShader();
        if (endAction != null)
        {
            endAction();
            endAction = null;
        }

        if (CurrentAction >= actions.Count)
        {
            CombatController.Instance.Win();
            guideUI.gameObject.SetActive(false);
            return;
        }
        actions[CurrentAction]();
        CurrentAction++;
    }

    /// <summary>
    /// 下一个对话
    /// </summary>
    public void NextDialog()
    {
        if (CurrentDialog >= dialogs.Count)
        {
            return;
        }
        guideUI.SetDialog(dialogs[CurrentDialog]);
        CurrentDialog++;
    }

    /// <summary>
    /// 添加动作
    /// </summary>
    public void AddActions()
    {
        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            guideUI.IEShow();
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            SetShader(300, 300, address.transform.position);
            guideUI.IEShow();

            List<Item> moveItems = MapController.Instance.MoveItems;
            for (int i = 0; i < moveItems.Count; i++)
            {
                moveItems[i].transform.Find("Blue").DOScale(1.2f, 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }

            endAction = () =>
            {
                for (int i = 0; i < moveItems.Count; i++)
                {
                    moveItems[i].transform.Find("Blue").DOKill();
                    moveItems[i].transform.Find("Blue").DOScale(1f, 0.4f);

                }
            };
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            SetShader(300, 300, address.transform.position);
            guideUI.IEShow();

            List<Item> edgeItems = MapController.Instance.EdgeItems;
            for (int i = 0; i < edgeItems.Count; i++)
            {
                edgeItems[i].redGO.transform.DOScale(1.2f, 0.4f).SetLoops(-1, LoopType.Yoyo);
            }

            endAction = () =>
            {
                for (int i = 0; i < edgeItems.Count; i++)
                {
                    edgeItems[i].redGO.transform.DOKill();
                    edgeItems[i].redGO.transform.DOScale(1f, 0.4f);
                }
            };
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(5, 2);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            NextDialog();
            address = MapController.Instance.GetItem(5, 3);
            SetFlag(true, address.transform.position);
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(3, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(5, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
            endAction = () =>
            {
                SetFlag(false, Vector3.zero);
            };
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            Vector4 pos = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/CollagePanel").transform.position;
            SetShader(550, 70, pos);
            SetSignAni(pos);
            guideUI.IEShow();
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            ClickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/Over");
            SetShader(120, 60, ClickObj.transform.position);
            SetSignAni(ClickObj.transform.position);
            endAction = () =>
            {
                CombatController.Instance.EndYourTurn();
            };
        });

        actions.Add(() =>
        {
            StartCoroutine(EndTurn1());
            endAction = () =>
            {
                SetFlag(true, MapController.Instance.GetItem(2, 5).transform.position);
            };
        });

        actions.Add(() =>
        {
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(2, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(2, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            ClickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/Over");
            SetShader(120, 60, ClickObj.transform.position);
            SetSignAni(ClickObj.transform.position);
            endAction = () =>
            {
                CombatController.Instance.EndYourTurn();
            };
        });

        actions.Add(() =>
        {
            StartCoroutine(EndTurn2());
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(2, 5);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
            endAction = () =>
            {
                SetFlag(false, Vector3.zero);
            };
        });

        actions.Add(() =>
        {
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            ClickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/Over");
            SetShader(120, 60, ClickObj.transform.position);
            SetSignAni(ClickObj.transform.position);
            endAction = () =>
            {
                CombatController.Instance.EndYourTurn();
            };
        });

        actions.Add(() =>
        {
            StartCoroutine(EndTurn3());
        });

        actions.Add(() =>
        {
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(5, 5);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
            endAction = () =>
            {
                SetFlag(false, Vector3.zero);
            };
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(5, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            ClickObj = GameObject.Find("BGCanvas/FightPanel/AllObject/Bottom/Over");
            SetShader(120, 60, ClickObj.transform.position);
            SetSignAni(ClickObj.transform.position);
            endAction = () =>
            {
                CombatController.Instance.EndYourTurn();
            };
        });

        actions.Add(() =>
        {
            StartCoroutine(EndTurn4());
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(5, 5);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            address = MapController.Instance.GetItem(5, 3);
            SetShader(60, 60, address.transform.position);
            SetSignAni(address.transform.position);
            ClickObj = address.gameObject;
        });

        actions.Add(() =>
        {
            NextDialog();
        });

        actions.Add(() =>
        {
            NextDialog();
        });
    }

    /// <summary>
    /// 添加对话
    /// </summary>
    public void AddDialogs()
    {
        string codePrefix = "GUIDE_1_";
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 1)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 2)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 3)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 4)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 5)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 6)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 7)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 8)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 9)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 10)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 11)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 12)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 13)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 14)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 15)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 16)));
        dialogs.Add(new GuideDialog(36, Localizer.GetText(codePrefix + 17)));
    }

    /// <summary>
    /// 结束你的回合1
    /// </summary>
    public IEnumerator EndTurn1()
    {
        guideUI.gameObject.SetActive(false);
#if UNITY_EDITOR
        float time = 0.2f;
#else
        float time = 2.8f;
#endif
        yield return new WaitForSeconds(time);
        guideUI.gameObject.SetActive(true);
        NextDialog();
    }

    /// <summary>
    /// 结束你的回合2
    /// </summary>
    public IEnumerator EndTurn2()
    {
        guideUI.gameObject.SetActive(false);
        Canvas canvas = flag.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "UI";
        canvas.sortingOrder = 5;

#if UNITY_EDITOR
        float time = 0.2f;
#else
        float time = 2.8f;
#endif
        yield return new WaitForSeconds(time);
        guideUI.gameObject.SetActive(true);
        Destroy(canvas);
        address = MapController.Instance.GetItem(2, 3);
        SetShader(60, 60, address.transform.position);
        SetSignAni(address.transform.position);
        ClickObj = address.gameObject;
    }

    /// <summary>
    /// 结束你的回合3
    /// </summary>
    public IEnumerator EndTurn3()
    {
        guideUI.gameObject.SetActive(false);
#if UNITY_EDITOR
        float time = 0.2f;
#else
        float time = 2.8f;
#endif
        yield return new WaitForSeconds(time);
        guideUI.gameObject.SetActive(true);
        NextDialog();
        SetFlag(true, MapController.Instance.GetItem(5, 5).transform.position);
        CombatController.Instance.CreateMonster(108, MapController.Instance.GetItem(5, 3), true);
    }

    /// <summary>
    /// 结束你的回合4
    /// </summary>
    public IEnumerator EndTurn4()
    {
        guideUI.gameObject.SetActive(false);
#if UNITY_EDITOR
        float time = 0.2f;
#else
        float time = 2.8f;
#endif
        yield return new WaitForSeconds(time);
        guideUI.gameObject.SetActive(true);
        NextDialog();
    }

    /// <summary>
    /// 设置旗子
    /// </summary>
    /// <param name="isShow">是否显示</param>
    /// <param name="pos">位置</param>
    public void SetFlag(bool isShow, Vector3 pos)
    {
        flag.SetActive(isShow);
        if (isShow)
        {
            flag.transform.position = pos;
        }
    }

    /// <summary>
    /// 设置关注标志动画
    /// </summary>
    public void SetSignAni(Vector3 pos)
    {
        if (signTw != null)
        {
            signTw.Kill();
        }
        sign.gameObject.SetActive(true);
        sign.position = pos + new Vector3(0, 50f, 0) / scale;
        signTw = sign.DOBlendableMoveBy(new Vector3(0, 50f) / scale, 0.4f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// 设置Shader值
    /// </summary>
    public void SetShader(float width, float height, Vector4 pos)
    {
        material.SetFloat("_Ellipse", 2000);
        material.SetFloat("_Width", width);
        material.SetFloat("_Height", height);
        pos = pos - initPos;
        pos = pos * scale;
        material.SetVector("_Center", pos);
    }

    /// <summary>
    /// 恢复Shader值
    /// </summary>
    public void RecoverShader()
    {
        material.SetFloat("_Width", 0);
        material.SetFloat("_Height", 0);
        material.SetVector("_Center", Vector4.zero);
    }
}
