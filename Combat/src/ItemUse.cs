/*
 * Fills a fixed pool of UseItem rows with what an item can be used for. Rat, food and task uses
 * each fill only the first row and return. Other values above 32 are read as a bit set of
 * UseMaterial flags, and each set flag gets its own row with a link to the matching crafting
 * screen. Values of 32 or less that match none of the three cases leave every row hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using View;

public class ItemUse : MonoBehaviour
{
    private ItemOperate itemOperate;
    private UserItem currentItem;
    public UseItem[] use;

    private void Awake()
    {
        itemOperate = UIManager.Instance.Get<ItemOperate>();
    }

    private void Start()
    {

    }

    public void SetData(UserItem item)
    {
        currentItem = item;
        // Every row is hidden first, so rows left over from the previous item disappear.
        CloseUse();
        VItem vItem = currentItem.Info;
        if (vItem.use == Use.Rat)
        {
            use[0].SetData("鼠粮", true, itemOperate.LinkRat);
            return;
        }
        if (vItem.use == Use.Food)
        {
            use[0].SetData("物资箱专用", false);
            return;
        }
        if (vItem.use == Use.Task)
        {
            use[0].SetData("任务物品", false);
            return;
        }
        int value = (int)vItem.use;
        if (value > 32)
        {
            // Flags are gathered in the enum's declared order, which fixes the order the rows
            // appear in.
            UseMaterial[] materials = (UseMaterial[])System.Enum.GetValues(typeof(UseMaterial));
            List<UseMaterial> materiaList = new List<UseMaterial>();
            for (int i = 0; i < materials.Length; i++)
            {
                UseMaterial material = materials[i];
                // A flag counts when its bits overlap the value, so a value holding both the
                // Weapon and Drug bits yields two rows.
                if ((value & (int)material) > 0)
                {
                    materiaList.Add(material);
                }
            }
            CreateMaterial(materiaList);
        }
    }

    /// <summary>
    /// Fills rows by position: the i-th material goes into use[i]. A material with no case still
    /// uses up its row index, but that row stays hidden.
    /// </summary>
    public void CreateMaterial(List<UseMaterial> materials)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            UseMaterial material = materials[i];
            UseItem ui = use[i];
            switch (material)
            {
                case UseMaterial.Weapon:
                    ui.SetData("武器素材", true, itemOperate.LinkWeapon);
                    break;
                case UseMaterial.Armor:
                    ui.SetData("防具素材", true, itemOperate.LinkArmor);
                    break;
                case UseMaterial.Drug:
                    ui.SetData("炼金素材", true, itemOperate.LinkDrug);
                    break;
                case UseMaterial.Decoration:
                    ui.SetData("饰品素材", true, itemOperate.LinkDecoration);
                    break;
                case UseMaterial.Research:
                    ui.SetData("研究素材", true, itemOperate.LinkLab);
                    break;
            }
        }
    }

    /// <summary>
    /// Clears every row in the pool, whether or not it was used.
    /// </summary>
    public void CloseUse()
    {
        for (int i = 0; i < use.Length; i++)
        {
            use[i].ClearLink();
        }
    }
}
