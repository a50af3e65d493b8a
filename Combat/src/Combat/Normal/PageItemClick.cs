/*
 * Event carrying the equipment page item that was clicked.
 */
namespace Combat.Normal {
    public class PageItemClick : GameEvent {
        public PageItemClick(EquipPageItem page) {
            EquipPage = page;
        }
        public EquipPageItem EquipPage { get; private set; }
    }
}
