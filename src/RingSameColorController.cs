/*
 * Resets the public color field to the same fixed value whenever the component is enabled or
 * disabled.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;
using DG.Tweening;

public class RingSameColorController : MonoBehaviour
{
    public Color color;

    void OnEnable()
    {
        color = new Color(255, 255, 255, 255);
    }

    void OnDisable()
    {
        color = new Color(255, 255, 255, 255);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
