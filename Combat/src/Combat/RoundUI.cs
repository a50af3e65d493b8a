/*
 * Plays the between-rounds banner. Play marks the banner busy, SetData picks each image's sprite
 * from the side and turn and starts DoAnimation, and the coroutine waits until the banner is idle
 * again. DoAnimation fades the backdrop and labels in, slides the flower and bean strips across in
 * three chained tweens, holds, then fades out. The completion of bottom's last fade calls
 * OverEvent, which runs ReSet to make every image transparent at its start position and hide the
 * root, then clears _isPlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

namespace Combat
{
    public class RoundUI : BaseUI
    {
        public Image all;
        public Image bottom;
        public Image light;
        public Sprite[] lightS;
        public Image who;
        public Sprite[] whoS;
        public Image topFlower;
        public Image downFlower;
        public Sprite[] flowerS;
        public Image topBean;
        public Image downBean;
        public Sprite[] beanS;
        public Image round;
        public Image tens;
        public Image units;
        public Sprite[] roundS;

        /// <summary>
        /// True from Play until OverEvent. Play's WaitUntil polls it each frame, so the coroutine
        /// ends only after the fade-out completes.
        /// </summary>
        private bool _isPlay;

        void Start()
        {
        }

        /// <summary>
        /// Yields until the whole animation finishes. Calling SetData directly runs the same
        /// animation without a caller waiting on it.
        /// </summary>
        public IEnumerator Play(int side, int turn)
        {
            _isPlay = true;
            SetData(side, turn);
            yield return new WaitUntil(() => !_isPlay);
        }

        /// <summary>
        /// side indexes every sprite array, so each array needs an entry for each value passed.
        /// turn is split into two digits: 27 gives roundS[2] and roundS[7]; a turn of 100 or more
        /// overflows roundS.
        /// </summary>
        public void SetData(int side, int turn)
        {
            all.gameObject.SetActive(true);
            light.sprite = lightS[side];
            who.sprite = whoS[side];
            topFlower.sprite = flowerS[side];
            downFlower.sprite = flowerS[side];
            topBean.sprite = beanS[side];
            downBean.sprite = beanS[side];
            tens.sprite = roundS[turn / 10];
            units.sprite = roundS[turn % 10];
            DoAnimation();
        }

        private void DoAnimation()
        {
            // Each fade starts from the image's current alpha, which ReSet leaves at 0, so
            // everything fades in from invisible.
            all.DOFade(1, 0.15f).SetEase(Ease.Linear);
            bottom.DOFade(1, 0.15f).SetEase(Ease.Linear);

            // Flowers take 0.4 s per leg, 1.2 s in all. The top flower goes from -960 (set by
            // ReSet) to 960, drifts to 1080, then exits to 3005. The bottom flower mirrors this on
            // the negative side.
            topFlower.transform.DOLocalMoveX(960, 0.4f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                topFlower.transform.DOLocalMoveX(1080, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    topFlower.transform.DOLocalMoveX(3005, 0.4f).SetEase(Ease.InQuad);
                });
            });
            downFlower.transform.DOLocalMoveX(-960, 0.4f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                downFlower.transform.DOLocalMoveX(-1080, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    downFlower.transform.DOLocalMoveX(-3005, 0.4f).SetEase(Ease.InQuad);
                });
            });

            // Beans run 0.3 + 0.4 + 0.3 = 1.0 s and cross in opposite directions. The top bean
            // moves 960 to -250 to -960 to -2880, and the bottom bean moves -2880 to -1660 to -960
            // to 960.
            topBean.transform.DOLocalMoveX(-250, 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                topBean.transform.DOLocalMoveX(-960, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    topBean.transform.DOLocalMoveX(-2880, 0.3f).SetEase(Ease.InQuad);
                });
            });
            downBean.transform.DOLocalMoveX(-1660, 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                downBean.transform.DOLocalMoveX(-960, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    downBean.transform.DOLocalMoveX(960, 0.3f).SetEase(Ease.InQuad);
                });
            });

            who.DOFade(1, 0.5f).SetEase(Ease.Linear);
            round.DOFade(1, 0.4f).SetDelay(0.15f).SetEase(Ease.Linear);
            tens.DOFade(1, 0.4f).SetDelay(0.15f).SetEase(Ease.Linear);
            units.DOFade(1, 0.4f).SetDelay(0.15f).SetEase(Ease.Linear);
            // The timeline hangs off light: a 0.5 s fade in, then a fade to the alpha it already
            // has, which acts as a 0.3 s hold, then the fade-out.
            light.DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                light.DOFade(1, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    who.DOFade(0, 0.4f).SetEase(Ease.Linear);
                    light.DOFade(0, 0.4f).SetEase(Ease.Linear);
                    round.DOFade(0, 0.4f).SetEase(Ease.Linear);
                    tens.DOFade(0, 0.4f).SetEase(Ease.Linear);
                    units.DOFade(0, 0.4f).SetEase(Ease.Linear);
                    // The backdrop waits 0.35 s and fades over 0.1 s, ending at 0.5 + 0.3 + 0.45 =
                    // 1.25 s. That is after the last strip tween ends at 1.2 s, so ReSet does not
                    // cut a movement short.
                    all.DOFade(0, 0.1f).SetDelay(0.35f).SetEase(Ease.Linear);
                    bottom.DOFade(0, 0.1f).SetDelay(0.35f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        OverEvent();
                    });
                });
            });
        }

        private void OverEvent()
        {
            ReSet();
            _isPlay = false;
        }

        private void ReSet()
        {
            // Resetting to (1,1,1,0) also sets the tint back to white, not only the alpha.
            all.color = new Color(1, 1, 1, 0);
            bottom.color = new Color(1, 1, 1, 0);
            topFlower.transform.localPosition = new Vector3(-960, 310);
            downFlower.transform.localPosition = new Vector3(960, -310);
            topBean.transform.localPosition = new Vector3(960, 265);
            downBean.transform.localPosition = new Vector3(-2880, -265);
            who.color = new Color(1, 1, 1, 0);
            light.color = new Color(1, 1, 1, 0);
            round.color = new Color(1, 1, 1, 0);
            tens.color = new Color(1, 1, 1, 0);
            units.color = new Color(1, 1, 1, 0);
            // The banner stays hidden until SetData activates the root again.
            all.gameObject.SetActive(false);
        }
    }
}
