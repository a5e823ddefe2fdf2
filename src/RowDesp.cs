/*
 * Six object slots for one row, plus a marginLeft flag.
 */
using UnityEngine;

public class RowDesp
{
	public bool marginLeft;

	public GameObject[] rowObjects = new GameObject[6];
}
