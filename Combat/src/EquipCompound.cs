/*
 * Drives the equipment compose panel: SetData asks the server what composing the chosen market
 * equipment costs, then fills the gold text and material slots from the reply. The compose button
 * sends the compose request only if every material is sufficient. On a success reply the panel
 * resets and queues an EquipRefreshEvent tagged with Type so the market list can reload; on a
 * listed failure code it shows a localized note. equipItem and currentEquip hold the selection
 * between SetData and the result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipCompound : MonoBehaviour
{
    /// <summary>
    /// 装备类型
    /// </summary>
    public View.EquipType Type { get; set; }
    /// <summary>
    /// 合成素材物品
    /// </summary>
    public CompoundItem compoundItem;

    /// <summary>
    /// 合成按钮
    /// </summary>
    public Button compose; 

    /// <summary>
    /// 合成所需金币
    /// </summary>
    public Text gold; 

    /// <summary>
    /// 当前合成物的对象
    /// </summary>
    private MarketEquipItem equipItem;
    /// <summary>
    /// 当前装备
    /// </summary>
    private View.VEquipment currentEquip;

    void Start()
    {
        compose.onClick.AddListener(Compose);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="item"></param>
    public void SetData(MarketEquipItem item)
    {
        // The fields are only replaced inside the reply callback, so until the query answers the
        // panel still holds the previous selection.
        HttpManager.Post<View.VEquipCompose>(GameConfig.EquipComposeQuery, new View.VId(item.Equip.id), (compose) =>
        {
            equipItem = item;
            currentEquip = item.Equip;
            gold.text = compose.gold.ToString();
            compoundItem.ShowMaterials(currentEquip, compose);
        });
    }
    /// <summary>
    /// 合成
    /// </summary>
    public void Compose()
    {
        if (!compoundItem.IsShow)
        {
            TipsManager.Instance.ShowNote(Localizer.GetText( "GLOBAL_TIP_CHOOSEEQUIP"));
            return;
        }
        // The first material with IsEnough false stops the loop and blocks the request.
        bool isEnough = true;
        foreach (var item in compoundItem.GetMaterials(false))
        {
            if (!item.IsEnough)
            {
                isEnough = false;
                break;
            }
        }
        if (isEnough)
        {
            HttpManager.PostWithResp(GameConfig.EquipCompose, new View.VId(currentEquip.id), CompoundResult);
        }
        else
        {
            TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_LACK_OF_NUM"));
        }
    }

    /// <summary>
    /// 操作结果
    /// </summary>
    /// <param name="resp"></param>
    public void CompoundResult(Response resp)
    {
        switch (resp.code)
        {
            case Code.success:  
                ResetData();
                EventManager.Instance.QueueEvent(new EquipRefreshEvent(this.Type));
                break;
            case Code.lack_of_gold:
                // The message key is "GLOBAL_CODE_" plus the code's text in upper case; codes not
                // listed in this switch show nothing.
                TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                break;
            case Code.lack_of_level:
                TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                break;
            case Code.last_not_compose:
                TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                break;
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void ResetData()
    {
        if(equipItem!=null)
        {
            // Clears the highlight on the market item; equipItem itself stays set.
            equipItem.IsChoose = false; 
        }
        currentEquip = null;
        gold.text = string.Empty;
        compoundItem.HideMaterials();
    }
}
