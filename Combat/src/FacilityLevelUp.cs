/*
 * Shows a facility's upgrade cost, its current level and one pooled LevelUpItem row per required
 * item. On confirm it checks every row's IsEnough before queuing a LevelUpEvent tagged with Type,
 * which the owning panel then acts on.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using View;

public class FacilityLevelUp : MonoBehaviour
{
    public Transform items;
    public LevelUpItem upItem;
    public Text content;
    public Text gold;
    public Button up;
    public Button cancel;
    /// <summary>
    /// Set by the owner before use; it becomes the type of the queued LevelUpEvent.
    /// </summary>
    public FacilityType Type { get; set; }
    private List<LevelUpItem> upItems = new List<LevelUpItem>();

    void Start()
    {
        up.onClick.AddListener(Up);
        cancel.onClick.AddListener(Close);
    }

    public void SetData(int level, VFacilityLevel vFacilityLevel)
    {
        gameObject.SetActive(true);
        content.text = string.Format(Localizer.GetText("PANEL_LEVEL_CONTENT").ParseLine(), level);
        gold.text = vFacilityLevel.gold.ToString();
        // Old rows are hidden and forgotten before new ones spawn, so reopening the panel never
        // stacks rows.
        Delete();
        for (int i = 0; i < vFacilityLevel.items.Count; i++)
        {
            UItem item = vFacilityLevel.items[i];
            Transform trans = Life.VillageController.Pool.Spawn(upItem.transform, items);
            LevelUpItem levelUp = trans.GetComponent<LevelUpItem>();
            levelUp.SetData(item);
            upItems.Add(levelUp);
        }
    }

    public void Delete()
    {
        for (int i = 0; i < upItems.Count; i++)
        {
            upItems[i].Hide();
        }
        upItems.Clear();
    }

    public void Up()
    {
        // With no rows the check passes and the event is queued.
        bool isEnough = true;
        for (int i = 0; i < upItems.Count; i++)
        {
            if (!upItems[i].IsEnough)
            {
                isEnough = false;
                break;
            }
        }
        if (isEnough)
            Singleton<EventManager>.Instance.QueueEvent(new LevelUpEvent(Type));
        else
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_LACK_OF_NUM"));
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
