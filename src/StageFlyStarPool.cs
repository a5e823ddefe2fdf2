/*
 * Pool of fly-star objects; the first instance to wake becomes the static Instance, and later ones
 * leave it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StageFlyStarPool : ObjectPool
{
    public static StageFlyStarPool Instance;

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

}
