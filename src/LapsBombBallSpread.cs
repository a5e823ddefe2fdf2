/*
 * Plays a tinted spread effect once. Option colours the sprite and restarts the animator's "play"
 * state from its beginning. A fixed 0.5s timer, separate from the animation's length, then
 * disables the animator and hides the object.
 */
using DG.Tweening;
using UnityEngine;

public class LapsBombBallSpread : MonoBehaviour
{
    public LapsBombBallSpread()
    {
    }

    public void Option(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().Play("play", 0, 0.0f);

        DOTween.Sequence()
        .AppendInterval(0.5f)
        .OnComplete(() =>
        {
            Destroy();
        });


    }

    public void Destroy()
    {
        GetComponent<Animator>().enabled = false;
        gameObject.SetActive(false);
    }
}
