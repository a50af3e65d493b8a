/*
 * Plot game event carrying a type code, a VPlot, and an optional id and dialog list; when they are
 * omitted, id defaults to 0 and dialog to null.
 */
using System.Collections.Generic;
using View;

public class PlotEvent : GameEvent
{
    public int type;
    public VPlot plot;
    public int id;
    public List<string> dialog;
    public PlotEvent(int type, VPlot plot, int id = 0, List<string>  dialog = null)
    {
        this.type = type;
        this.plot = plot;
        this.id = id;
        this.dialog = dialog;
    }
}
