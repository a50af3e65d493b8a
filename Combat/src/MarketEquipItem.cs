/*
 * One equipment entry in the market list: SetData stores the equipment, loads its image into both
 * the dark and light images and links the hover handler on the dark image back to this item. A
 * left click queues a CompoundEvent for it unless the light image is on. IsChoose drives the
 * selection frame that EquipCompound clears on reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class MarketEquipItem : MonoBehaviour,IPointerClickHandler
{
    /// <summary>
    /// 装备对象
    /// </summary>
    public View.VEquipment Equip { get; private set; }

    /// <summary>
    /// 是否正在合成
    /// </summary>
    public bool IsLight
    {
        get
        {
            return Light.enabled;
        }
        set
        {
            Light.enabled = value;
        }
    }

    /// <summary>
    /// 是否选中当前合成物
    /// </summary>
    public bool IsChoose
    {
        get
        {
            return choose.enabled;
        }
        set
        {
            choose.enabled = value;
        }
    }

    private RawImage icon;
    private RawImage Light;
    private Image choose;
    private bool isInit;

    void Awake()
    {
        icon = transform.Find("Dark").GetComponent<RawImage>();
        Light = transform.Find("Light").GetComponent<RawImage>();
        choose = transform.Find("Choose").GetComponent<Image>();
        isInit = true;
    }

    void Start()
    {
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="equip"></param>
    public void SetData(View.VEquipment equip)
    {
        // Awake does not run on an inactive object, so the child images are looked up here if
        // SetData comes first.
        if(!isInit)
        {
            Awake();
        }
        Equip = equip;
        BundleManager.Instance.LoadImage(BundleConfig.SPRITE_EQUIP, equip.id.ToString(), icon);
        BundleManager.Instance.LoadImage(BundleConfig.SPRITE_EQUIP, equip.id.ToString(), Light);
        icon.GetComponent<MarketEquipEnter>().SetData(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if(!IsLight)
            {
                EventManager.Instance.QueueEvent(new CompoundEvent(this));
            }
        }
    }

    /// <summary>
    /// 删除对象自身
    /// </summary>
    public void Delete()
    {
        // Destroys the object at once rather than at the end of the frame.
        DestroyImmediate(gameObject);
    }
}
