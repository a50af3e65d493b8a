/*
 * Shows the options window, and its close button unchecks MainUI's options toggle, which hides the
 * panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsPanel : MonoBehaviour
{


    private MainUI mainUI;

    public Toggle[] types;
    public Transform[] shows;

    public Button close;


    public void Start()
    {
        mainUI = Singleton<UIManager>.Instance.Get<MainUI>();

        close.onClick.AddListener(Close);


    }

    public void InitOption() {

        


    }

    public void Close()
    {
        mainUI.CloseOptions();
    }

}
