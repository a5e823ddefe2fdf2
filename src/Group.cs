/*
 * Plain data holder pairing a category string with its levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class Group
{
    public List<Level> levels;
    public string category;
}
