/*
 * Shows the VIP badge when a UserVipEvent says the player is VIP. For VIP players, hovering queues
 * a mouse tip with the time left, and leaving queues one that hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UserVip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image vip;

    private void Start()
    {
        Singleton<EventManager>.Instance.AddListener<UserVipEvent>(SetVip);
    }

    public void SetVip(UserVipEvent vipEvent)
    {
        vip.enabled = vipEvent.isVip;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!Singleton<Life.VillageController>.Instance.IsVip)
            return;

        // Time left is VipTime minus the server time moved back eight hours. PraseTimeToSeconds
        // formats the time, and the tip is skipped when the result is empty.
        TimeSpan time = Singleton<Life.VillageController>.Instance.VipTime - GameManager.Instance.ServerTime.AddHours(-8);
        string text = ParseMessage.PraseTimeToSeconds(time);
        if (!string.IsNullOrEmpty(text))
        {
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, true, text, null));
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Non-VIP players never got a tip, so there is nothing to hide.
        if (!Singleton<Life.VillageController>.Instance.IsVip)
            return;

        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, false, string.Empty, null));
    }
}
