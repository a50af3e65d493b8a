using UnityEngine;
using UnityEngine.UI;
using View;

namespace Trial
{
    /// <summary>
    /// 英雄显示对象
    /// </summary>
    public class HeroShow : MonoBehaviour
    {
        /// <summary>
        /// 头像
        /// </summary>
        public RawImage icon;

        /// <summary>
        /// 血量条
        /// </summary>
        public Image hpI;

        /// <summary>
        /// 锁
        /// </summary>
        public Image Lock;

        /// <summary>
        /// 血量文字
        /// </summary>
        public Text hpT;

        /// <summary>
        /// 名字
        /// </summary>
        public Text Name;

        /// <summary>
        /// view层的英雄数据
        /// </summary>
        public VHero VHero { get; private set; }

        // Start is called before the first frame update
        void Start()
        {

        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="hero"></param>
        public void SetData(THero hero)
        {
            // Activate first so a widget hidden by Hide shows again on each new hero; the same
            // widget is reused across heroes.
            gameObject.SetActive(true);

            //获取数据
            VHero = GameManager.Instance.GetHero(hero.id);

            //显示图片
            Singleton<BundleManager>.Instance.LoadImage( BundleConfig.SPRITE_HERO + hero.id, "head", icon );

            //显示血量
            hpT.text = string.Format("{0}/{1}", hero.hp, hero.maxHp);
            // Fill is hp over maxHp, e.g. hp 30 and maxHp 120 give 0.25.
            hpI.fillAmount = (1.0f / hero.maxHp) * hero.hp;

            //如果血量0，锁上
            Lock.enabled = hero.hp <= 0 ? true : false;

            //英雄名字
            Name.text = VHero.name;
        }

        /// <summary>
        /// Only deactivates; VHero keeps the last hero until the next SetData.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
