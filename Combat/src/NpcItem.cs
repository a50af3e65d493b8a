/*
 * One pooled NPC head icon in the hall list. HallUI.SetPlot spawns it and calls SetNPC, which
 * stores the NPC and an optional plot. A left click queues a PLAY event for the plot, or a DIALOG
 * event with the NPC's dialogs when there is no plot. Hovering queues mouse-tip events with the
 * localized name. Delete returns the icon to the Village pool.
 */
using Life;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class NpcItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;
    public Image dot;
    
    public NPC Npc { get; private set; }
    public VPlot Plot { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetNPC(NPC npc,VPlot plot)
    {
        Npc = npc;
        Plot = plot;
        
        // The dot shows only when the NPC has a pending plot.
        dot.enabled = !(plot == null);
        BundleManager.Instance.LoadImage(BundleConfig.SPRITE_NPC + npc.id, "head", icon);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (Plot != null)
            {
                EventManager.Instance.QueueEvent(new PlotEvent(PlotEventType.PLAY, Plot));
            }
            else
            {
                EventManager.Instance.QueueEvent(new PlotEvent(PlotEventType.DIALOG, null, Npc.id, Npc.dialogs));
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(MouseTipType.NPC, true, Localizer.To(Npc.name),null));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(MouseTipType.NPC, false, string.Empty,null));
    }
    
    public void Delete()
    {
        // The despawned transform goes back under the pool's group, ready for the next SetPlot.
        VillageController.Pool.Despawn(transform, VillageController.Pool.group);
    }
}
