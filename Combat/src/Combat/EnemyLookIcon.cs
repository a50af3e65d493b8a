/*
 * Icon for one monster that loads the monster's texture asynchronously. On hover it queues an
 * EnemyInfoEvent carrying that monster, and on leaving it queues the same event with false and
 * null to close it.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class EnemyLookIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public RawImage icon;

        public void Start()
        {
        }

        public Monster Monster { get; private set; }

        public void SetData(Monster monster)
        {
            Monster = monster;

            // The texture arrives in the callback, so the icon keeps its previous texture until
            // loading completes.
            Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_MONSTER + monster.Id, (Texture texture) =>
            {
                icon.texture = texture;
            });
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new EnemyInfoEvent(true, Monster));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new EnemyInfoEvent(false, null));
        }
    }
}
