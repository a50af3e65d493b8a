/*
 * Positions this tip where each MouseTipEvent says and sizes its Text to the content, or sends it
 * back to its starting position on hide; Start records that position and size before subscribing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MouseTip : MonoBehaviour
{
    public GameObject termGO;
    public Text contetnText;
    public List<TermItem> termItems;

    private Text _seftText;
    private RectTransform _rectT;

    private Vector3 _initPosition;
    private Vector2 _initSize;

    // Use this for initialization
    void Start()
    {
        _seftText = GetComponent<Text>();

        _rectT = transform as RectTransform;
        _initSize = _rectT.sizeDelta;

        _initPosition = transform.position;

        Singleton<EventManager>.Instance.AddListener<MouseTipEvent>(EventTrigger);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void EventTrigger(MouseTipEvent evt)
    {
        if (!evt.IsShow)
        {
            transform.position = _initPosition;
            return;
        }

        transform.position = evt.Position;

        SetContent(evt.Content);
        SetTerms(evt.Terms);
    }


    void SetContent(string content)
    {
        // Measuring from the starting size caps the width at the starting width, so a long text
        // wraps and grows taller instead of wider.
        _rectT.sizeDelta = _initSize;
        _seftText.text = content;
        var _width = Mathf.Min(_seftText.preferredWidth, _initSize.x);
        _rectT.sizeDelta = new Vector2(_width, _seftText.preferredHeight);

        contetnText.text = content;
    }

    void SetTerms(List<int> terms)
    {
        // A null list hides the term panel.
        if (terms == null)
        {
            termGO.SetActive(false);
            return;
        }
    }
}
