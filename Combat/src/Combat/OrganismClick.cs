namespace Combat
{
    /// <summary>
    /// A click on a unit on the battlefield; the info panels show that unit.
    /// </summary>
    public class OrganismClick : GameEvent
    {
        public Organism Organism;
    }
}
