/*
 * Plays one tinted burst of particles and then gives itself back to the pool. Option sets the
 * start colour and starts the system, and the stop callback returns the object to the parent it
 * had at Start before hiding it.
 */
using UnityEngine;

public class LapsBombParticle : MonoBehaviour
{
    Transform originParentTransform;
    public void Start()
    {
        originParentTransform = this.transform.parent;
    }

    public void Option(Color color)
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        var main = particleSystem.main;
        main.startColor = color;
        particleSystem.Play();
        // Callback makes Unity call OnParticleSystemStopped when the system stops, and that
        // callback is what hides the object and gives it back.
        main.stopAction = ParticleSystemStopAction.Callback;
    }

    private void OnParticleSystemStopped()
    {
        Destroy();
    }

    public void Destroy()
    {
        gameObject.transform.parent = originParentTransform;
        gameObject.SetActive(false);
    }
}
