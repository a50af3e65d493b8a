using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Life;

/// <summary>
/// 翻卡
/// </summary>
public class CardItem : AwardItem, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// 物品状态
    /// </summary>
    public bool IsOpen
    {
        // Open state is taken from icon visibility, which is changed only at the end of the flip
        // or on a reset.
        get { return icon.enabled; }
    }

    public Transform back;
    public Transform front;
    /// <summary>
    /// Set from the first click until the card is reset, so a click during the flip starts no second one.
    /// </summary>
    private bool turning;

    public override void SetData(int itemID, int num)
    {
        base.SetData(itemID, num);
        // Each reuse from the pool starts face down without animation.
        OpenCard(false);
    }

    /// <summary>
    /// 翻卡
    /// </summary>
    /// <param name="isOpen"></param>
    public void OpenCard(bool isOpen)
    {
        turning = isOpen;
        if (isOpen)
        {
            // The back turns to 90 degrees, edge on, before the front turns from 90 to 0, so the
            // two faces never show at once.
            back.DORotate(new Vector3(0, 90, 0), 0.2f).OnComplete(() =>
            {
                front.DORotate(Vector3.zero, 0.2f).OnComplete(() =>
                {
                    // The icon is shown only after both tweens finish; until then IsOpen is false.
                    icon.enabled = isOpen; numT.enabled = isOpen;
                    EventManager.Instance.QueueEvent(new TurnCard(this));
                });
            });
        }
        else
        {
            icon.enabled = isOpen; numT.enabled = isOpen;
            back.eulerAngles = Vector3.zero;
            front.eulerAngles = new Vector3(0,90,0);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (!IsOpen && !turning)
            {
                OpenCard(true);
            }
        }
    }

    /// <summary>
    /// No tooltip while the card is face down, so the reward stays hidden.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (!IsOpen)
        {
            return;
        }
        base.OnPointerEnter(eventData);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (!IsOpen)
        {
            return;
        }
        base.OnPointerExit(eventData);
    }
    public override void Hide()
    {
        VillageController.Pool.Despawn(transform, VillageController.Pool.group);
    }
}
