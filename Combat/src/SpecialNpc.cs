/*
 * Acts as a clickable NPC on screen. At start it loads NPC 79's head icon and localized name,
 * shows that name in a mouse tip while hovered and hides it on exit. A left click queues a
 * PlotSpecialEvent carrying this component, which SpecialPlot reads for the ID and Name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpecialNpc : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;

    public int ID { get; private set; }
    public string Name { get; private set; }

    public void Start()
    {
        ID = 79;

        SetNPC(ID);
    }

    public void SetNPC(int id)
    {
        View.NPC npc = GameManager.Instance.GetNPC(id);

        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_NPC + npc.id, "head", icon);

        Name = Localizer.To(npc.name);
    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Other mouse buttons are ignored.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Singleton<EventManager>.Instance.QueueEvent(new PlotSpecialEvent(this));
        }
    }


    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(MouseTipType.NPC, true, Name, null));
    }


    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(MouseTipType.NPC, false, string.Empty, null));
    }
}
