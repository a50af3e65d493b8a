/*
 * Game event with a change flag and an id that defaults to 0.
 */
using View;

public class PlotBottomChangeEvent : GameEvent
{
    public bool isChange;
    public int id;
    public PlotBottomChangeEvent(bool isChange,int id =0)
    {
        this.isChange = isChange;
        this.id = id;
    }
   
}
