/*
 * Shows one upgrade material as "have/need": have 2 and need 5 gives "2/5" in red with IsEnough
 * false, while have reaching need gives white text and IsEnough true. Hide returns it to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using Life;

public class LevelUpItem : AwardItem
{
    public bool IsEnough
    { 
        get; 
        private set; 
    }
    public void SetData(View.UItem uItem)
    {
        gameObject.SetActive(true);
        Info = GameManager.Instance.GetItem(uItem.id);
        BundleManager.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + uItem.id, (texture) => { icon.texture = texture; });
        numT.text = string.Format("{0}/{1}", uItem.have, uItem.num);
        numT.color = (uItem.have >= uItem.num) ? Color.white : Color.red;
        IsEnough = uItem.have >= uItem.num ? true : false;
    }
    public override void Hide()
    {
        VillageController.Pool.Despawn(transform, VillageController.Pool.group);
    }
}
