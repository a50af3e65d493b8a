/*
 * Bag window showing gold, diamonds, four bag levels, common storage grids and special storage.
 * Awake wires the toggles and close button and subscribes to user-info and item-compare events.
 * SetBag redraws the window while it is active. Expansion posts the bag index to the server and,
 * on success, requests user info again. OnDisable resets the toggles, panels and grids and queues
 * a CloseEvent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using View;

public class BagUI : BaseUI
{
    public BagLevel[] bagLevels;
    public Texture[] levelTex;
    public BagLevelUp levelUp;
    public BagCommon bagCommon;    //普通仓储
    public BagSprcial bagSprcial;  //特种仓储
    public Toggle specialToggle;   //开关
    public Text gold;
    public Text diamond;
    public Button close;
    public Transform tips;
    public Toggle tipToggle;

    private void Awake()
    {
        //选择标签
        specialToggle.onValueChanged.AddListener(isOpen =>
        {
            // Switched on shows special storage. OnDisable switches it off, so the window reopens
            // on common storage.
            bagCommon.gameObject.SetActive(!isOpen);
            bagSprcial.gameObject.SetActive(isOpen);
        });

        close.onClick.AddListener(Close);

        tipToggle.onValueChanged.AddListener(isOpen =>
        {
            // Scales the tip panel fully in or out over 0.2 seconds. Switching it off also removes
            // the UI tip added in Start.
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });

        //注册事件
        Singleton<EventManager>.Instance.AddListener<UserInfoEvent>(SetBag);
        Singleton<EventManager>.Instance.AddListener<CompareItem>(CompareItem);
    }

    private void Start()
    {
        UIFirstData data = GameManager.Instance.ReadData<UIFirstData>("BagFirst");
        // Runs only while the saved "BagFirst" flag is true. It opens the tips once and then saves
        // false.
        if (data.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData("BagFirst", new UIFirstData(false));
        }
    }

    public void SetBag(UserInfoEvent infoEvent)
    {
        // Events that arrive while the window is inactive are dropped, not deferred.
        if (!gameObject.activeSelf) return;
        UserInfo info = infoEvent.UserInfo;
        //金币砖石
        gold.text = info.gold.ToString();
        diamond.text = info.diamond.ToString();

        //地下仓储类型，为0时不需要修改地下仓储等级
        if (infoEvent.Type == 0) return;

        // bagLevels may hold at most four entries, or levels is indexed past its end; levels get
        // 1-based indices.
        int[] levels = { info.bag1, info.bag2, info.bag3, info.bag4 };
        for (int i = 0; i < bagLevels.Length; i++)
        {
            bagLevels[i].SetLevel(levels[i], i + 1);
        }

        // Grids are sized to the capacity before items are requested. OnDisable deletes them
        // again.
        bagCommon.InitGrids(info.capacity);
        bagCommon.GetItems();
        bagSprcial.GetMission();
    }

    public void AddItem(VUserItem data)
    {
        bagCommon.AddItem(data);
    }

    public void CompareItem(CompareItem compare)
    {
        if (!gameObject.activeSelf) return;
        if (compare.Type == 2) return;
        bagCommon.CompareItem();
    }

    public void OpenLevel(BagLevel level)
    {
        levelUp.SetData(level);
    }

    //拓展包裹
    public void BagLevelUp(BagLevel level)
    {
        // The level-up panel closes after every response code, including failures.
        HttpManager.PostWithResp(GameConfig.ItemUpBag, new VId(level.Index), resp =>
        {
            switch (resp.code)
            {
                case Code.success:
                    // Type 1 is nonzero, so a UserInfoEvent of that type passes SetBag's early
                    // return and redraws the levels.
                    Singleton<Life.VillageController>.Instance.GetUserInfo(1);
                    break;
                case Code.top_of_level:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;
                case Code.lack_of_gold:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;
                default:
                    Debug.LogError("错误返回=" + resp.code);
                    break;
            }
            levelUp.Close();
        });
    }

    private void OnDisable()
    {
        tipToggle.isOn = false;
        levelUp.Close();
        specialToggle.isOn = false;
        bagCommon.DeleteGrid();
        // The mask is cleared only if neither depotUI nor ahUI is still showing.
        if (!Singleton<VillageUI>.Instance.depotUI.gameObject.activeSelf && !Singleton<VillageUI>.Instance.ahUI.gameObject.activeSelf)
            Singleton<VillageUI>.Instance.OpenMask(false);
        Singleton<EventManager>.Instance.QueueEvent(new CloseEvent(this));
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

}
