/*
 * Displays an equipment icon with its compose materials laid out in the Child slots, and can clear
 * or hide those slots. The icon's enabled state serves as the component's visibility flag.
 */
using UnityEngine;
using UnityEngine.UI;
using View;

public class CompoundItem : MonoBehaviour {
	private RawImage icon;
    private Transform childs;
    public bool IsShow {
        get { return icon.enabled; }
        private set { icon.enabled = value; }
    }

	private void Awake() {
		icon = transform.Find ("Icon").GetComponent<RawImage>();
        childs = transform.Find ("Child");
	}

	public  void ShowMaterials(VEquipment equip, VEquipCompose vEquipCompose) {
        IsShow = true;
		Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_EQUIP, equip.id.ToString(), icon);
        // Every slot is cleared first, inactive ones included, so a recipe with fewer materials
        // leaves no stale entries.
        CloseMaterials();
        var items = vEquipCompose.items;
        int count = items.Count;
        for (int i = 0; i < count; i++ ) {
            // With exactly two materials they fill slots 1 and 2 and slot 0 stays empty; otherwise
            // material i goes in slot i. Child therefore needs at least as many slots as there are
            // materials.
            int index = count == 2 ? i + 1 : i;
            childs.GetChild(index).GetComponent<MaterialItem>().SetShow(items[i]);
        }
	}

    public MaterialItem[] GetMaterials(bool isAll = false) {
        return childs.GetComponentsInChildren<MaterialItem>(isAll);
    }

    public void HideMaterials() {
        IsShow = false;
        var materials = GetMaterials(true);
        for (int i = 0; i < materials.Length; i++) {
            materials[i].SetHide();
        }
    }

    public void CloseMaterials() {
        var materials = GetMaterials(true);
        for (int i = 0; i < materials.Length; i++) {
            materials[i].Close();
        }
    }
}
