/*
 * Holds the limits used when balls are spawned, along with a comma-separated list of type numbers
 * that GetTypeList turns into integers.
 */
using System.Collections.Generic;
using UnityEngine;

public class LapsBornInfo
{

    public int MaxNum;
    public int MaxType;
    public string Types;

    public LapsBornInfo()
    {
    }

    /// <summary>
    /// For example, "0,2,3" gives [0, 2, 3]. An empty piece such as in "1,,2" makes int.Parse throw
    /// FormatException, and a null Types throws at Split.
    /// </summary>
    public List<int> GetTypeList()
    {
        List<int> list = new List<int>();
        string[] arrType = Types.Split(',');
        foreach (string strType in arrType)
        {
            list.Add(int.Parse(strType));
        }
        return list;
    }

    public override string ToString()
    {
        return $"MaxNum{this.MaxNum}, MaxType {MaxType} Types {Types}";
    }
}
