/*
 * One material slot in the compose panel. SetShow fills it from a compose material entry, showing
 * "have/need" in white when enough and red otherwise, so with have 1 and need 3 it reads "1/3" in
 * red and IsEnough is false. SetHide keeps the slot visible but empty, while Close deactivates it
 * and re-enables the icon for the next SetShow. A left click on a filled slot hides the tooltip,
 * closes the containing weapon, armor, drug or decoration panel and the market, and opens the lab.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MaterialItem : MonoBehaviour,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// 合成物的物品数据
    /// </summary>
    public View.VEquipItem vEquipItem;
    /// <summary>
    /// 物品数据
    /// </summary>
    public View.VItem Info { get; private set; }
    /// <summary>
    /// 是否有足够数量
    /// </summary>
    public bool IsEnough { get; private set; }

    private RawImage icon; 
    private Text num;  

    private void Awake()
    {
        // The slot needs children named "Icon" and "Num"; the other methods use these cached
        // references.
        icon = transform.Find("Icon").GetComponent<RawImage>();
        num = transform.Find("Num").GetComponent<Text>();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="item"></param>
    public void SetShow(View.VEquipItem item)
    {
        vEquipItem = item;
        icon.enabled = true;
        Info = GameManager.Instance.GetItem(item.id);
        BundleManager.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, (texture) => { icon.texture = texture; }); 
        num.text = string.Format("{0}/{1}", item.have, item.num);
        num.color= (item.have >= item.num) ? Color.white : Color.red;
        IsEnough = item.have >= item.num?true:false;
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏物品
    /// </summary>
    public void SetHide()
    {
        vEquipItem = null;
        icon.enabled = false;
        num.text = string.Empty;
        num.color = Color.white;
        IsEnough = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        vEquipItem = null;
        icon.enabled = true;
        num.text = string.Empty;
        num.color = Color.white;
        IsEnough = false;
        gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // Both checks together mean the slot is filled; an empty slot from SetHide has the
            // icon off and no data, so clicks and hovers on it do nothing.
            if (icon.enabled && vEquipItem!=null)
            {
                EventManager.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
                var baseUI = GetComponentInParent<BaseUI>();
                // Only these four panel types are closed; any other parent panel stays open while
                // the market closes.
                if (baseUI is WeaponUI)
                {
                    (baseUI as WeaponUI).Close();
                }
                else if (baseUI is ArmorUI)
                {
                    (baseUI as ArmorUI).Close();
                }
                else if (baseUI is DrugUI)
                {
                    (baseUI as DrugUI).Close();
                }
                else if (baseUI is DecorationUI)
                {
                    (baseUI as DecorationUI).Close();
                }
                VillageUI.Instance.marketUI.Close();
                VillageUI.Instance.OpenLab();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (icon.enabled && vEquipItem != null)
        {
            EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, ParseMessage.ParseItemInfo(Info), null));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }
}
