/*
 * Parses one tile record's text fields into Unity values: the pos string becomes a Vector2 and
 * each changeColor entry becomes a Color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tile data in json format
/// </summary>
public class TileData
{
    public int index;
    public string pos;
    public List<string> changeColor;
    public bool fix;

    /// <summary>
    /// transform x,y to Vector2
    /// </summary>
    public Vector2 Pos
    {
        get
        {
            if (pos == string.Empty)
            {
                return new Vector2(0, 0);
            }
            // Text is "a,b" and the result swaps the halves, so "3,5" gives Vector2(5, 3); an
            // empty half reads as 0.
            var posArr = pos.Split(',');

            if (posArr[1] == string.Empty)
            {
                posArr[1] = "0";
            }

            if (posArr[0] == string.Empty)
            {
                posArr[0] = "0";
            }

            return new Vector2(int.Parse(posArr[1]), int.Parse(posArr[0]));
        }
    }

    /// <summary>
    /// 把顏色字串轉成 Color 列表
    /// </summary>
    public List<Color> ChangeColor
    {
        get
        {
            var colorList = new List<Color>();
            foreach (var item in changeColor)
            {
                // Each entry holds "r,g,b" floats, and the three-argument Color leaves alpha at 1,
                // so "1,0.5,0" gives an opaque colour.
                var colors = item.Split(',');
                var color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]));
                colorList.Add(color);
            }
            return colorList;
        }
    }
}
