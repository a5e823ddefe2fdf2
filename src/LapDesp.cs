/*
 * Holds the data for one ball in its slot: type, number, merge flag, the ball and slot objects,
 * grid row and column, slot position and two lists of RowCol. Each setter assigns one field and
 * returns the same object, so a new LapDesp can be built in one chained expression.
 */
using System.Collections.Generic;
using UnityEngine;

public class LapDesp
{
    public int type;
    public int num;

    public bool merge;

    public GameObject lap;
    public GameObject slot;

    public int row;
    public int col;
    public Vector3 soltPos;

    public List<RowCol> neighborSoltInfo;
    public List<RowCol> OutToCenterIntersectSoltInfo;

    public LapDesp SetType(int type)
    {
        this.type = type;
        return this;
    }
    public LapDesp SetLap(GameObject lap)
    {
        this.lap = lap;
        return this;
    }
    public LapDesp SetNum(int num)
    {
        this.num = num;
        return this;
    }
    public LapDesp SetSlot(GameObject slot)
    {
        this.slot = slot;
        return this;
    }
    public LapDesp SetRow(int row)
    {
        this.row = row;
        return this;
    }
    public LapDesp SetCol(int col)
    {
        this.col = col;
        return this;
    }
    /// <summary>
    /// Only the reference is stored, with no copy, so later changes to the caller's list also show
    /// here.
    /// </summary>
    public LapDesp SetNeighborSoltInfo(List<RowCol> neighborSoltInfo)
    {
        this.neighborSoltInfo = neighborSoltInfo;
        return this;
    }
    /// <summary>
    /// Stores the list by reference as well, and a null argument is kept as it is.
    /// </summary>
    public LapDesp SetOutToCenterIntersectSoltInfo(List<RowCol> OutToCenterIntersectSoltInfo)
    {
        this.OutToCenterIntersectSoltInfo = OutToCenterIntersectSoltInfo;
        return this;
    }
    /// <summary>
    /// Sets the soltPos field and returns this, so it can be chained like the other setters.
    /// </summary>
    public LapDesp SetsSoltPos(Vector3 soltPos)
    {
        this.soltPos = soltPos;
        return this;
    }
}
