/*
 * Shows one buff as an icon with its remaining turn count, and while the pointer is over it asks
 * the shared mouse-tip display to show a formatted description. SetBuff keeps the buff and its
 * turn, so a repeated call with the same buff and an unchanged turn skips reloading the icon.
 * Pointer exit and disabling the object both queue a hide request for tip slot 1.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class BuffInfo : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public RawImage icon;
    public Text turnText;

    private int turn;
    /// <summary>
    /// Buff对象
    /// </summary>
    /// 
    public Combat.BaseBuff Buff
    {
        get;
        private set;
    }

    void Start()
    {

    }

    /// <summary>
    /// 设置Buff数据
    /// </summary>
    /// <param name="buff"></param>
    public void SetBuff(Combat.BaseBuff buff)
    {
        if (Buff != null)
        {
            if (Buff == buff && turn == buff.turn)
            {
                //完全相同不更新
                return;
            }
        }

        Buff = buff;
        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_BUFF, buff.id.ToString(), icon);
        turnText.text = buff.turn.ToString();
        turn = buff.turn;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        string showS;
        // The layer count is shown only when the buff has stacked more than once.
        if (Buff.layer > 1)
        {
            showS = string.Format("<size=25><color={0}>{1}</color>:</size>（{2}层）\n{3}", "#FFB32BFF", Buff.bname, Buff.layer, Buff.desc);
        }
        else
        {
            showS = string.Format("<size=25><color={0}>{1}</color>:</size>\n{2}", "#FFB32BFF", Buff.bname, Buff.desc);

        }
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, showS));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty));
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty));
    }
}
