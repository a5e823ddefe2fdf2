/*
 * Sends a tinted particle effect from a position to moveEndPos over 1 s. When the move ends it
 * runs callback and then hides the object.
 */
using UnityEngine;
using DG.Tweening;

public class RingMagicWandParticle : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Option(Vector3 position, Color color, Vector3 moveEndPos, System.Action callback)
    {
        transform.position = position;
        GetComponent<ParticleSystem>().Play();
        var mainModule = GetComponent<ParticleSystem>().main;
        mainModule.startColor = color;
        transform.DOMove(moveEndPos, 1f, false).OnComplete(
            () => 
        {
            // Callback is invoked without a null check, so callers must pass one.
            callback();
            Destroy();
        });
    }

    public void Destroy()
    {
        this.gameObject.SetActive(false);
    }
}
