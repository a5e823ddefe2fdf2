/*
 * Deactivates its particle effect object after one run, each time it is enabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class ParticleEffManager:MonoBehaviour
{

	private ParticleSystem partS;

	private float activeTime;

	void Awake()
	{
		partS = gameObject.GetComponent<ParticleSystem> ();

		// e.g. duration 1 and start lifetime multiplier 0.5 give 1.5 seconds.
		activeTime = partS.main.duration + partS.main.startLifetimeMultiplier;
	}

	void OnEnable()
	{
		Invoke ("DesActive", activeTime);
	}

	void DesActive()
	{
		gameObject.SetActive (false);
	}

}
