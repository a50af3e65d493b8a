/*
 * Drives a city marker inside a map area. After MapController reports its data loaded, it decides
 * whether the city is unlocked and whether to show a plot indicator, then listens for SelectArea
 * events to open or close its info panel. Hover effects and the name tip react only when the
 * parent area is the selected one, and a locked city also posts a tip naming the checkpoint that
 * unlocks it. Clicking an unlocked city stores its id and loads the village scene.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace BigMap {
    public class MapCity : MapEnter, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
        public City _city { get; private set; }
        private MapArea _area;
        private int id;
        private GameObject plotGo;
        private MapCityInfo cityInfo;
        public bool Unlock { get; private set; }

        private void Awake() {
            // This runs in Awake so the reference exists before Start's coroutine calls ShowPlot.
            // It throws if there is no child named Plot.
            plotGo =transform.Find ("Plot").gameObject;
        }

        public IEnumerator Start() {
            base.Start();
            _area = GetComponentInParent<MapArea> ();
            id = int.Parse(name);
            _city = GameManager.Instance.GetCity (id);
            cityInfo = GetComponentInChildren<MapCityInfo> (true);

            // MyPoints is filled before the plot query starts and IsInit is set at the end of that
            // query, so once this wait passes, both Unlock and ShowPlot read loaded data.
            yield return new WaitUntil (() => {
                return MapController.Instance.IsInit;
            });

            Unlock = MapController.Instance.CheckPoint (_city.pointId);
            ShowPlot();
            EventManager.Instance.AddListener<SelectArea> (ShowName, true);
        }

        public void ShowPlot()
        {
            bool hasPlot = false;
            var plotCitys = MapController.Instance.plotCitys;
            // A city shows the marker if it, or any of its child cities, is a plot trigger city.
            // The loop does not stop at the first match.
            if(plotCitys.Contains(_city.id))
            {
                hasPlot = true;
            }
            else 
            {
                var children = GameManager.Instance.GetChildCities (_city.id);
                if (children != null && children.Count > 0) {
                    for (int i = 0; i < children.Count; i++) {
                        if (plotCitys.Contains (children[i].id)) {
                            hasPlot = true;
                        }
                    }
                }
            }
            plotGo.SetActive(hasPlot);
        }

        public void ShowName(SelectArea area) {
            // Closing applies to every city whatever its area; opening applies only to cities of
            // the currently selected area.
            if (!area.isShow) {
                cityInfo.Close ();
                return;
            }

            if (MapController.Instance.CurrentArea == _area) {
                cityInfo.SetShow ();
            }
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (!Unlock) {
                return;
            }

            GameManager.Instance.CityId = id;
            UIProgress.Instance.LoadScene ("Village");
        }

        public override void OnPointerEnter(PointerEventData eventData) {
            if (MapController.Instance.CurrentArea == _area) {
                base.OnPointerEnter (eventData);
                EventManager.Instance.QueueEvent (new MapShowEvent (true, _city.name));
                if (!Unlock) {
                    // The localized template is filled with the name of the city's required
                    // checkpoint.
                    var tip = string.Format (StringExtends.ParseLine (Localizer.GetText ("MAP_TIP_UNLOCKCITY")),
                                  GameManager.Instance.GetCheckpoint (_city.pointId).name);
                    EventManager.Instance.QueueEvent (new MouseTipsEvent (TipsType.Map, true, tip, null));
                }
            }
        }

        /// <summary>
        /// Exit is not gated on the selected area, so leaving any city recovers its scale and
        /// sprite and clears the name tip.
        /// </summary>
        public override void OnPointerExit(PointerEventData eventData) {
            base.OnPointerExit(eventData);
            EventManager.Instance.QueueEvent (new MapShowEvent (false, string.Empty));
            if (!Unlock) {
                EventManager.Instance.QueueEvent (new MouseTipsEvent (TipsType.Map, false, null, null));
            }
        }
    }
}
