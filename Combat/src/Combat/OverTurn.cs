/*
 * SetData holds two settings: whether the grid is shown and whether ending a turn needs a hold.
 * OverTurn is the end-turn button. In hold mode, a left press during the player's turn fills a bar
 * over one second and ends the turn when it is full, while releasing or leaving the button cancels
 * the fill. With hold mode off, releasing while the pointer is over the button ends the turn at
 * once. The highlight turns on when the combat controller raises OnTurnEndable and off once the
 * turn is ended.
 */
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    [System.Serializable]
    public class SetData
    {
        public bool isTipOver;
        public bool isShowGrid = true;
        public SetData() { }
        public SetData(bool isShowGrid, bool isTipOver)
        {
            this.isShowGrid = isShowGrid;
            this.isTipOver = isTipOver;
        }
    }
    public class OverTurn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private FightUI fightUI;
        public Image enter;
        public Image bar;


        public Image light;
        private void Awake()
        {
            fightUI = Singleton<UIManager>.Instance.Get<FightUI>();
        }
        void Start()
        {
            Singleton<Combat.CombatController>.Instance.OnTurnEndable += () => { Light(true); };
        }

        public void Light(bool isOn)
        {
            light.enabled = isOn;
        }

        /// <summary>
        /// 结束回合
        /// </summary>
        public void Over()
        {
            Singleton<Combat.CombatController>.Instance.EndYourTurn();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (PointerEventData.InputButton.Left == eventData.button)
            {
                if (!Singleton<Combat.CombatController>.Instance.IsYours)
                {
                    return;
                }
                if (!fightUI.SetData.isTipOver)
                {
                    return;
                }

                bar.DOFillAmount(1, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    bar.fillAmount = 0;
                    Over();
                    Light(false);
                });

            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            bar.fillAmount = 0f;
            // Killing the tween also drops its completion callback, so an early release never ends
            // the turn.
            bar.DOKill();

            if (fightUI.SetData.isTipOver)
            {
                return;
            }
            // enter is enabled only while the pointer is over the button, so it doubles as the
            // hover check.
            if (enter.enabled)
            {
                Over();
                Light(false);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            enter.enabled = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            bar.fillAmount = 0f;
            bar.DOKill();
            enter.enabled = false;
        }
    }
}
