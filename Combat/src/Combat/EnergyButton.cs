namespace Combat
{
    /// <summary>
    /// Sent when the energy skill may have changed state, so the energy button refreshes itself.
    /// </summary>
    public class EnergyButton : GameEvent
    {
        public EnergyButton(bool canClick)
        {
            CanClick = canClick;
        }
        public bool CanClick { get; private set; }
    }
}
