/*
 * Single-text hover label that handles only type-2 MouseTipsEvents, writing the string into both
 * its own Text and its child named Text. Awake subscribes, and Start records the resting position
 * that a hide restores. While shown, Update follows the cursor each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseTipsName : MonoBehaviour
{
    RectTransform bottomRect;
    Text bottomText;

    Text showText;

    public bool IsShow
    {
        get;
        private set;
    }

    Vector2 pos;

    void Awake()
    {
        bottomRect = transform as RectTransform;
        bottomText = GetComponent<Text>();
        showText = transform.Find("Text").GetComponent<Text>();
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
            // The pivot goes to the corner nearest the cursor, and the offset pushes that corner
            // toward the screen centre so the label opens away from the cursor: the top-left
            // quadrant gives 30 right and 30 down, the others 10 each way.
            if ((Input.mousePosition.x < Screen.width / 2) && (Input.mousePosition.y >= Screen.height / 2))
            {
                bottomRect.pivot = Vector2.up;
                transform.position = Input.mousePosition - new Vector3(-30f, 30f);
            }
            else if ((Input.mousePosition.x >= Screen.width / 2) && (Input.mousePosition.y >= Screen.height / 2))
            {
                bottomRect.pivot = Vector2.one;
                transform.position = Input.mousePosition - new Vector3(10f, 10f);
            }
            else if ((Input.mousePosition.x < Screen.width / 2) && (Input.mousePosition.y < Screen.height / 2))
            {
                bottomRect.pivot = Vector2.zero;
                transform.position = Input.mousePosition - new Vector3(-10f, -10f);
            }
            else if ((Input.mousePosition.x >= Screen.width / 2) && (Input.mousePosition.y < Screen.height / 2))
            {
                bottomRect.pivot = Vector2.right;
                transform.position = Input.mousePosition - new Vector3(10f, -10f);
            }
        }
    }
    public void SetShow(MouseTipsEvent mouseEnter)
    {
        if (mouseEnter.Type != 2)
            return;

        if (!mouseEnter.IsShow)
        {
            IsShow = false;
            transform.position = pos;
            return;
        }

        bottomText.text = showText.text = mouseEnter.S;
        IsShow = true;
    }
}
