/*
 * Shows one monster passive skill as an icon and opens a mouse tooltip for it on hover. SetData
 * activates the object, fetches the skill by id from GameManager and loads the icon, named by the
 * id, from the monster passive sprite bundle. Pointer enter and exit then queue matching
 * MouseTipsEvent pairs. SetData must run before any hover, because OnPointerEnter reads Skill.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace Trial
{
    /// <summary>
    /// 怪物被动显示对象
    /// </summary>
    public class PassiveShow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// 头像
        /// </summary>
        public RawImage icon;

        /// <summary>
        /// view层的怪物被动技能
        /// </summary>
        public MonsterPassiveSkill Skill { get; private set; }

        // Start is called before the first frame update
        void Start()
        {
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="id"></param>
        public void SetData(int id)
        {
            gameObject.SetActive(true);

            //获取数据
            Skill = GameManager.Instance.GetPassiveSkill(id);

            //显示图片
            Singleton<BundleManager>.Instance.LoadImage( BundleConfig.SPRITE_MONSTER_PASSIVE, id.ToString(), icon );
        }

        //鼠标移进
        public void OnPointerEnter(PointerEventData eventData)
        {
            // The tooltip text is built from Skill, and the extra values returned through param
            // are passed on unchanged.
            string context = ParseMessage.ParseMonsterPassiveInfo(Skill, out var param);
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, context, param));
        }

        //鼠标移出
        public void OnPointerExit(PointerEventData eventData)
        {
            // Uses the same first argument 1 as on enter, with false, empty text and no values, so
            // this event pairs with the one queued on enter.
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
        }

        public void Hide()
        {
            // Skill keeps its last value until the next SetData.
            gameObject.SetActive(false);
        }
    }

}
