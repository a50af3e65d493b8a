using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The rat shown at a gathering site while it collects; a left click opens the food picker for it.
/// </summary>
public class RatItem : MonoBehaviour, IPointerClickHandler
{
    public View.FacilityType Type { get; private set; }

    public void SetRat(View.VCollect collect, View.FacilityType type, bool isStart)
    {
        Type = type;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
            UIManager.Instance.Get<RatUI>().FeedRat(this);
    }
}
