/*
 * Plays a tinted particle burst at a position and hides the object when the particles stop.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public class RemoveRingParticle: MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
    }

    public void Option(Vector3 position, Color color) {
		this.transform.position = position;
		var particleSystem = GetComponent<ParticleSystem> ();
		var mainModule = particleSystem.main;
		mainModule.startColor = color;
		// With the Callback stop action, Unity calls OnParticleSystemStopped on this object, and
		// that callback calls Destroy.
		mainModule.stopAction = ParticleSystemStopAction.Callback;
		particleSystem.Play ();
	}

	void OnParticleSystemStopped() {
		Destroy ();
	}

	public void Destroy()
	{
		this.gameObject.SetActive (false);
	}
}
