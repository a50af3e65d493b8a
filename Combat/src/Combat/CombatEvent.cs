namespace Combat
{
    /// <summary>
    /// A map event whose trigger was met; the fight event panel plays its dialogs.
    /// </summary>
    public class CombatEvent : GameEvent
    {
        public CombatEvent(MapEditor.MapEvent value)
        {
            Value = value;
        }
        public MapEditor.MapEvent Value { get; private set; }
    }
}
