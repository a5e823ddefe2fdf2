/*
 * Star object that flies in the stage animation: Option places it at a world position with zero
 * scale, SetActiveChild turns on its two effect children, and Destory hides them and the object.
 */
using UnityEngine;

public class StageFlyController : MonoBehaviour
{

    [SerializeField]
    private GameObject stars_weiba;
    [SerializeField]
    private GameObject stars_xingxing;

    public void SetActiveChild()
    {
        stars_weiba.SetActive(true);
        stars_xingxing.SetActive(true);
    }

    public void Option(Vector3 position)
    {
        transform.position = position;
        transform.localScale = Vector3.zero;
    }


    public void Destory()
    {
        stars_weiba.SetActive(false);
        stars_xingxing.SetActive(false);
        gameObject.SetActive(false);
    }

}
