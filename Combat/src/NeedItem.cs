/*
 * Shows an item that is needed: its icon from the bundle, and the owned count against the needed
 * count, fetched from the server.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NeedItem : AwardItem, IPointerEnterHandler, IPointerExitHandler
{
    public override void SetData(int itemID, int num)
    {
        gameObject.SetActive(true);
        Info = GameManager.Instance.GetItem(itemID);
        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + itemID, (texture) => {
            // Both callbacks arrive later and return early if this item has been destroyed in the
            // meantime.
            if(this == null)
            {
                return;
            }
            icon.texture = texture;
        });
        HttpManager.Post<int>(GameConfig.ItemSum, new View.VId(itemID), (have) =>{
            if(this == null)
            {
                return;
            }
            // Owning 3 of 5 shows "3/5" in red; owning 5 or more shows it in white.
            numT.text = string.Format("{0}/{1}", have, num);
            numT.color = have >= num ? Color.white : Color.red;
        });
    }
}
