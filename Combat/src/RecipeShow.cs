/*
 * One needed-ingredient cell. It shows the owned/required count and returns itself to the village
 * pool instead of being destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using View;

public class RecipeShow : AwardItem
{
    public void SetData(UItem uItem)
    {
        gameObject.SetActive(true);
        Info = GameManager.Instance.GetItem(uItem.id);

        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + uItem.id, texture =>
        {
            icon.texture = texture;
        });
        numT.text = uItem.num.ToString();
        numT.text = string.Format("{0}/{1}", uItem.have, uItem.num);
        // Red marks a shortfall. For example, have 2 and num 5 shows "2/5" in red, while 5/5 is
        // white.
        numT.color = uItem.have >= uItem.num ? Color.white : Color.red;
    }

    public override void Hide()
    {
        Life.VillageController.Pool.Despawn(transform, Life.VillageController.Pool.group);
    }
}
