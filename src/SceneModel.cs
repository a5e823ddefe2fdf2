/*
 * Holds level data as a grid of integers, stored as a list of integer rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneModel
{
    public List<List<int>> data;
}
