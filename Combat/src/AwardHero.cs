/*
 * Shows a rewarded hero's head image, using the hero record that GameManager returns for an id.
 * Entering and leaving queue show and hide mouse-tip events with the hero's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AwardHero : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;
    public View.VHero Info { get; private set; }
    public virtual void Start ()
    {

    }
    public virtual void SetData (int heroID)
    {
        Info = GameManager.Instance.GetHero (heroID);
        BundleManager.Instance.LoadImage (BundleConfig.SPRITE_HERO + Info.id, SpriteType.head.ToString (), icon);
    }

    public virtual void OnPointerEnter (PointerEventData eventData)
    {
        // Info is set only in SetData, so SetData has to run before the pointer can enter.
        EventManager.Instance.QueueEvent (new MouseTipsEvent (2, true, Info.name));
    }

    public virtual void OnPointerExit (PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent (new MouseTipsEvent (2, false, string.Empty));
    }
}
