/*
 * Pairs a maximum score with a star count, and ToString prints both fields.
 */
using UnityEngine;

public class ScoreMappStar
{
    public int MaxScore;

    public int StarNum;

    public override string ToString()
    {
        return "MaxScore" + MaxScore+", StarNum "+StarNum;
    }
}
