using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    /// <summary>
    /// The in-battle settings panel opened by FightUI: show the grid lines, hold the end-turn button to end the turn.
    /// A change is applied at once and saved ("SetGame", read by FightUI at the next battle).
    /// </summary>
    public class GameSetting : MonoBehaviour
    {
        public Toggle grid;
        public Toggle tipOver;
        public Button close;

        private void Awake()
        {
            close.onClick.AddListener(() => gameObject.SetActive(false));
            grid.onValueChanged.AddListener(isOn => Save());
            tipOver.onValueChanged.AddListener(isOn => Save());
        }

        private void OnEnable()
        {
            SetData data = Singleton<UIManager>.Instance.Get<FightUI>().SetData;
            grid.isOn = data.isShowGrid;
            tipOver.isOn = data.isTipOver;
        }

        private void Save()
        {
            FightUI fightUI = Singleton<UIManager>.Instance.Get<FightUI>();
            fightUI.SetData = new SetData(grid.isOn, tipOver.isOn);
            GameManager.Instance.SaveData("SetGame", fightUI.SetData);
            Singleton<MapController>.Instance.EditGrid(grid.isOn);
        }
    }
}
