/*
 * Drives the tech gauge. CombatController's ReformDelegates pushes a 0 to 1 value into Fill, which
 * sets the fill image, the label and the height of the waves, and turns scrolling on or off.
 * FixedUpdate scrolls the two pairs of wave layers to the left while IsMove is set. The button
 * checks CanReform before switching reform mode on or off, and the top image pulses without end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Combat;


/// <summary>
/// Tech gauge with the same wave visuals as FightEnergy, but taking a 0 to 1 value; clicking
/// toggles reform mode.
/// </summary>
public class FightTech : MonoBehaviour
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
    /// Wave height runs from local y -59 at a value of 0 up to 59 at a value of 1.
    /// </summary>
    private float startY = -59f;
    private float allFill = 118f;
    /// <summary>
    /// A layer that scrolls past x = -119 jumps to 119 right of its partner, so each pair tiles
    /// without a gap.
    /// </summary>
    private float layerSpacing = 119f;
    private float endX = -119f;
    private float frontSpeed = 35;
    private float backSpeed = 20;
    private bool isMove;

    public Image top;

    public bool IsMove
    {
        get
        {
            return isMove;
        }

        // Showing or hiding all four layers together with the flag means FixedUpdate only scrolls
        // layers that are visible.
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
        // Kept so TechClick can report errors through the fight UI.
        fightUI = Singleton<UIManager>.Instance.Get<FightUI>();

        skill.onClick.AddListener(TechClick);

        //监控科技值变化
        CombatController.Instance.ReformDelegates += Fill;
        

        // Fades top toward alpha 30/255 over 5 s and back again forever, since -1 loops with Yoyo
        // never ends.
        top.DOBlendableColor(new Color(1, 1, 1, 30 / 255f), 5).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    void FixedUpdate()
    {
        if (IsMove)
        {
            // Front layers move at 35 units/s and back layers at 20; inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            front1.Translate(Vector3.left * frontSpeed * Time.deltaTime);
            front2.Translate(Vector3.left * frontSpeed * Time.deltaTime);
            back1.Translate(Vector3.left * backSpeed * Time.deltaTime);
            back2.Translate(Vector3.left * backSpeed * Time.deltaTime);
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

    public void Fill(float value)
    {
        fill.fillAmount = value;
        // Shown as a percentage, so 0.35 reads "35/100"; fractional values can show decimals.
        num.text = string.Format("{0}/{1}", value * CombatController.MAX_TECH, CombatController.MAX_TECH);
        // Limits are 0 and 1 here, unlike the 0 to 100 energy gauge.
        if (value <= 0 || value >= 1)
        {
            IsMove = false;
            return;
        }
        else
            IsMove = true;
        // At 0.5: -59 + 118 * 0.5 - 5 = -5, just under the edge of the fill.
        float nowY = startY + allFill * fill.fillAmount - 5;
        front1.localPosition = new Vector3(front1.localPosition.x, nowY, 0);
        front2.localPosition = new Vector3(front2.localPosition.x, nowY, 0);
        back1.localPosition = new Vector3(back1.localPosition.x, nowY, 0);
        back2.localPosition = new Vector3(back2.localPosition.x, nowY, 0);
    }
    
    public void TechClick()
    {
     
        // Not having enough tech blocks both entering and leaving reform.
        if (!CombatController.Instance.CanReform)
        {
            fightUI.TechError("科技值不足！");
            return;
        }

        // The same button toggles reform: enter when in any other mode, exit when already
        // reforming.
        if (CombatController.Instance.Mode != OpMode.Reform)
        {
            CombatController.Instance.EnterReform();
        }
        else
        {
            CombatController.Instance.ExitMode();
        }
    }
}
