/*
 * Shows one award item as an icon with a count, and raises mouse-tip events while the pointer is
 * over it. SetData activates the object, looks up Info, starts an asynchronous icon load and
 * writes the count; the hover handlers read Info, so SetData must run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class AwardItem : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public RawImage icon;
    public Text numT;
    public VItem Info { get; set; }
    public virtual void Start()
    {
    }
    public virtual void SetData(int itemID, int num)
    {
        gameObject.SetActive(true);
        Info = GameManager.Instance.GetItem(itemID);
        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + itemID, (Texture texture) =>
        {
            // The load can finish after the object is destroyed; Unity's overloaded equality then
            // compares it to null, and the texture is dropped.
            if (this == null) return;
            icon.texture = texture;
        });
        numT.text = num.ToString();
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Delete()
    {
        DestroyImmediate(gameObject);
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, ParseMessage.ParseItemInfo(Info)));
    }

    public virtual void OnPointerExit(PointerEventData eventData){
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false,string.Empty));
    }
}
