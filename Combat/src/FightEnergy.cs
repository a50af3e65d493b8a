/*
 * Drives the energy gauge and its button. Fill sets the fill amount, the value text and the height
 * of four scrolling wave layers, and FixedUpdate scrolls those layers. CanClick greys the number
 * when the current hero's EnergySkill cannot activate, and EnergyClick fires that skill. Awake
 * hooks Fill to CombatController.EnergyChange and CanClick to the EnergyButton event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FightEnergy : MonoBehaviour
{
    FightUI fightUI;

    public Button skill;
    public Text num;
    public Image fill;
    public Transform back1;
    public Transform back2;
    public Transform front1;
    public Transform front2;

    /// <summary>
    /// startY is the empty-gauge height and allFill the full height span; a layer that scrolls past
    /// endX jumps layerSpacing ahead of its partner, and the speeds are in units per second.
    /// </summary>
    private float startY = -59f;
    private float allFill = 118f;
    private float layerSpacing = 119f;
    private float endX = -119f;
    private float frontSpeed = 35;
    private float backSpeed = 20;
    private bool isMove;

    public Image top;

    /// <summary>
    /// The setter also shows or hides all four wave layers, so stopping the motion also hides them.
    /// </summary>
    public bool IsMove
    {
        get
        {
            return isMove;
        }

        set
        {
            front1.gameObject.SetActive(value);
            front2.gameObject.SetActive(value);
            back1.gameObject.SetActive(value);
            back2.gameObject.SetActive(value);
            isMove = value;
        }
    }

    void Awake()
    {
        fightUI = Singleton<UIManager>.Instance.Get<FightUI>();
        
        skill.onClick.AddListener(EnergyClick);

        //监控蓝量变化
        Combat.CombatController.Instance.EnergyChange += Fill;
        Singleton<EventManager>.Instance.AddListener<Combat.EnergyButton>(CanClick, true);

        // Pulses the top image toward alpha 30/255 over 5 seconds and back, without end.
        top.DOBlendableColor(new Color(1, 1, 1, 30 / 255f), 5).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    void FixedUpdate()
    {
        if (IsMove)
        {
            front1.Translate(Vector3.left * frontSpeed * Time.deltaTime);
            front2.Translate(Vector3.left * frontSpeed * Time.deltaTime);
            back1.Translate(Vector3.left * backSpeed * Time.deltaTime);
            back2.Translate(Vector3.left * backSpeed * Time.deltaTime);
            // Each pair leapfrogs: when a layer passes −119 it is placed 119 beyond its partner,
            // so the scroll never runs out, and front layers at 35 against back layers at 20 give
            // depth.
            if (front1.localPosition.x <= endX)
                front1.localPosition = new Vector3(front2.localPosition.x + layerSpacing, front1.localPosition.y, 0);
            if (front2.localPosition.x <= endX)
                front2.localPosition = new Vector3(front1.localPosition.x + layerSpacing, front2.localPosition.y, 0);
            if (back1.localPosition.x <= endX)
                back1.localPosition = new Vector3(back2.localPosition.x + layerSpacing, back1.localPosition.y, 0);
            if (back2.localPosition.x <= endX)
                back2.localPosition = new Vector3(back1.localPosition.x + layerSpacing, back2.localPosition.y, 0);
        }
    }

    public void Fill(int value)
    {
        // The value is divided by 100, so a value of 50 gives a half-filled gauge.
        fill.fillAmount = value / 100f;
        num.text = string.Format("{0}/{1}", value, Combat.CombatController.MAX_ENERGY);
        // At zero or at full energy the waves are hidden and their heights are left unchanged.
        if (value <= 0 || value >= Combat.CombatController.MAX_ENERGY)
        {
            IsMove = false;
            return;
        }
        else
            IsMove = true;
        // For example, a value of 50 gives −59 + 118 × 0.5 − 5 = −5 as the wave height.
        float nowY = startY + allFill * fill.fillAmount - 5;
        front1.localPosition = new Vector3(front1.localPosition.x, nowY, 0);
        front2.localPosition = new Vector3(front2.localPosition.x, nowY, 0);
        back1.localPosition = new Vector3(back1.localPosition.x, nowY, 0);
        back2.localPosition = new Vector3(back2.localPosition.x, nowY, 0);
    }

    public void CanClick(Combat.EnergyButton energyButton) 
    {
        // The colour is reset to white first so the number recovers once the skill can activate
        // again; the event argument is not read.
        num.color = Color.white;
        Combat.Hero hero = Combat.CombatController.Instance.Current;
        if (hero != null)
        {
            if (hero.skill is Combat.HeroSkill.EnergySkill)
            {
                Combat.HeroSkill.EnergySkill energyskill = hero.skill as Combat.HeroSkill.EnergySkill;
                if (!energyskill.CanActive())
                {
                    num.color = new Color(158f / 255, 158f / 255, 158f / 255, 1);
                }
            }
        }
    }

    public void EnergyClick()
    {
        Combat.Hero hero = Combat.CombatController.Instance.Current;

        if (hero == null)
            return;

        if (hero.skill is Combat.HeroSkill.EnergySkill)
        {
            Combat.HeroSkill.EnergySkill energyskill = hero.skill as Combat.HeroSkill.EnergySkill;
            if (energyskill.CanActive())
            {
                // If no target is confirmed, the route arrow is cleared and the current hero's own
                // Item becomes the target; an already confirmed target is used as is.
                if (Combat.MapController.Instance.ConfirmItem == null)
                {
                    Combat.MapController.Instance.CancelArrowRoute();
                    Combat.MapController.Instance.ConfirmItem = Combat.CombatController.Instance.Current.Item;
                }
                hero.skill.Active(Combat.MapController.Instance.ConfirmItem);
            }
            else
            {
                // Errors go through FightUI, with one message for a skill that cannot activate and
                // another for a hero whose skill is not an EnergySkill.
                fightUI.EnergyError("能量不足！");
                return;
            }
        }
        else
        {
            fightUI.EnergyError("当前不可用！");
            return;
        }
    }
}
