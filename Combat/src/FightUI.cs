/*
 * Combat screen controller. Start waits until the combat controller is initialized, loads the
 * saved settings, applies the grid setting, hides the battle widgets behind the start button and
 * builds the win and loss text. StartCombat then reveals the widgets, starts the fight and opens
 * the boss guide the first time a boss fight is entered. The other methods show timed error
 * messages, slide the condition panel, switch the operation panel between two scales, and leave
 * combat to the scene chosen by GameManager.CombatBackPos.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class FightUI : BaseUI
{
    public GameObject allObject;
    public Text energyError;
    public Text techError;
    public Button open;//打开操作面板
    public Button set;//打开菜单
    public Combat.GameSetting setting; //菜单
    public Button openGuide;//打开首领指南
    public Combat.BossGuide bossGuide;//首领指南
    public Transform operate;//操作面板
    public GameObject operateGo;
    /// <summary>
    /// Collapsed scale of the operation panel; OpenOperate switches between this and full size.
    /// </summary>
    private Vector3 operateVector = new Vector3(0.4f, 0.4f, 1f);
    public Button back;//返回
    public Text conditions;//胜败条件
    public Text conditionChild;//胜利条件
    public Toggle openCondition;
    /// <summary>
    /// Resting y of the conditions text; together with height, the distance it slides when opened,
    /// both are set in Start.
    /// </summary>
    private float startY;
    private float height;
    public Button start;
    public Combat.BossSkill.BossGuidSkill bossSkillInfo;

    public Combat.SetData SetData { get; set; }

    private void Awake()
    {
        open.onClick.AddListener(OpenOperate);
        openCondition.onValueChanged.AddListener(OpenCondition);
        start.onClick.AddListener(StartCombat);
        back.onClick.AddListener(Back);
        set.onClick.AddListener(OpenSet);
        openGuide.onClick.AddListener(OpenGuide);
    }

    private IEnumerator Start()
    {
        // Everything below reads combat controller state, so this waits frame by frame until
        // initialization completes.
        yield return new WaitUntil(() =>
        {
            return Singleton<Combat.CombatController>.Instance.Initialized;
        });

        // SetData stays null until this point, so handlers that read it, as OverTurn does, rely on
        // this having run.
        SetData = GameManager.Instance.ReadData<Combat.SetData>("SetGame");
        Singleton<Combat.MapController>.Instance.EditGrid(SetData.isShowGrid);

        //设置启动
        allObject.SetActive(false);
        start.gameObject.SetActive(true);
        SetCondition();
        startY = conditions.transform.localPosition.y;
        // preferredHeight depends on the text, so SetCondition must run before this.
        height = conditions.preferredHeight-25;//将空白舍去
        // Turning the toggle on fires OpenCondition(true) when the value changes, which slides the
        // conditions panel down at startup.
        openCondition.isOn = true;
    }

    private void Update()
    {
        // Escape toggles the operation panel just as the open button does.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OpenOperate();
        }
    }

    public void SetCondition()
    {
        StringBuilder stringBuilder = new StringBuilder(10);
        bool isWin = false;

        // 胜利条件
        stringBuilder.AppendFormat("\n <size=25><color={0}>{1}</color></size>\n","#FFB32BFF",Localizer.GetText("GLOBAL_CONDITION_WIN")+"：");
        // A KillEnermy of 0 gives the kill-all-enemies condition, and a positive value is the id
        // of one monster to kill.
        if (Singleton<Combat.CombatController>.Instance.KillEnermy == 0)
        {
            isWin = true;
            stringBuilder.AppendFormat("   {0}\n", Localizer.GetText("GLOBAL_CONDITION_KILLALLENEMY"));
        }

        if (Singleton<Combat.CombatController>.Instance.KillEnermy > 0)
        {
            isWin = true;
            View.VMonster monster = GameManager.Instance.GetMonster(Singleton<Combat.CombatController>.Instance.KillEnermy);
            stringBuilder.AppendFormat("   {0}\n", string.Format(Localizer.GetText("GLOBAL_CONDITION_KILLENEMY"), monster.name));
        }

        if (Singleton<Combat.CombatController>.Instance.KillBoss)
        {
            isWin = true;
            stringBuilder.AppendFormat("   {0}\n", Localizer.GetText("GLOBAL_CONDITION_KILLBOSS"));
        }

        if (Singleton<Combat.CombatController>.Instance.HeroLeave)
        {
            isWin = true;
            stringBuilder.AppendFormat("   {0}\n", Localizer.GetText("GLOBAL_CONDITION_HEROLEAVE"));
        }

        if (Singleton<Combat.CombatController>.Instance.WinRound > 0)
        {
            isWin = true;
            stringBuilder.AppendFormat("   {0}\n", string.Format(Localizer.GetText("GLOBAL_CONDITION_WINROUND"), Singleton<Combat.CombatController>.Instance.WinRound));
        }

        // Falls back to the default win text only if no condition above matched, e.g. a negative
        // KillEnermy with every other flag off.
        if (!isWin)
        {
            stringBuilder.AppendFormat("   {0}\n", Localizer.GetText("GLOBAL_CONDITION_WINDEFULT"));
        }

        // 失败条件
        bool isLoss = false;
        stringBuilder.AppendFormat(" <size=25><color={0}>{1}</color></size>\n", "#EA2136FF", Localizer.GetText("GLOBAL_CONDITION_LOSS") + "：");
        // KilledHero follows the same pattern: 0 lists all heroes dying, and a positive value
        // names one hero looked up by id.
        if (Singleton<Combat.CombatController>.Instance.KilledHero == 0)
        {
            isLoss = true;
            stringBuilder.AppendFormat("   {0}\n", Localizer.GetText("GLOBAL_CONDITION_HEROALLDIE"));
        }

        if (Singleton<Combat.CombatController>.Instance.KilledHero > 0)
        {
            isLoss = true;
            View.VHero hero = GameManager.Instance.GetHero(Singleton<Combat.CombatController>.Instance.KilledHero);
            stringBuilder.AppendFormat("   {0}\n", string.Format(Localizer.GetText("GLOBAL_CONDITION_HERODIE"), hero.name));
        }

        if (Singleton<Combat.CombatController>.Instance.KilledArmy > 0)
        {
            isLoss = true;
            View.VMonster monster = GameManager.Instance.GetMonster(Singleton<Combat.CombatController>.Instance.KilledArmy);
            stringBuilder.AppendFormat("   {0}\n", string.Format(Localizer.GetText("GLOBAL_CONDITION_ARMYDIE"), monster.name));
        }

        if (Singleton<Combat.CombatController>.Instance.LoseRound > 0)
        {
            isLoss = true;
            stringBuilder.AppendFormat("   {0}\n", string.Format(Localizer.GetText("GLOBAL_CONDITION_LOSEROUND"), Singleton<Combat.CombatController>.Instance.LoseRound));
        }

        if (!isLoss)
        {
            stringBuilder.AppendFormat("   {0}\n", Localizer.GetText("GLOBAL_CONDITION_LOSSDEFULT"));
        }

        stringBuilder.Append("\n");
        conditions.text = stringBuilder.ToString();
        conditionChild.text = stringBuilder.ToString();
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public void StartCombat()
    {
        allObject.SetActive(true);
        start.gameObject.SetActive(false);
        Singleton<Combat.CombatController>.Instance.StartCombat();

        if (Singleton<Combat.CombatController>.Instance.boss != null)
        {
            //引导界面
            UIFirstData uiFirstData = GameManager.Instance.ReadData<UIFirstData>("BossFirst");
            // Saving false right after opening means the guide opens by itself only on the first
            // boss fight.
            if (uiFirstData.isFirst)//如果首次进入
            {
                OpenGuide();
                GameManager.Instance.SaveData<UIFirstData>("BossFirst", new UIFirstData(false));

            }
        }
    }

    public void EnergyError(string error)
    {
        StartCoroutine(ShowEnergy(error));
    }

    /// <summary>
    /// Shows the message for two seconds, then clears it.
    /// </summary>
    IEnumerator ShowEnergy(string error)
    {
        energyError.text = error;
        yield return new WaitForSeconds(2f);
        energyError.text = string.Empty;
    }

    public void TechError(string error)
    {
        StartCoroutine(ShowTech(error));
    }

    IEnumerator ShowTech(string error)
    {
        techError.text = error;
        yield return new WaitForSeconds(2f);
        techError.text = string.Empty;
    }

    public void OpenCondition(bool isOpen)
    {
        // The toggle is hidden during the 0.2 s slide so it cannot be clicked again mid-tween,
        // then shown again with its arrow rotated.
        openCondition.gameObject.SetActive(false);
        if (isOpen)
        {
            // Opening slides the text down by height from startY, and closing returns it to
            // startY.
            conditions.transform.DOLocalMoveY(startY - height, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                openCondition.gameObject.SetActive(true);
                openCondition.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            });
        }
        else
        {
            conditions.transform.DOLocalMoveY(startY, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                openCondition.gameObject.SetActive(true);
                openCondition.transform.localEulerAngles = Vector3.zero;
            });
        }
    }

    public void OpenOperate()
    {
        // Because the check uses exact equality, a press during the 0.2 s scale tween matches
        // neither state and is ignored.
        if (operate.localScale == Vector3.one)
        {
            //关闭
            operateGo.SetActive(false);
            operate.DOScale(operateVector, 0.2f);
            return;
        }

        if (operate.localScale == operateVector)
        {
            //打开
            operateGo.SetActive(true);
            operate.DOScale(Vector3.one, 0.2f);
            return;
        }

    }

    public void Back()
    {
        // Exit runs only on confirmation.
        Singleton<TipsManager>.Instance.ShowConfirm("逃跑将无法得到任何奖励！是否确认？", null, Exit);
    }

    public void Exit()
    {
        // 回地图
        if (GameManager.Instance.CombatBackPos == 0)
        {
            Singleton<UIProgress>.Instance.LoadScene("Map");
        }
        // 回村庄
        else if (GameManager.Instance.CombatBackPos == 1)
        {
            Singleton<UIProgress>.Instance.LoadScene("Village");
        }
        // 回试炼
        else if (GameManager.Instance.CombatBackPos == 2)
        {
            Singleton<UIProgress>.Instance.LoadScene("Scenes/Trial/Main");
        }
    }

    public void OpenSet()
    {
        setting.gameObject.SetActive(true);
    }

    public void OpenGuide()
    {
        bossGuide.gameObject.SetActive(true);
    }
}
