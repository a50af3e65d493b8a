using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Fills TermItem children already under this object, inactive ones included. At most that many
/// terms can be shown.
/// </summary>
public class TermContent : MonoBehaviour
{

    private RectTransform termsT;
    private bool isInit = false;
    List<TermItem> termItems = new List<TermItem>();

    private void Awake()
    {
        // Guarded because SetTerm may call Awake by hand before Unity has run it on an object that
        // was never active.
        if (isInit) return;
        termsT = transform as RectTransform;
        termItems = termsT.GetComponentsInChildren<TermItem>(true).ToList();
        isInit = true;
    }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 显示名词
    /// </summary>
    /// <param name="terms"></param>
    /// <param name="width">宽度</param>
    /// <param name="height">高度</param>
    public void SetTerm(List<int> terms, out float width,out float height)
    {
        this.gameObject.SetActive(true);
        if (!isInit) { Awake(); }
        var h = 0f;
        int n = terms.Count;
        // Items past terms.Count are hidden. Terms past the number of items are dropped. A term id
        // with no data hides its item and adds no height.
        for (int i = 0; i < termItems.Count; i++)
        {
            var term = termItems[i];
            if (i + 1 > n)
            {
                term.Hide();
                continue;
            }
            var vTerm = GameManager.Instance.GetTerm(terms[i]);
            if (vTerm == null)
            {
                term.Hide();
                continue;
            }
            term.SetData(vTerm);
            h += term.GetHeight;
        }

        // Width stays as designed, and height is the sum of item heights: three items of 40 give
        // 120.
        var w = termsT.sizeDelta.x;
        termsT.sizeDelta = new Vector2(w, h);
        width = w;
        height = h;

    }

    /// <summary>
    /// 隐藏名词
    /// </summary>
    public void HideTerm()
    {
        this.gameObject.SetActive(false);
    }
}
