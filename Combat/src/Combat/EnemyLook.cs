using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    /// <summary>
    /// The enemy preview panel of the prepare screens: an icon per enemy on the map; hovering one shows its
    /// name and passive skills (EnemyInfoEvent), each skill with its own tooltip (MouseTipsEvent).
    /// </summary>
    public class EnemyLook : MonoBehaviour
    {
        public Transform content; //敌人图标
        public EnemyLookIcon icon; //图标预制体
        public Text Name;
        public EnemyLookSkill firstSkill; //被动
        public EnemyLookSkill secondSkill;
        public Button close;

        private void Awake()
        {
            close.onClick.AddListener(() => gameObject.SetActive(false));
            Singleton<EventManager>.Instance.AddListener<EnemyInfoEvent>(ShowEnemy, true);
        }

        public void SetData()
        {
            gameObject.SetActive(true);
            foreach (var old in content.GetComponentsInChildren<EnemyLookIcon>())
            {
                DestroyImmediate(old.gameObject);
            }
            foreach (var monster in CombatController.Instance.EMonsters)
            {
                Instantiate(icon, content).SetData(monster);
            }
            Name.text = string.Empty;
            firstSkill.SetData(null);
            secondSkill.SetData(null);
        }

        // The last hovered enemy stays shown, so the pointer can move on to its skills.
        public void ShowEnemy(EnemyInfoEvent infoEvent)
        {
            if (!infoEvent.IsShow)
            {
                return;
            }
            Name.text = infoEvent.Monster.cname;
            firstSkill.SetData(infoEvent.Monster.firstSkill);
            secondSkill.SetData(infoEvent.Monster.secondSkill);
        }
    }
}
