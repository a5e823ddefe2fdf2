/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;
using Newtonsoft.Json;
public class TestCompression : MonoBehaviour {
	
	void Start () {
    }

    void Update () {
	
	}
}
