/*
 * Shows a message panel whose cancel and confirm buttons each hide it, then run an optional caller
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 显示信息，可设置回调函数结果
/// 使用时需加载预制体
/// </summary>

public class ShowConfirm : MonoBehaviour
{
    public Text text;
    public Button cancel,confirm;

    void Start()
    {
        
    }
    public void SetShow(string note, UnityAction cancelAction,UnityAction confirmAction)
    {
        // Clearing first keeps callbacks from earlier calls from piling up when the panel is
        // reused.
        cancel.onClick.RemoveAllListeners();
        confirm.onClick.RemoveAllListeners();
        cancel.onClick.AddListener(Close);
        confirm.onClick.AddListener(Close);

        text.text = note;
        if (cancelAction != null)
        {
            cancel.onClick.AddListener(cancelAction);
        }
        if (confirmAction != null)
        {
            confirm.onClick.AddListener(confirmAction);
        }
    }

    public void Close()
    {
        // Only hides the panel; SetShow never reactivates it.
        gameObject.SetActive(false);
    }
}
