/*
 * Runs one selectable box-stack cell: it shows how many boxes of a type are held, and it carries
 * the Spine data and sounds used to animate opening them. Setting Num refreshes the count text and
 * the icon tint together. A left click on a non-empty stack queues a BoxOpenEvent carrying this
 * cell.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoxItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public SkeletonDataAsset skeletonDataAsset;
    public List<AudioClip> sounds;
    public Image icon;
    public Image Light;
    public Text numT;

    private int num;
    /// <summary>
    /// The setter keeps the label and tint in step with the count, so a count of 0 turns the icon
    /// grey and any positive count turns it white.
    /// </summary>
    public int Num
    {
        get { return num; }
        set
        {
            num = value;
            numT.text = value.ToString();
            icon.color = IsOne ? Color.white : Color.grey;
        }
    }
    public bool IsOne { get { return num > 0; } }
    public bool IsFive { get { return num > 4; } }
    public int Type { get; private set; }

    public void Start()
    {

    }

    public void SetData(int num, int type)
    {
        Num = num;
        // The highlight is cleared on refresh so a hover glow from earlier data does not stay on.
        Light.enabled = false;
        Type = type;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (!IsOne) return;
            EventManager.Instance.QueueEvent(new BoxOpenEvent(this));
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // An empty stack never lights up, so its highlight stays off during hover.
        if (!IsOne) return;
        Light.enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!IsOne) return;
        Light.enabled = false;
    }

}
