using UnityEngine.UI;

/// <summary>
/// Equipment panel of the village; VillageUI opens it, its close button hides it with the mask.
/// </summary>
public class EquipUI : BaseUI
{
    public Button close;

    void Awake()
    {
        close.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            Singleton<VillageUI>.Instance.OpenMask(false);
        });
    }
}
