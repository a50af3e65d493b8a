/*
 * Tooltip panel that handles only type-1 MouseTipsEvents: it shows text in its Info child and,
 * when term ids come with it, term entries in its Terms child beside the text. Awake caches those
 * children and subscribes, and Start records the resting position that a hide returns to. While
 * shown, Update keeps the panel at the cursor each frame, flipping its pivot and layout by screen
 * quadrant so it opens toward the screen centre.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MouseTipsCommon : MonoBehaviour
{

    RectTransform bottomRect;
    HorizontalLayoutGroup bottomH;

    RectTransform infoBottomRect;
    Text info;

    TermContent termShow;

    public bool IsShow
    {
        get;
        private set;
    }

    Vector2 pos;

    void Awake()
    {
        bottomRect = transform as RectTransform;
        bottomH = GetComponent<HorizontalLayoutGroup>();

        infoBottomRect = transform.Find("Info") as RectTransform;
        info = infoBottomRect.GetComponentInChildren<Text>();

        termShow = transform.Find("Terms").GetComponent<TermContent>();

        Singleton<EventManager>.Instance.AddListener<MouseTipsEvent>(SetShow);
    }

    void Start()
    {
        pos = transform.position;
    }

    void Update()
    {
        if (IsShow)
        {
            // The four branches cover every quadrant exactly once: the pivot goes to the panel
            // corner nearest the cursor, and Info moves first or last so the text stays on the
            // cursor side. Screen.width / 2 is integer division.
            if ((Input.mousePosition.x < Screen.width / 2) && (Input.mousePosition.y >= Screen.height / 2))
            {
                bottomRect.pivot = Vector2.up;
                bottomH.childAlignment = TextAnchor.UpperLeft;
                infoBottomRect.SetAsFirstSibling();

                // Subtracting (-15, 20) puts the top-left corner 15 right of and 20 below the
                // cursor.
                transform.position = Input.mousePosition - new Vector3(-15, 20);
            }
            else if ((Input.mousePosition.x >= Screen.width / 2) && (Input.mousePosition.y >= Screen.height / 2))
            {
                bottomRect.pivot = Vector2.one;
                bottomH.childAlignment = TextAnchor.UpperRight;
                infoBottomRect.SetAsLastSibling();

                transform.position = Input.mousePosition;
            }
            else if ((Input.mousePosition.x < Screen.width / 2) && (Input.mousePosition.y < Screen.height / 2))
            {
                bottomRect.pivot = Vector2.zero;
                bottomH.childAlignment = TextAnchor.LowerLeft;
                infoBottomRect.SetAsFirstSibling();

                transform.position = Input.mousePosition;
            }
            else if ((Input.mousePosition.x >= Screen.width / 2) && (Input.mousePosition.y < Screen.height / 2))
            {
                bottomRect.pivot = Vector2.right;
                bottomH.childAlignment = TextAnchor.LowerRight;
                infoBottomRect.SetAsLastSibling();

                transform.position = Input.mousePosition;
            }

        }
    }

    public void SetShow(MouseTipsEvent mouseEnter)
    {
        // Type 2 events are for MouseTipsName.
        if (mouseEnter.Type != 1)
            return;

        if (!mouseEnter.IsShow)
        {
            IsShow = false;
            transform.position = pos;
            return;
        }

        SetShow(mouseEnter.S, mouseEnter.Terms);
        IsShow = true;
    }

    void SetShow(string s,List<int> terms = null)
    {
        info.text = s;
        var width = infoBottomRect.sizeDelta.x;
        var height = info.preferredHeight + 20;
        infoBottomRect.sizeDelta = new Vector2(width, height);
        //名词解释
        if (terms != null && terms.Count > 0)
        {
            float termWidth = 0f, termHeight = 0f;
            termShow.SetTerm(terms, out termWidth, out termHeight);

            // Terms sit beside the text, so widths add and the taller part sets the height: a
            // 300×100 Info with 200×150 terms gives a 500×150 panel.
            var allWidth = width + termWidth;
            var allHeigh = Mathf.Max(height, termHeight);
            bottomRect.sizeDelta = new Vector2(allWidth, allHeigh);
        }
        else
        {
            termShow.HideTerm();
            bottomRect.sizeDelta = new Vector2(width, height);
        }
    }
}
