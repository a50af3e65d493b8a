/*
 * While the pointer is over this UI object and message is not empty, OnGUI draws an IMGUI text box
 * next to the mouse. The pointer events only flip a flag, and OnEnable clears it so a reshown
 * object starts with no tip.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseTips : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool isShowTip;//是否显示Tip
    public string message = string.Empty;//显示信息
    readonly int maxWidth = 300;//最大宽度

    //当鼠标进入时显示信息
    public void OnPointerEnter(PointerEventData eventData)
    {
        isShowTip = true;
    }

    //当鼠标退出时隐藏信息
    public void OnPointerExit(PointerEventData eventData)
    {
        isShowTip = false;
    }

    //在显示该物体时要重置不显示信息
    void OnEnable()
    {
        isShowTip = false;
    }

    private void OnGUI()
    {
        if (isShowTip && message != string.Empty)
        {
            //自适应字宽
            var content = new GUIContent(message);
            var style = GUI.skin.textArea;
            style.fontSize = 18;
            var size = style.CalcSize(content);
            var width = size.x;
            var height = size.y;
            // Long text is capped at 300 px wide and wrapped. For example, a message measuring 450
            // px gets width 300 and a taller height from CalcHeight.
            if (size.x > maxWidth)
            {
                width = maxWidth;
                height = style.CalcHeight(content, maxWidth);
            }
            
            //鼠标位置加个小偏移
            var x = Input.mousePosition.x + 20.0f;
            // IMGUI counts y from the top while Input.mousePosition counts from the bottom, so y
            // is flipped before the offset is added.
            var y = Screen.height - Input.mousePosition.y + 10.0f;
            GUI.TextArea(new Rect(x, y, width, height), message, style);
        }
    }
}
