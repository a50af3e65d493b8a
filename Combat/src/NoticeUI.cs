/*
 * Notice viewer that pages through the textures under Resources Image/Notice. On enable, it shows
 * one numbered toggle per texture and wires each toggle to display its image. On disable, HidePage
 * unhooks and hides all toggles, so the next enable can wire them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeUI : MonoBehaviour
{
    public Transform pages;
    public RawImage show;
    public Button close;

    Toggle[] toggles;
    Texture[] texs;
    int current;
    void Awake()
    {
        toggles = pages.GetComponentsInChildren<Toggle>(true);
        close.onClick.AddListener(Close);
    }

    void Start()
    {
    }

    public void OnEnable() {
        texs = LoadImage();
        for(int i = 0; i < texs.Length; i++) {
            // At most 20 pages get toggles; textures past the 20th are loaded but have no toggle.
            if (i > 19) { continue; }
            Toggle toggle = toggles[i];
            toggle.gameObject.SetActive(true);
            Text toggleT = toggle.GetComponentInChildren<Text>();
            toggleT.text = (i + 1).ToString();
            toggle.onValueChanged.AddListener((isOpen) => {
                if (!isOpen) {
                    toggleT.color = Color.white;
                } else {
                    toggleT.color = Color.black;
                    // The toggle's sibling index picks the texture, so toggles must sit under
                    // pages in page order.
                    show.texture = texs[toggle.transform.GetSiblingIndex()];
                }
            });
        }
        show.texture = texs[0];
    }

    public Texture[] LoadImage() { 
        return Resources.LoadAll<Texture>("Image/Notice");
    }

    public void HidePage()
    {
        for (int i = 0; i < toggles.Length; i++) {
            Toggle toggle = toggles[i];
            toggle.onValueChanged.RemoveAllListeners();
            // The first toggle is left on and black, so the reset state matches texs[0], which
            // OnEnable shows first.
            toggle.isOn = i == 0?true:false;
            toggle.GetComponentInChildren<Text>().color = i == 0?Color.black:Color.white;
            toggle.gameObject.SetActive(false);
        }
    }

    private void OnDisable() {
        HidePage();
        Singleton<VillageUI>.Instance.OpenMask(false);
    }

    public void Close() {
        gameObject.SetActive(false);
    }
}
