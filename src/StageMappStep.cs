/*
 * Plain record holding a stage number, the steps needed to pass it and an inter-ad percentage, set
 * by the three-argument constructor or left at defaults.
 */
using UnityEngine;

public class StageMappStep
{
    public int stage;
    public int passStep;
    public float interAdPercent;

    public StageMappStep()
    { }

    public StageMappStep(int stage, int passStep, float interAdPercent)
    {
        this.stage = stage;
        this.passStep = passStep;
        this.interAdPercent = interAdPercent;
    }



}
