/*
 * Hover target for one monster passive skill. SetData stores the skill and hides the object when
 * the skill is null; otherwise it shows the object and loads the skill icon into its RawImage.
 * Each pointer enter rebuilds the tooltip from the skill name and description and queues it to tip
 * slot 1, together with the ids of any terms found in the description.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class EnemyLookSkill : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public MonsterSkill.BaseSkill _skill { get; private set; }
        private string showS;
        /// <summary>
        /// Term ids sent with the tooltip; they are cleared and refilled each time the description
        /// is parsed.
        /// </summary>
        private List<int> terms = new List<int>();

        private void Start()
        {
        }

        public void SetData(MonsterSkill.BaseSkill baseSkill)
        {
            _skill = baseSkill;
            if (baseSkill == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_MONSTER_PASSIVE, _skill.Id, GetComponent<RawImage>());
        }

        public void SetEnter()
        {
            StringBuilder stringBuilder = new StringBuilder(10);
            //打印名称
            stringBuilder.AppendFormat("<size=25><color={0}>{1}</color></size>\n", "#FFB32BFF", _skill.name);

            if (_skill.desc != null && _skill.desc != string.Empty)
            {
                terms.Clear();
                //栈清空
                string showText = string.Empty;
                // The skill value is put into the {0} placeholder before terms are extracted, so
                // the shown text carries the number.
                string value = _skill.desc.Replace("{0}", _skill.val.ToString());
                // ExtractTerm gives back the term ids and also the text to show, through showText.
                int[] termIds = StringExtends.ExtractTerm(value, out showText);
                if (termIds != null && termIds.Length > 0)
                {
                    //去掉重复
                    terms = termIds.Distinct().ToList();
                }
                stringBuilder.Append(showText);
            }
            showS = stringBuilder.ToString();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            SetEnter();

            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, showS, terms));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty));
        }
    }
}
