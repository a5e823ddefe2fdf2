/*
 * Plays one, two or three particle systems at a point with a given start colour, the count chosen
 * by which Option method is called. Each method activates its objects before PlayParticle, which
 * moves the object, sets the main module's startColor, plays it and sets stopAction to Callback.
 */
using UnityEngine;

public class LapsMergeParticle : MonoBehaviour
{
    [SerializeField] public GameObject merConOne;
    [SerializeField] public GameObject merConTwo;
    [SerializeField] public GameObject merConThree;
  

    public void ConOneOption(Vector3 position,Color color)
    {
        merConOne.SetActive(true);
        PlayParticle(merConOne,position,color);
    }
    public void MergeTwoOption(Vector3 position, Color color)
    {
        merConOne.SetActive(true);
        merConTwo.SetActive(true);
        PlayParticle(merConOne, position, color);
        PlayParticle(merConTwo, position, color);
    }
    public void MergeThreeOption(Vector3 position, Color color)
    {
        merConOne.SetActive(true);
        merConTwo.SetActive(true);
        merConThree.SetActive(true);
        PlayParticle(merConOne, position, color);
        PlayParticle(merConTwo, position, color);
        PlayParticle(merConThree, position, color);
    }
    public void PlayParticle(GameObject go, Vector3 _position, Color color)
    {
        go.transform.position = _position;
        var system=  go.GetComponent<ParticleSystem>();
        // MainModule is a struct, but assignments through it still reach the particle system, so
        // it does not need to be stored back.
        var main=system.main;
       
        main.startColor=  color;
        system.Play();
        // With Callback, Unity sends a stop message to scripts on the particle's GameObject when
        // the system stops.
        main.stopAction = ParticleSystemStopAction.Callback;
    }

     /// <summary>
     /// Hides all three objects together, whichever of them were played.
     /// </summary>
     void OnParticleSystemStoped() {
        merConOne.SetActive(false);
        merConTwo.SetActive(false);
        merConThree.SetActive(false);
     }
}
