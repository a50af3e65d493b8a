/*
 * Holds the village's shared state: player info, VIP status and the plot list from the server,
 * plus access to the "Village" spawn pool. Start waits for GameManager and then plays the city's
 * music from a bundle. GetUserInfo and GetPlot post requests and publish the results as
 * UserInfoEvent and VPlotEvent, which HallUI and VillageUI consume. Each GetUserInfo response also
 * restarts the VIP countdown coroutine.
 */
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using View;

namespace Life
{
    public class VillageController : Singleton<VillageController>
    {
        public static SpawnPool Pool
        {
            get
            {
                // The pool is looked up by name on every access, so a pool named "Village" must be
                // registered with PoolManager.
                return PathologicalGames.PoolManager.Pools["Village"];
            }
        }

        public UserInfo UserInfo { get; private set; }
        public DateTime VipTime { get; private set; }
        public bool IsVip { get; private set; }

        private Coroutine vipCor;

        /// <summary>
        /// VPlots stays null until the first GetPlot response arrives; VillageUI.TriggerNPC reads
        /// it.
        /// </summary>
        public List<VPlot> VPlots { get; private set; }

        private IEnumerator Start()
        {
            yield return new WaitUntil(() => GameManager.Initialized);

            //播放音乐
            var musicId = GameManager.Instance.GetCityMusic();
            BundleManager.Instance.Load<AudioClip>(BundleConfig.AUDIO_MUSIC + musicId, music =>
            {
                AudioManager.Instance.PlayMusic(music);
            });
        }

        //0=不触发
        //1=主页仓库
        //2=武器箱
        public void GetUserInfo(int type = 0)
        {
            HttpManager.Post<UserInfo>(GameConfig.UserInfo, info =>
            {
                UserInfo = info;
                // The caller's type code travels inside the event, so listeners can tell which
                // screen asked for the refresh.
                EventManager.Instance.QueueEvent(new UserInfoEvent(info, type));

                VipTime = info.vipDatetime;
                // Stopping the previous countdown keeps two coroutines from publishing VIP events
                // at once.
                if (vipCor != null) StopCoroutine(vipCor);
                vipCor = StartCoroutine(CountVip());
            });
        }

        /// <summary>
        /// Checks once and publishes the current status, then rechecks every second while VIP. It
        /// publishes false once VipTime falls before the shifted server time, and the loop ends. An
        /// unset VipTime (MinValue) counts as not VIP. Every call publishes an event even when the
        /// status has not changed.
        /// </summary>
        public IEnumerator CountVip()
        {
            //已包含16:00转8:00的8小时，更正为本地时间
            var cTime = GameManager.Instance.ServerTime.AddHours(-8);
            if (VipTime <= DateTime.MinValue || DateTime.Compare(VipTime, cTime) < 0)
            {
                IsVip = false;
                EventManager.Instance.QueueEvent(new UserVipEvent(false));
            }
            else
            {
                IsVip = true;
                EventManager.Instance.QueueEvent(new UserVipEvent(true));
            }

            while (IsVip)
            {
                yield return new WaitForSeconds(1);
                cTime = GameManager.Instance.ServerTime.AddHours(-8);
                if (DateTime.Compare(VipTime, cTime) < 0)
                {
                    IsVip = false;
                    EventManager.Instance.QueueEvent(new UserVipEvent(false));
                }
            }
        }

        public void GetPlot(bool isTrigger = false)
        {
            HttpManager.Post<List<VPlot>>(GameConfig.PlotQuery, plots =>
            {
                // The list is stored before the event is queued, so TriggerNPC sees the same plots
                // that the listeners receive.
                VPlots = plots;
                EventManager.Instance.QueueEvent(new VPlotEvent(plots, isTrigger));
            });
        }
        
        public static UserItem CurrentItem { get; set; }
    }
}
