/*
 * Shows an icon for one bag level and keeps its Level and Index. It looks up BagUI in Start, takes
 * the level textures from it and asks it to open the level on a left click. Hovering queues a
 * localized tip, and leaving hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class BagLevel : MonoBehaviour,  IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{

    BagUI bagUI;
    public RawImage icon;
    public int Level { get; private set; }
    public int Index { get; private set; }

    private void Start()
    {
        bagUI = UIManager.Instance.Get<BagUI>();
    }


    public void SetLevel(int level,int index)
    {
        Level = level;
        Index = index;

        // Level 0 shows no icon. Other levels index levelTex at level minus 1, so level 1 uses
        // element 0.
        if (level == 0)
        {
            icon.enabled = false;
        }
        else
        {
            icon.enabled = true;
            icon.texture = bagUI.levelTex[level - 1];
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // Level 7 shows a note instead of opening.
            if (Level == 7)
            {
                TipsManager.Instance.ShowNote(Localizer.GetText("PANEL_BAG_LEVEL7"));
                return;
            }
            bagUI.OpenLevel(this);
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        string text;
        // Levels 0 and 7 have their own keys, such as "PANEL_BAG_LEVEL7". Other levels share
        // "PANEL_BAG_LEVEL" with the level number formatted in, e.g. Level 3 formats it with 3.
        if (Level == 0 || Level == 7)
        {
            text = StringExtends.ParseLine(Localizer.GetText("PANEL_BAG_LEVEL" + Level));
        }
        else
        {
            text = string.Format(StringExtends.ParseLine(Localizer.GetText("PANEL_BAG_LEVEL")), Level);
        }


        EventManager.Instance.QueueEvent(new MouseTipsEvent(2, true, text));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(2, false, string.Empty));
    }
}
