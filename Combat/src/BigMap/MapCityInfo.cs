/*
 * Label over a map city that starts hidden; SetShow shows the parent MapCity's name in white
 * without the lock when unlocked, or grey with the lock icon otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BigMap
{
    public class MapCityInfo : MonoBehaviour
    {
        MapCity mapCity;
        public Text bottom;
        public Image Lock;

        public Text show;

        private void Awake()
        {
            mapCity = GetComponentInParent<MapCity>();
        }


        private void Start()
        {
            Close();
        }

        public void SetShow()
        {
            gameObject.SetActive(true);
            string name = mapCity._city.name;
            show.text = name;
            bottom.text = name;
            show.color = bottom.color = mapCity.Unlock ? Color.white : Color.grey;
            Lock.enabled = !mapCity.Unlock;
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
