using UnityEngine.UI;
using View;

/// <summary>
/// Loot box panel: one BoxItem per box type (1 normal, 2 middle, 3 senior, 4 VIP) showing how many the player
/// has; OpenBox beside them opens the chosen one.
/// </summary>
public class BoxUI : BaseUI
{
    public BoxItem[] boxes;
    public Button close;

    private void Awake()
    {
        close.onClick.AddListener(Close);
    }

    private void OnEnable()
    {
        SetBox();
    }

    /// <summary>
    /// Reloads the box counts from the user info.
    /// </summary>
    public void SetBox()
    {
        HttpManager.Post<UserInfo>(GameConfig.UserInfo, info =>
        {
            int[] counts = { info.normalBox, info.middleBox, info.seniorBox, info.vipBox };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].SetData(counts[i], i + 1);
            }
        });
    }

    private void OnDisable()
    {
        Singleton<VillageUI>.Instance.OpenMask(false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
