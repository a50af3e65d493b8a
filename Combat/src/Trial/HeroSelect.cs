/*
 * Shows one hero slot on the summon screen. SetData fills the icon from a hero id and Clear resets
 * it. Pointer events toggle a hover highlight, and a left click asks SummonUI to open the hero
 * picker. The slot's displayed number comes from its position among its siblings, so reordering
 * the slots in the hierarchy renumbers them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Trial
{
    
    public class HeroSelect : MonoBehaviour, IPointerClickHandler,
        IPointerEnterHandler, IPointerExitHandler
    {
        SummonUI summonUI;
        
        public RawImage icon;
        public Image enter;
        public Text index;

        public View.VHero Info { get; private set; }
        
        void Start()
        {
            // Resolved once here; OnPointerClick uses it to open the picker.
            summonUI = Singleton<UIManager>.Instance.Get<SummonUI>();
            // The sibling index is zero-based, so the first child shows "1" and the third shows
            // "3".
            index.text = (transform.GetSiblingIndex() + 1).ToString();
        }

        /// <summary>
        /// 设置英雄信息
        /// </summary>
        /// <param name="id"></param>
        public void SetData(int id)
        {
            Info = GameManager.Instance.GetHero(id);

            // The icon is made visible before the load starts. The asset key is the hero sprite
            // prefix joined with the hero's id.
            icon.enabled = true;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + Info.id, "summon", icon);
        }
        //删除选择的英雄数据
        public void Clear()
        {
            // Clearing an empty slot returns at once and leaves the icon as it is.
            if (Info == null)
            {
                return;
            }
            // Puts back the shared placeholder texture and hides the icon, so the next SetData
            // starts from a blank slot.
            icon.texture = GameManager.Instance.initTex;
            icon.enabled = false;
            Info = null;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // Only the left button opens the picker, and the hover highlight is dropped as it
                // opens.
                summonUI.OpenHero();
                enter.enabled = false;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            enter.enabled = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            enter.enabled = false;
        }
    }
}
