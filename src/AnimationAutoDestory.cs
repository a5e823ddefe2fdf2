/*
 * Destroys its GameObject once the Animator's current layer-0 state length plus delay seconds have
 * passed since Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationAutoDestory : MonoBehaviour
{
    public float delay=1.0f;
 

    private void Start()
    {
        Destroy(gameObject,GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length+delay);

    }

   
    void Update()
    {
    }
}
