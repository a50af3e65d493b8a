/*
 * Settings panel and the data it saves. AddDropDown fills the language and resolution dropdowns
 * from their enums in Awake. OnEnable copies GameManager's current options into the controls.
 * Resolution, full-screen and music changes are applied live. SaveData writes a new OptionsData
 * under the Options key and adopts it only when the save succeeds. Close calls
 * GameManager.SetOptions before hiding the panel.
 */
using GameExt;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable holder for the saved settings; the parameterless constructor keeps the field
/// defaults of zhCN, 1920x1080, full screen and both volumes at 0.5.
/// </summary>
[Serializable]
public class OptionsData
{
    public Language language = Language.zhCN;
    public Resolution resolution = Resolution.R_1920_1080;
    public bool isFullScreen = true;
    public float music = 0.5f;
    public float sound = 0.5f;
    public OptionsData() { }

    public OptionsData(Language language,Resolution resolution,bool isFullScreen,float music,float sound) {
        this.language = language;
        this.resolution = resolution;
        this.isFullScreen = isFullScreen;
        this.music = music;
        this.sound = sound;
    }

    public override string ToString()
    {
        return "数据==语言："+ language + "，分辨率：" + resolution + "，是否全屏：" + isFullScreen + "，音乐：" + music + "，音效：" + sound;
    }
}

public class OptionsUI : MonoBehaviour
{
    
    public Dropdown languageDrp;
    public Dropdown resolutionDrp;
    public Toggle fullScreenTg;
    public Slider musicSlider;
    public Slider soundSlider;

    public Button saveBtn;
    public Button closeBtn;

    void Awake()
    {
        AddDropDown();
    }

    void Start()
    {
        saveBtn.onClick.AddListener(SaveData);
        closeBtn.onClick.AddListener(Close);
        resolutionDrp.onValueChanged.AddListener((v) => {
            ScreenChanged();
        });
        fullScreenTg.onValueChanged.AddListener((v) => {
            ScreenChanged();
        });
        musicSlider.onValueChanged.AddListener((v) => {
            AudioManager.Instance.SetMucicVolumn(v);
        });
        soundSlider.onValueChanged.AddListener((v) => { });
    }



    private void OnEnable()
    {
        OptionsData data = GameManager.Instance.Options;
        // Dropdown index and enum value are used as the same number, which holds while the option
        // order from Enum.GetValues matches the enum values. Once Start has added the listeners,
        // setting a control to a different value here fires its listener, so the stored resolution
        // and music volume are applied again on open.
        languageDrp.value = (int)data.language;
        resolutionDrp.value = (int)data.resolution;
        fullScreenTg.isOn = data.isFullScreen;
        musicSlider.value = data.music;
        soundSlider.value = data.sound;
    }

    private void ScreenChanged()
    {
        // Resolution and full-screen are always set together, so a change to either one reapplies
        // both.
        GameManager.Instance.SetResolution((Resolution)resolutionDrp.value, fullScreenTg.isOn);
    }

    public void AddDropDown()
    {
        languageDrp.ClearOptions();
        foreach (Language language in Enum.GetValues(typeof(Language)))
        {
            Dropdown.OptionData data = new Dropdown.OptionData();
            data.text = language.DESC();
            languageDrp.options.Add(data);
        }
        // The defaults are set here, before Start adds the change listeners, so filling the lists
        // does not call ScreenChanged.
        languageDrp.captionText.text = languageDrp.options[(int)Language.zhCN].text;
        languageDrp.value = (int)Language.zhCN;

        resolutionDrp.ClearOptions();
        foreach (Resolution resolution in Enum.GetValues(typeof(Resolution)))
        {
            Dropdown.OptionData data = new Dropdown.OptionData();
            data.text = resolution.DESC();
            resolutionDrp.options.Add(data);
        }
        resolutionDrp.captionText.text = resolutionDrp.options[(int)Resolution.R_1920_1080].text;
        resolutionDrp.value = (int)Resolution.R_1920_1080;
    }

    public void SaveData() {
        Language language = (Language)languageDrp.value;
        Resolution resolution = (Resolution)resolutionDrp.value;
        bool fullScreen = fullScreenTg.isOn;
        float music = musicSlider.value;
        float sound = soundSlider.value;
        OptionsData data = new OptionsData(language, resolution, fullScreen, music, sound);
        // GameManager.Options is replaced only when SaveData reports success; otherwise the
        // previous options stay current.
        if (GameManager.Instance.SaveData("Options", data)) {
            GameManager.Instance.Options = data;
        }
    }

    public void Close()
    {
        GameManager.Instance.SetOptions();
        Singleton<VillageUI>.Instance.OpenMask(false);
        gameObject.SetActive(false);
    }
}
