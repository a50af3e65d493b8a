/*
 * Holds the big map's shared state: which checkpoints the player has cleared, which cities carry
 * plot content, whether the daily boss is available and which area is selected. On Awake it
 * requests the cleared checkpoints and then chains the plot query; IsInit becomes true only after
 * that second response is processed, and city markers wait on it. It also starts the map music,
 * refreshes boss availability at Start and on every server time event, and toggles the start mask
 * and the dim overlay used while an area is selected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BigMap {
    public class MapController : Singleton<MapController> {
        public GameObject startMask;
        public GameObject dimMaskGO;

        public MapArea CurrentArea { get; set; }

        /// <summary>
        /// The selection state is derived entirely from CurrentArea, so SelectArea and UnSelectArea
        /// are what switch area hover handling off and on.
        /// </summary>
        public bool IsChoose { 
            get { 
                return CurrentArea != null; 
            } 
        }

        public bool CanBoss { get; private set; }

        [HideInInspector]
        public List<int> MyPoints = new List<int>();
        [HideInInspector]
        public List<int> plotCitys = new List<int>();

        public bool IsInit { get; private set; }

        private void Awake() {
            // GetPlot is started from this callback, so plotCitys is built only after MyPoints is
            // available.
            HttpManager.Post<List<int>> (GameConfig.CheckpointQuery, delegate(List<int> results) {
                MyPoints = results;
                GetPlot();
            });

            Singleton<BundleManager>.Instance.Load<AudioClip> (BundleConfig.AUDIO_MUSIC + 4, delegate(AudioClip music) {
                AudioManager.Instance.PlayMusic(music);
            });

            EventManager.Instance.AddListener<ServerTimeEvent> (time => {
                GetBoss();
            }, true);
        }

        private void Start() {
            GetBoss();
        }

        public bool CheckPoint(int pointId) {
            // Checkpoint id 0 means the city needs no cleared checkpoint, so it counts as
            // unlocked.
            if (pointId == 0) {
                return true;
            }
            return MyPoints.Contains(pointId);
        }

        public void GetBoss(){
            // The flag is reset before the request, so the boss reads as unavailable until the
            // server answers. It becomes available only if the daily check reports no success.
            CanBoss = false;
            HttpManager.PostBackground<bool> (GameConfig.CPDailySucceed, delegate(bool succeed) {
                CanBoss = !succeed;
            });
        }

        public void LoadPoint(View.Checkpoint point) {
            GameManager.Instance.LoadCheckpoint (point.id);
            GameManager.Instance.CombatMode = (CombatMode)point.type;
            GameManager.Instance.CombatBackPos = 0;
            UIProgress.Instance.LoadScene ("CombatTemplate");
        }
        public void GetPlot() {
            HttpManager.Post<List<View.VPlot>>(GameConfig.PlotQuery, delegate (List<View.VPlot> plots) {
                for (int i = 0; i < plots.Count; i++) {
                    var plot = plots[i];
                    // Types 1 and 2 trigger on a city id directly; types 3 and 4 trigger on an
                    // NPC, and that NPC's city is recorded instead. Other types are ignored, and
                    // duplicates are skipped so each city appears once.
                    if (plot.type == 1 || plot.type == 2) {
                        if (plotCitys.Contains(plot.triggerId))
                            continue;
                        plotCitys.Add(plot.triggerId);
                    }
                    else if (plot.type == 3 || plot.type == 4) {
                        var _npc = GameManager.Instance.GetNPC(plot.triggerId);
                        if (plotCitys.Contains(_npc.cityId))
                            continue;
                        plotCitys.Add(_npc.cityId);
                    }
                }
                IsInit = true;
            });
        }
        public void SelectArea(MapArea area) {
            GameManager.Instance.PlaySound ("map-area-zoom");
            CurrentArea = area;
            dimMaskGO.SetActive (true);
        }

        public void UnSelectArea() {
            GameManager.Instance.PlaySound ("map-area-zoom");
            dimMaskGO.SetActive (false);
            CurrentArea = null;
        }

        public void OpenMask(bool isMask)
        {
            startMask.SetActive (isMask);
        }
    }
}
