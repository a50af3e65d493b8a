/*
 * Adds a blue row of underscores over a UI Text, sized to the text width, and makes that Text a
 * clickable button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LinkButton : MonoBehaviour {


    /// <summary>
    /// 创建文字下滑线
    /// </summary>
    public void CreateLink(Text text, UnityAction Click)
    {
        if (text == null)
        {
            return;
        }
        // The copy keeps the original's font and size, so the underscore width is measured in the
        // same font as the label.
        Text newText = Instantiate(text);
        newText.name = "Underline";
        newText.color = Color.blue;

        newText.transform.SetParent(text.transform);
        RectTransform textRect = newText.rectTransform;

        
        textRect.anchoredPosition3D = Vector3.zero;
        textRect.offsetMax = Vector2.zero;
        textRect.offsetMin = Vector2.zero;

        textRect.anchorMax = Vector2.one;
        textRect.anchorMin = Vector2.zero;


        newText.text = "_";
        float width = newText.preferredWidth;
        float textWidth = text.preferredWidth;


        // One underscore is already set, so count - 1 more are added, giving count in total. For
        // example, text width 100 and underscore width 9 gives Round(11.1) = 11 underscores.
        for (int count = (int)Mathf.Round(textWidth / width), i = 1; i < count; i++)
        {
            newText.text += "_";
        }


        // The Button goes on the original Text, so clicking the label calls Click.
        text.gameObject.AddComponent<Button>().onClick.AddListener(Click);



    }



}
