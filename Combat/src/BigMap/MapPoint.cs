/*
 * Draws one checkpoint slot on the big map and handles the pointer on it. A SelectArea event picks
 * which checkpoint, if any, the slot shows; SetData then asks MapController whether it is unlocked
 * and cleared. Clicking an unlocked slot loads the checkpoint, while hovering a locked one queues
 * a mouse tip about what must be done first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BigMap
{
    public class MapPoint : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public View.Checkpoint _checkpoint { get; private set; }

        public Text title;
        public Image click;
        public Image enter;
        public Image Lock;
        public Image clear;

        bool unLock;

        public void Start()
        {
            Singleton<EventManager>.Instance.AddListener<SelectArea>(Show, true);
            // Slots stay hidden until a SelectArea event shows them.
            Hide();
        }

        // The slot at sibling index i shows the i-th checkpoint of the chosen area.
        private void Show(SelectArea area)
        {
            int i = transform.GetSiblingIndex();
            if (area.isShow && i < area.checkpoints.Count)
            {
                SetData(area.checkpoints[i]);
            }
            else
            {
                Hide();
            }
        }

        public void SetData(View.Checkpoint checkpoint)
        {
            gameObject.SetActive(true);
            _checkpoint = checkpoint;
            title.text = checkpoint.name;
            click.enabled = enter.enabled = false;
            // A checkpoint is unlocked once the one before it, lastId, passes CheckPoint; its own
            // id passing shows the clear mark.
            unLock = Singleton<MapController>.Instance.CheckPoint(checkpoint.lastId);
            Lock.enabled = !unLock;
            title.color = unLock ? Color.white : Color.grey;
            clear.enabled = Singleton<MapController>.Instance.CheckPoint(checkpoint.id);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {

            if (!unLock)
            {
                return;
            }

            click.enabled = true;

            // Boss checkpoints are refused while CanBoss is false: a note is shown and the click
            // highlight is turned back off.
            if (_checkpoint.type == View.CheckpointType.boss && !Singleton<MapController>.Instance.CanBoss)
            {
                Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("MAP_TIP_DONTBOSS"));
                click.enabled = false;
                return;
            }

            Singleton<MapController>.Instance.LoadPoint(_checkpoint);

        }


        public void OnPointerEnter(PointerEventData eventData)
        {
            enter.enabled = true;
            if (!unLock)
            {
                // For a locked slot the tip names the prerequisite checkpoint, or uses a fixed
                // text when that one is a plot.
                View.Checkpoint checkpoint = GameManager.Instance.GetCheckpoint(_checkpoint.lastId);
                string text;
                if (checkpoint.type == View.CheckpointType.plot)
                {
                    text = string.Format(Localizer.GetText("MAP_TIP_LASTPLOT"));
                }
                else
                {
                    text = string.Format(Localizer.GetText("MAP_TIP_UNLOCKPOINT").ParseLine(), checkpoint.name);
                }

                Singleton<EventManager>.Instance.QueueEvent<MouseTipsEvent>(new MouseTipsEvent(TipsType.Map, true, text, null));
            }

        }

        public void OnPointerExit(PointerEventData eventData)
        {
            enter.enabled = false;
            // Only locked slots queued a tip on enter, so only they hide it on exit.
            if (!unLock)
            {
                Singleton<EventManager>.Instance.QueueEvent<MouseTipsEvent>(new MouseTipsEvent(TipsType.Map, false, null, null));
            }

        }
    }
}
