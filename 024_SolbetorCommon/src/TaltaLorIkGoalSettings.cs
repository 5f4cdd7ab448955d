/*
 * Serializable group of IK offsets for both hands and both feet. ResetGoals zeroes the position
 * and rotation offsets of all four.
 */
using System;


namespace Solbetor.Common;

[Serializable]
public class TaltaLorIkGoalSettings
{
    public TaltaLorIkOffsetSettings handLeft;
    public TaltaLorIkOffsetSettings handRight;
    public TaltaLorIkOffsetSettings footLeft;
    public TaltaLorIkOffsetSettings footRight;
    public void ResetGoals()
    {
        handLeft.ResetOffset();
        handRight.ResetOffset();
        footLeft.ResetOffset();
        footRight.ResetOffset();
    }
}
