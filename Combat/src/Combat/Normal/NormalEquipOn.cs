/*
 * Event asking for a piece of equipment to be put on (true) or taken off (false).
 */
namespace Combat.Normal {
    public class NormalEquipOn : GameEvent {
        public bool IsShow;
        public NormalEquipOn(bool isShow, PreEquip equip) {
            IsShow = isShow;
            Equip = equip;
        }
        public PreEquip Equip { get; private set; }
    }
}
