/*
 * Game event carrying a list of VPlots and a trigger flag, which is false unless it is passed in.
 */
using System.Collections.Generic;
using View;

public class VPlotEvent : GameEvent
{
    public VPlotEvent(List<VPlot> VPlots,bool IsTrigger =false)
    {
        this.VPlots = VPlots;
        this.IsTrigger = IsTrigger;
    }
    public List<VPlot> VPlots { get; private set; }
    public bool IsTrigger{ get; private set; }
}
