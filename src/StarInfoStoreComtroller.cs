/*
 * Empty behaviour: Start and Update have no bodies.
 */
using UnityEngine;

public class StarInfoStoreComtroller : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
